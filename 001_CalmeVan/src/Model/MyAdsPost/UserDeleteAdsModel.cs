namespace CalmeVan.Model.MyAdsPost
{
    public class UserDeleteAdsModel
    {
    }
}
