// Stand-in for Xamarin.Forms.GoogleMaps (Geocoder): reverse geocoding through the Google Maps web API at CALMEVAN_MAPS_URL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Forms.GoogleMaps
{
    public class Geocoder
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Xamarin.Forms.GoogleMaps uses the platform geocoder; this asks the web API and returns
        /// each result's formatted_address in reply order.
        /// </summary>
        public async Task<IEnumerable<string>> GetAddressesForPositionAsync(Position position)
        {
            var mapsUrl = Environment.GetEnvironmentVariable("CALMEVAN_MAPS_URL") ?? "https://maps.googleapis.com/";
            var latlng = position.Latitude.ToString(CultureInfo.InvariantCulture) + "," + position.Longitude.ToString(CultureInfo.InvariantCulture);
            var json = await client.GetStringAsync(mapsUrl + "maps/api/geocode/json?latlng=" + latlng + "&key=");
            return JObject.Parse(json)["results"].Select(r => (string)r["formatted_address"]).ToList();
        }
    }
}
