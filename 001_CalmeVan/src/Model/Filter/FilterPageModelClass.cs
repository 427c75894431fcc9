/*
 * Describes a filtered listing response whose Data is a list of listings. Each listing has contact
 * details, area, coordinates, expiry and images. UserFilterModel holds the room and district
 * values used for filtering.
 */
using System;
using System.Collections.Generic;

namespace CalmeVan.Model.Filter
{
    public class FilterPageModelClass
    {
        public bool IsSuccess { get; set; }
        public List<Datum> Data { get; set; }
        public string Remark { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// This ProductImage is separate from the same-named types in the other model namespaces and
    /// uses PascalCase property names.
    /// </summary>
    public class ProductImage
    {
        public string ID { get; set; }
        public string ImageName { get; set; }
        public string ImageURl { get; set; }
    }

    public class Datum
    {
        
        public string Id { get; set; }
        public string PhoneNumber { get; set; }
        public string RoomType { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Area { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime ExpDateTime { get; set; }
        public object ProfileImgUrl { get; set; }
        public List<ProductImage> product_Images { get; set; }
    }
    public class UserFilterModel
    {
        public string Room { get; set; }
        public string District { get; set; }
    }
}
