using Android.Content;
using Android.Locations;
using CalmeVan.Droid.Services;
using CalmeVan.Helpers;
using Xamarin.Forms;

[assembly: Dependency(typeof(DetectGPS))]
namespace CalmeVan.Droid.Services
{
    /// <summary>
    /// Asks the location service whether its GPS provider is on, and opens the location settings.
    /// </summary>
    public class DetectGPS : IDetectGPS
    {
        public bool isGPSEnabled()
        {
            var locationManager = (LocationManager)Forms.Context.GetSystemService(Context.LocationService);
            return locationManager.IsProviderEnabled(LocationManager.GpsProvider);
        }

        public bool OpenDeviceLocationSettingsPage()
        {
            Forms.Context.StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
            return true;
        }
    }
}
