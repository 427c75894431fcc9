// Stand-in for Xamarin.Essentials location APIs: the device's position (CALMEVAN_LOCATION; "none" gives no fix), location permission,
// and forward geocoding through the Google Maps web API at CALMEVAN_MAPS_URL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public enum GeolocationAccuracy
    {
        Medium
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy desiredAccuracy, TimeSpan timeout)
        {
            DesiredAccuracy = desiredAccuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }
        public TimeSpan Timeout { get; }
    }

    public static class Geolocation
    {
        /// <summary>
        /// The request's accuracy and timeout are ignored; a text without a comma throws
        /// IndexOutOfRangeException, and a non-number throws FormatException from double.Parse.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var parts = (Environment.GetEnvironmentVariable("CALMEVAN_LOCATION") ?? "27.7172,85.3240").Split(',');
            if (parts[0] == "none")
            {
                return Task.FromResult<Location>(null);
            }
            return Task.FromResult(new Location(
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }

    public static class Geocoding
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Essentials uses the platform geocoder, while this asks the web API, so an unsuccessful
        /// HTTP reply surfaces as an HttpRequestException from GetStringAsync.
        /// </summary>
        public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            var mapsUrl = Environment.GetEnvironmentVariable("CALMEVAN_MAPS_URL") ?? "https://maps.googleapis.com/";
            var json = await client.GetStringAsync(mapsUrl + "maps/api/geocode/json?address=" + Uri.EscapeDataString(address) + "&key=");
            return JObject.Parse(json)["results"]
                .Select(r => new Location((double)r["geometry"]["location"]["lat"], (double)r["geometry"]["location"]["lng"]))
                .ToList();
        }
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    public static class Permissions
    {
        // Every permission is granted on this device.
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class LocationWhenInUse : BasePermission
        {
        }
    }
}
