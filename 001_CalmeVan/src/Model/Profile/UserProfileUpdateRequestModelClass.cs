/*
 * Two profile request bodies with the same fields, except that the upload variant adds
 * profileImgId.
 */
namespace CalmeVan.Model.Profile
{
    public class UserProfileUpdateRequestModelClass
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Coordinates are ints here, while the profile response uses doubles, so copying a value
        /// across needs a cast that drops the fractional part.
        /// </summary>
        public int latitude { get; set; }
        public int regeneratedOTP { get; set; }
        public int longitude { get; set; }
        public string profileImgUrl { get; set; }
        public string email { get; set; }
    }

    public class UserUploadImageRequesModelClass
    {
        public string id { get; set; }
        public string name { get; set; }
        public int latitude { get; set; }
        public int regeneratedOTP { get; set; }
        public int longitude { get; set; }
        public string profileImgId { get; set; }
        public string profileImgUrl { get; set; }
        public string email { get; set; }
    }
}
