/*
 * Describes one listing: contact details, room type, price text, area and coordinates, posting and
 * expiry times, and its images as ProductImage entries.
 */
using System;
using System.Collections.Generic;

namespace CalmeVan.Model.AreaLocation
{
    public class ProductImage
    {
        public string id { get; set; }
        public string imageName { get; set; }
        public string imageURl { get; set; }
    }

    public class AreaLocationResonseModel
    {
        public string id { get; set; }
        public DateTime expireAt { get; set; }
        public string phoneNumber { get; set; }
        public string roomType { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string area { get; set; }
        public string ownerName { get; set; }
        public string amount { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public DateTime dateTimePosted { get; set; }
        /// <summary>
        /// Typed as object, so these hold whatever JSON value arrives, and readers must check its
        /// runtime type.
        /// </summary>
        public object expDateTime { get; set; }
        public object profileImgUrl { get; set; }
        public List<ProductImage> product_Images { get; set; }
    }
}
