/*
 * Fields of a listing edit, with Id naming the listing and the rest carrying values. Unlike Data,
 * latitude and longitude are strings here, while ExpDateTime is a DateTime.
 */
using System;

namespace CalmeVan.Model.Update
{
    public class UpdateAdsPostModel
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address { get; set; }
        public string Area { get; set; }
        public string Description { get; set; }
        public string RoomType { get; set; }
        public string amountforroomtype { get; set; }
        public string amount { get; set; }
        public DateTime ExpDateTime { get; set; }
        public string OwnerName { get; set; }
        public string PhoneNumber { get; set; }
    }
}
