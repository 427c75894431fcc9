/*
 * Models ads: a flat detail row, a response listing posts as Datum items, and the ProductImage
 * entries each post carries.
 */
using System;
using System.Collections.Generic;

namespace CalmeVan.Model.MyAdsPost
{
    public class MyAdsPostDetalsModelClass
    {
        public int Id { get; set; }
        public string RoomType { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Phoneno is numeric, unlike the string phone fields in the other models.
        /// </summary>
        public double Phoneno { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Images is one string here, not a list of ProductImage.
        /// </summary>
        public string Images { get; set; }
    }

    public class UserAdsPostResponseModelClass
    {
        public List<Datum> data { get; set; }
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

    public class Datum
    {
        public string id { get; set; }
        public DateTime expireAt { get; set; }
        public string phoneNumber { get; set; }
        public string roomType { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string area { get; set; }
        public string amount { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        /// <summary>
        /// Both dates are strings here, unlike the DateTime fields in the home model, so any date
        /// handling must parse them first.
        /// </summary>
        public string dateTimePosted { get; set; }
        public string expDateTime { get; set; }
        public object profileImgUrl { get; set; }
        public List<ProductImage> product_Images { get; set; }
    }

   
}
