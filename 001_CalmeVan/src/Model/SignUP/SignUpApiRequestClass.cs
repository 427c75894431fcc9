/*
 * Email and password serialized as the JSON body for account sign-up.
 */
namespace CalmeVan.Model.SignUP
{
    public class SignUpApiRequestClass
    {
        public string email { get; set; }
        public string password { get; set; }
    }
}
