/*
 * Fetches Places autocomplete predictions for typed text. GetPlaces sends a relative query through
 * one HttpClient that every instance shares, with AppConstants.GoogleMapsUrl as its base address,
 * and turns the JSON body into a GooglePlaceAutoCompleteResult.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using CalmeVan.Constants;
using CalmeVan.Model.SearchBoxMap;
using Newtonsoft.Json;

namespace CalmeVan.Services.SearchMap
{
    /// <summary>
    /// Asks the Places autocomplete web API for the places that match the typed text.
    /// </summary>
    public class GoogleMapsApiService : IGoogleMapsApiService
    {
        private static readonly HttpClient client = new HttpClient { BaseAddress = new Uri(AppConstants.GoogleMapsUrl) };

        public async Task<GooglePlaceAutoCompleteResult> GetPlaces(string text)
        {
            // Uri.EscapeDataString keeps spaces and '&' inside the input parameter, so "main st"
            // is sent as main%20st; a null text throws ArgumentNullException before any request is
            // made.
            var response = await client.GetAsync($"maps/api/place/autocomplete/json?input={Uri.EscapeDataString(text)}&key={AppConstants.GoogleMapsApiKey}");
            // A non-success status throws HttpRequestException, so the caller gets an exception
            // instead of an empty result.
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<GooglePlaceAutoCompleteResult>(await response.Content.ReadAsStringAsync());
        }
    }
}
