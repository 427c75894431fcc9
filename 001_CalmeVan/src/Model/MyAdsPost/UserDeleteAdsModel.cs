/*
 * Deletion result: a success flag and an error message.
 */
namespace CalmeVan.Model.MyAdsPost
{
    public class UserDeleteAdsModel
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }
}
