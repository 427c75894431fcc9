/*
 * Describes one room listing as returned inside UserUpdateAdsModel when a single property is
 * fetched by its id. Coordinates arrive as doubles and expireAt as a DateTime, while amounts and
 * posting times stay strings. Images come as a list of ProductImage entries.
 */
using System;
using System.Collections.Generic;

namespace CalmeVan.Model.Update
{
    public class Data
    {
        public string id { get; set; }
        public DateTime expireAt { get; set; }
        public string phoneNumber { get; set; }
        public string roomType { get; set; }
        public string amountforroomtype { get; set; }
        public string Description { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string area { get; set; }
        public string amount { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public string dateTimePosted { get; set; }
        public string expDateTime { get; set; }
        public string ownerName { get; set; }
        public object profileImgUrl { get; set; }
        public List<ProductImage> product_Images { get; set; }
    }
}
