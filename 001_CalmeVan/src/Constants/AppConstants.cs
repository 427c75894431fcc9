using Xamarin.Forms;

namespace CalmeVan.Constants
{
    public class AppConstants
    {
            

        public static string UserStatus = " ";

        public const string GoogleMapsApiKey = "YOUR_GOOGLE_MAPS_API_KEY";
        public static int Pagenum = 1;
        public static string UserMapStatus = " ";

        public static string UserAdsVisiblility = " ";
        public static bool HomeUITobeRefreshed = false;
        public static string FullAddress = " ";

        public static string MyLaitude  = " ";
        public static string MyLongitude  = " ";
       public static string MyArea = " ";
        
        public const string ApiWebUrl = "http://203.0.113.10:8080/";
    }
    
}
