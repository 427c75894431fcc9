/*
 * Describes a paged listing response with page number and size, total pages and records, a
 * succeeded flag, and the listings as AppDatum items with their images.
 */
using System;
using System.Collections.Generic;

namespace CalmeVan.Model.Home
{
    public class ProductImage
    {
        public string id { get; set; }
        public string imageName { get; set; }
        public string imageURl { get; set; }
    }

    public class AppDatum
    {
        public string id { get; set; }
        public DateTime expireAt { get; set; }
        public string phoneNumber { get; set; }
        public string roomType { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string area { get; set; }
        /// <summary>
        /// ownerName is object here, while AreaLocationResonseModel types it as string.
        /// </summary>
        public object ownerName { get; set; }
        public string amount { get; set; }
        public string Description { get; set; }
        public string amountforroomtype { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        /// <summary>
        /// These two are nullable, so they can hold null where expireAt cannot.
        /// </summary>
        public DateTime? dateTimePosted { get; set; }
        public DateTime? expDateTime { get; set; }
        public object profileImgUrl { get; set; }
        public List<ProductImage> product_Images { get; set; }
    }

    public class HomeModel
    {
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
        /// <summary>
        /// The page links, errors and message are typed object, so their runtime shape depends on
        /// the JSON received.
        /// </summary>
        public object firstPage { get; set; }
        public object lastPage { get; set; }
        public int totalPages { get; set; }
        public int totalRecords { get; set; }
        public object nextPage { get; set; }
        public object previousPage { get; set; }
        public List<AppDatum> data { get; set; }
        public bool succeeded { get; set; }
        public object errors { get; set; }
        public object message { get; set; }
    }
}
