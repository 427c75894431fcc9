/*
 * Envelope for a single-listing lookup: listing data, success flag, errors and message, plus the
 * ProductImage shape for its images.
 */
namespace CalmeVan.Model.Update
{
    public class UserUpdateAdsModel
    {
        public Data data { get; set; }
        public bool succeeded { get; set; }
        public object errors { get; set; }
        public string message { get; set; }
    }
    public class ProductImage
    {
        public string id { get; set; }
        public string imageName { get; set; }
        public string imageURl { get; set; }
    }


}
