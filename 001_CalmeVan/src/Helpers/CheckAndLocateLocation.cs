/*
 * Reads the device position and stores it in the static GetLatitude and GetLongitude properties,
 * returning true only when a fix was read. On Android, GetLocationAsync first asks an IDetectGPS
 * dependency service whether GPS is on. PerformGetLocationAsync then checks for, or requests, the
 * when-in-use location permission and asks Geolocation for a medium-accuracy fix with a ten-second
 * timeout. Failures show an alert on the current main page and, where relevant, open system
 * settings, so these calls need Application.Current.MainPage to be set.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalmeVan.Helpers
{
    public static class CheckAndLocateLocation
    {
        public static double GetLatitude { get; set; }
        public static double GetLongitude { get; set; }


        public static async Task<bool> GetLocationAsync()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    var result = DependencyService.Get<IDetectGPS>();

                    // If no IDetectGPS implementation is registered, result is null and this call
                    // throws; the outer catch turns that into false.
                    if (result.isGPSEnabled())
                    {
                        return await PerformGetLocationAsync();
                    }

                    await Application.Current.MainPage.DisplayAlert("Alert", "Oh No! We need app location permisson for the correcly relocating you.Please enable the permission from Settings", "Ok");
                    // The settings page opens after the alert is dismissed, and the method still
                    // returns false, so the caller must ask again once the user comes back.
                    result.OpenDeviceLocationSettingsPage();
                    return false;
                }

                return await PerformGetLocationAsync();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static async Task<bool> PerformGetLocationAsync()
        {
             var locationAccess = await CheckAndRequestPermissionAsync(new Permissions.LocationWhenInUse());

             if (locationAccess != PermissionStatus.Granted)
             {
                 await Application.Current.MainPage.DisplayAlert("Alert", "Please enable location permission from Settings", "Ok");
                 AppInfo.ShowSettingsUI();
                 return false;
             }

            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                var location = await Geolocation.GetLocationAsync(request);
                GetLatitude = location.Latitude;
                GetLongitude = location.Longitude;
                return true;
            }
            catch (Exception er)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", er.Message, "Ok");
                return false;
            }     
        }
        
        public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
            where T : Xamarin.Essentials.Permissions.BasePermission
        {
             
            // Starting at Denied means a throw from CheckStatusAsync reports Denied. A throw from
            // RequestAsync reports the status that was already checked.
            var status = PermissionStatus.Denied;
            try
            {
                status = await permission.CheckStatusAsync();

                // Prompts the user only when permission is not already granted.
                if (status != PermissionStatus.Granted)
                {
                    status = await permission.RequestAsync();
                }

                return status;
            }
            catch (FeatureNotSupportedException)
            {
                return status;
            }
            catch (FeatureNotEnabledException)
            {
                return status;
            }
            catch (PermissionException)
            {
                return status;
            }
            catch (Exception)
            {
                return status;
            }
        }
    }
}
