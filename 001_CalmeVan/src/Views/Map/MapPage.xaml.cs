/*
 * Shows a map with one draggable pin at the user's position, plus an autocomplete box for choosing
 * a place instead. The device location, a pin drag and a combo-box selection are each turned into
 * coordinates and an address, and all three paths end in Mypinmethod. Mypinmethod redraws the
 * single pin, shows the address in UserAddress and broadcasts the coordinates through
 * MessagingCenter. The confirm button removes the page and sends the displayed address text to
 * subscribers.
 */
using CalmeVan.Helpers;
using CalmeVan.Model.SearchBoxMap;
using CalmeVan.ViewModel.Map;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.Map
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapPage : ContentPage
    {
        /// <summary>
        /// Same instance as BindingContext; comboBox_ValueChanged asks it for place suggestions as
        /// the user types.
        /// </summary>
        private MapViewModel MapViewModel;
        /// <summary>
        /// Set to 1 while Mypinmethod builds the pin and back to 0 at the end of the same block.
        /// </summary>
        int Mapcount = 0;
        int MapCount = 0;
        string Mylatitude, MyLongitude;
        /// <summary>
        /// Shared reverse geocoder; FirstOrDefault yields null when no address is found, and that
        /// null then reaches UserAddress.Text.
        /// </summary>
        readonly Geocoder geocoder = new Geocoder();
        string Arealocation;
        public MapPage()
        {
            InitializeComponent();
            BindingContext = MapViewModel = new MapViewModel();
            // Not awaited, so the constructor returns before the pin appears; the busy indicator
            // covers the wait.
            GetUserLocation();
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("..");
        }

        private void map_PinDragStart(object sender, PinDragEventArgs e)
        {

        }

        private async void map_PinDragEnd(object sender, PinDragEventArgs e)
        {
            // The dragged pin is removed first; Mypinmethod adds a fresh one at the drop position
            // with the looked-up address.
            map.Pins.Clear();
            Position myPosition = new Position(e.Pin.Position.Latitude, e.Pin.Position.Longitude);
            var address = (await geocoder.GetAddressesForPositionAsync(myPosition)).FirstOrDefault();
            Mypinmethod(e.Pin.Position.Latitude, e.Pin.Position.Longitude, address);
        }

        private async void GetUserLocation()
        {
            listbusyindicator.IsBusy = true;

            // If no location is obtained, only the busy indicator is cleared and the map is left
            // unchanged.
            if (await CheckAndLocateLocation.GetLocationAsync())
            {
                Position myPosition = new Position(Convert.ToDouble(CheckAndLocateLocation.GetLatitude), Convert.ToDouble(CheckAndLocateLocation.GetLongitude));
                var address = (await geocoder.GetAddressesForPositionAsync(myPosition)).FirstOrDefault();
                Mypinmethod(CheckAndLocateLocation.GetLatitude, CheckAndLocateLocation.GetLongitude, address);
            }
            else
            {
                listbusyindicator.IsBusy = false;
            }
        }

        private async void Mypinmethod(double latitude, double longitude, string address)
        {
            // A position of exactly 0,0 is treated as "no position" and replaced by fixed default
            // coordinates.
            if (latitude == 0 && longitude == 0)
            {
                latitude = 27.70529772496758;
                longitude = 85.31602114335689;
            }

            map.Pins.Clear();
            if (Mapcount == 0)
            {
                Mapcount++;
                Position position = new Position(latitude, longitude);
                var pin = new Pin
                {
                    Label = "Your Location",
                    Type = PinType.Place

                };
                // Android loads the image from the app bundle; other platforms render a 30x30
                // Image view into the pin icon.
                pin.Icon = (Device.RuntimePlatform == "Android") ? BitmapDescriptorFactory.FromBundle("MapPins.png") :
                           BitmapDescriptorFactory.FromView(new Xamarin.Forms.Image
                           {
                               Source = "MapPins.png",
                               WidthRequest = 30,
                               HeightRequest = 30
                           });
                pin.Position = new Position(latitude, longitude);
                pin.IsDraggable = true;

                // Centres the view on the pin with a 500 m radius.
                map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(500)));
                map.Pins.Add(pin);
                Mapcount = 0;
                UserAddress.Text = address;
            }

            // Coordinates are sent as strings under separate message keys, after the pin and
            // address are updated.
            MessagingCenter.Send<object, object>((object)this, "Mylatitude", latitude.ToString());
            MessagingCenter.Send<object, object>((object)this, "MyLogintude", longitude.ToString());
            listbusyindicator.IsBusy = false;

        }

        private async void comboBox_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                if (e.Value == null || e.Value == "")
                {
                    return;
                }
                map.Pins.Clear();
                // If the selection is not a prediction, item is null, and reading Description
                // throws into the catch below, which shows it as an alert.
                var item = e.Value as GooglePlaceAutoCompletePrediction;

                // Forward-geocodes the prediction text and uses the first match; with no match the
                // map stays without a pin, since pins were already cleared.
                var locationsa = await Geocoding.GetLocationsAsync(item.Description);
                var locations = locationsa?.FirstOrDefault();

                if (locations != null)
                {
                    Mypinmethod(locations.Latitude, locations.Longitude, item.Description);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }


        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (MapCount == 0)
            {
                MapCount++;
                // The page is removed before the address message is sent.
                Navigation.RemovePage(this);
                MessagingCenter.Send<object, object>((object)this, "MyAdress", UserAddress.Text);
                MapCount = 0;
            }

        }

        private void comboBox_ValueChanged(object sender, Syncfusion.XForms.ComboBox.ValueChangedEventArgs e)
        {
            // Empty text is ignored; otherwise the text is passed to the view model's place
            // search.
            if (string.IsNullOrEmpty(e.Value))
                return;



            if (!string.IsNullOrEmpty(e.Value))
            {
                MapViewModel.GetPlacesByName(e.Value);
            }
        }

        private async void CentePin_Tapped(object sender, EventArgs e)
        {
            // Re-runs the full location lookup, which recentres the map and resets the pin.
            GetUserLocation();
        }
    }
}
