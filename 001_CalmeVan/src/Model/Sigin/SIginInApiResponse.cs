/*
 * Email and password pair serialized as the JSON body of the sign-in request.
 */
namespace CalmeVan.Model.Sigin
{
    public class SIginInApiResponse
    {
        public string email { get; set; }
        public string password { get; set; }
    }
}
