/*
 * Backs a map search screen. It fetches place autocomplete suggestions from an
 * IGoogleMapsApiService into Places and loads all rooms from ApiServices into Mylistitem,
 * replacing each collection whole rather than editing it.
 */
using CalmeVan.Model.Home;
using CalmeVan.Model.SearchBoxMap;
using CalmeVan.Services;
using CalmeVan.Services.SearchMap;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CalmeVan.ViewModel.Map
{
    public class MapViewModel:BindableObject
    {
        ObservableCollection<GooglePlaceAutoCompletePrediction> places;
        ObservableCollection<AppDatum> mylistitem;

        IGoogleMapsApiService googleMapsApi = new GoogleMapsApiService();
        public MapViewModel()
        {
            Mylistitem = new ObservableCollection<AppDatum>();
           Places = new ObservableCollection<GooglePlaceAutoCompletePrediction>();
        }

        public ObservableCollection<GooglePlaceAutoCompletePrediction> Places
        {
            get { return places; }
            set
            {
                if (places != value)
                {
                    places = value;
                }

                OnPropertyChanged(nameof(Places));
            }
        }
        public ObservableCollection<AppDatum> Mylistitem
        {
            get { return mylistitem; }
            set
            {
                if (mylistitem != value)
                {
                    mylistitem = value;
                }

                OnPropertyChanged(nameof(Mylistitem));
            }
        }

        public ICommand GetPlacesCommand { get; set; }

        /// <summary>
        /// Queries only for text of three or more characters. Results replace Places only when at
        /// least one prediction comes back, so shorter input or an empty result leaves the previous
        /// suggestions in place: "Lo" sends no request, while "Lon" does.
        /// </summary>
        internal async Task GetPlacesByName(string param)
        {
            if (param.Length >= 3)
            {
                var autocompletePlaces = (await googleMapsApi.GetPlaces(param)).AutoCompletePlaces;

                if (autocompletePlaces != null && autocompletePlaces.Count > 0)
                {
                    Places = new ObservableCollection<GooglePlaceAutoCompletePrediction>(autocompletePlaces);
                }
            }
        }
        /// <summary>
        /// Replaces Mylistitem with every room returned. Any exception, from the request or from
        /// building the collection, is shown as an alert and leaves the previous list.
        /// </summary>
        internal async Task GetRoomsAllRoms()
        {
            try
            {

                List<AppDatum> _recommendedItemsCollection;

                _recommendedItemsCollection = await ApiServices.ServiceClientInstance.GetAllRooms();
                Mylistitem = new ObservableCollection<AppDatum>(_recommendedItemsCollection);
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", e.Message, "Ok");
            }
        }
    }
}
