/*
 * Profile response envelope whose Data holds the id, name, double coordinates, profile image id
 * and URL, email, and an integer RegeneratedOTP.
 */
namespace CalmeVan.Model.Profile
{
    public class UserProfileApiResponseClass
    {
        public bool IsSuccess { get; set; }
        public Data Data { get; set; }
        public string Remark { get; set; }
        public string ErrorMessage { get; set; }
    }
    public class Data
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public int RegeneratedOTP { get; set; }
        public double Longitude { get; set; }
        public string ProfileImgId { get; set; }
        public string ProfileImgUrl { get; set; }
        public string Email { get; set; }
    }
}
