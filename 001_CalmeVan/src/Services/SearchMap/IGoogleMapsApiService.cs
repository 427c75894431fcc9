/*
 * Contract for asynchronously fetching place autocomplete results for a text query.
 */
using System.Threading.Tasks;
using CalmeVan.Model.SearchBoxMap;
namespace CalmeVan.Services.SearchMap
{
    public interface IGoogleMapsApiService
    {
        Task<GooglePlaceAutoCompleteResult> GetPlaces(string text);
    }
}
