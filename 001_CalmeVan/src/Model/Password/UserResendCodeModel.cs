/*
 * Response envelope with a success flag, untyped Data, a remark and an error message.
 */
namespace CalmeVan.Model.Password
{
    public class UserResendCodeModel
    {
        public bool IsSuccess { get; set; }
        public object Data { get; set; }
        public string Remark { get; set; }
        public string ErrorMessage { get; set; }
    }
}
