/*
 * Response envelope shaped like CommonResponseModel: a success flag, untyped Data, a remark and an
 * error message.
 */
namespace CalmeVan.Model.MyAdsPost
{
    public class UserNameRequestModel
    {
        public bool IsSuccess { get; set; }
        public object Data { get; set; }
        public string Remark { get; set; }
        public string ErrorMessage { get; set; }
    }
}
