/*
 * Holds mutable static values shared across the app: user status and visibility flags, a page
 * counter, a refresh flag, the device's last known coordinates, address and area as strings, and
 * the two base URLs.
 */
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
        
        /// <summary>
        /// Read once when the type is first used; if the environment variable is unset, the
        /// built-in fallback URL applies.
        /// </summary>
        public static readonly string ApiWebUrl = System.Environment.GetEnvironmentVariable("CALMEVAN_API_URL") ?? "http://203.0.113.10:8080/";

        public static readonly string GoogleMapsUrl = System.Environment.GetEnvironmentVariable("CALMEVAN_MAPS_URL") ?? "https://maps.googleapis.com/";
    }
    
}
