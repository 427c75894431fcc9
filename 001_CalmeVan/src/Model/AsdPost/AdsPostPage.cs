/*
 * Holds the data for posting an ad: picked images as bytes with ids, the post request, the chosen
 * area, room-type picker options, and the room-type list and post responses. The request keeps
 * coordinates and amounts as strings, while ExpDateTime is a DateTime.
 */
using System;
using Xamarin.Forms;

namespace CalmeVan.Model.AsdPost
{
    public class AdsPostPageModelClass
    {
        /// <summary>
        /// ImagePath holds image bytes, not a path; ImageByteConveter can turn it into an
        /// ImageSource.
        /// </summary>
        public byte[] ImagePath { get; set; }
        public string Imageid { get; set; }
    }


    public class AdsPostRequestModelClass
    {
        public string Email { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address { get; set; }
        public string Area { get; set; }
        public string RoomType { get; set; }
        public string amountforroomtype { get; set; }
        public string amount { get; set; }
        public string OwnerName { get; set; }
        public string Description { get; set; }
        public DateTime ExpDateTime { get; set; }
        public string PhoneNumber { get; set; }
    }

    public class MyAreaModelClass
    {
        public string Area { get; set; }
    }

    public class RoomTypeAmountModel
    {
        public int ID { get; set; }
        
        public string RoomTypeAmountType { get; set; }
    }
    public class RoomTypeJsonModelClass
    {
        public String RoomType { get; set; }

        /// <summary>
        /// Holds a ready ImageSource for binding to a view.
        /// </summary>
        public ImageSource RoomTypeImage { get; set; }
    }



    public class RoomTypeDatum
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class RoomTypesRosponseModel
    {
        /// <summary>
        /// Uses the same success, remark and error envelope as CommonResponseModel, with Data typed
        /// as the room-type list.
        /// </summary>
        public bool IsSuccess { get; set; }
        public System.Collections.Generic.List<RoomTypeDatum> Data { get; set; }
        public string Remark { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class UserPostAdsRequestModelClass
    {
        public bool IsSuccess { get; set; }
        public object Data { get; set; }
        public string Remark { get; set; }
        public string ErrorMessage { get; set; }
    }
}
