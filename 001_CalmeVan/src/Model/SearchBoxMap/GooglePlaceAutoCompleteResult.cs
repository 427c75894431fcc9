/*
 * Maps a Google Places autocomplete JSON response with Newtonsoft.Json attributes. It holds a
 * status string and a list of predictions. Each prediction has a description, ids, a reference,
 * and main and secondary text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalmeVan.Model.SearchBoxMap
{
    public class GooglePlaceAutoCompletePrediction
    {

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

   

     
        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("structured_formatting")]
        public StructuredFormatting StructuredFormatting { get; set; }
    }

    public class StructuredFormatting
    {
        [JsonProperty("main_text")]
        public string MainText { get; set; }

        [JsonProperty("secondary_text")]
        public string SecondaryText { get; set; }
    }


    public class GooglePlaceAutoCompleteResult
    {
      
        [JsonProperty("status")] 
        public string Status { get; set; }

        /// <summary>
        /// The attribute binds the JSON key "predictions" to this property, so changing the key
        /// string stops the list from being filled.
        /// </summary>
        [JsonProperty("predictions")]
        public List<GooglePlaceAutoCompletePrediction> AutoCompletePlaces { get; set; }

    }


}
