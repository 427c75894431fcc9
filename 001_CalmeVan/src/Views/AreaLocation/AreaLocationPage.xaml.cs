/*
 * Shows a map page that pins the device's position and the rooms the view model loads, and lets
 * the user move between them. Appearing, or tapping the centre control, clears the pins and calls
 * GetUserLocation, which geocodes the fix and two seconds later calls Mypinmethod on the main
 * thread; that method adds the user pin and then calls GenerateAllRoomLocations, which adds one
 * pin per room and stores the room id in the pin's Address. Without a location fix, room pins are
 * added directly. Typing in the combo box asks the view model for place predictions, and picking
 * one geocodes it to recentre the map. Tapping a room pin opens a details popup for the room whose
 * id matches that pin's Address.
 */
using CalmeVan.Helpers;
using CalmeVan.Model.Home;
using CalmeVan.Model.SearchBoxMap;
using CalmeVan.ViewModel.Map;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using static CalmeVan.Constants.AppConstants;

namespace CalmeVan.Views.AreaLocation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaLocationPage : ContentPage
    {
        /// <summary>
        /// Also the binding context, so the XAML bindings and these handlers read the same
        /// Mylistitem.
        /// </summary>
        MapViewModel MapViewModel;
        readonly Geocoder geocoder;
        /// <summary>
        /// Mypinmethod sets this to 1 while it builds pins and puts it back to 0 before returning.
        /// </summary>
        int Mapcount;
        /// <summary>
        /// Index of the room the next RoomsLocation_Tapped will centre on, kept across taps.
        /// </summary>
        int MapShiftCount;
        /// <summary>
        /// map_PinClicked opens the popup only while this is 0.
        /// </summary>
        int tapid;

        public AreaLocationPage()
        {
            geocoder = new Geocoder();
            InitializeComponent();
            BindingContext = MapViewModel = new MapViewModel();

        }
        private async void GetUserLocation()
        {
            string @Fulladdress;

            // GenerateAllRoomLocations hides the indicator on both of its paths, and the catch
            // below hides it if an error occurs before then.
            busyindicator.IsVisible = true;
            busyindicator.IsBusy = true;
            try
            {
                bool hasLocation = await CalmeVan.Helpers.CheckAndLocateLocation.GetLocationAsync();
                if (hasLocation)
                {
                    // GetLocationAsync stores the fix in CheckAndLocateLocation, so the static
                    // getters are read only after it reports success.
                    Position loco = new Position(System.Convert.ToDouble(CheckAndLocateLocation.GetLatitude), System.Convert.ToDouble(CheckAndLocateLocation.GetLongitude));

                    var possibleAddress = await geocoder.GetAddressesForPositionAsync(loco);
                    // Null when the geocoder finds no address for the position.
                    Fulladdress = possibleAddress.FirstOrDefault();
                    // Returning false makes the timer fire only once, and the pin work is sent to
                    // the main thread because it changes the map.
                    Device.StartTimer(new System.TimeSpan(0, 0, 2), () =>
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Mypinmethod(CheckAndLocateLocation.GetLatitude, CheckAndLocateLocation.GetLongitude, @Fulladdress);
                        });
                        return false;
                    });
                }
                else
                {
                    GenerateAllRoomLocations();
                }
            }

            catch (Exception ex)
            {
                busyindicator.IsVisible = false;
                busyindicator.IsBusy = false;
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void Mypinmethod(double latitude, double longitude, string address)
        {
            // A position of exactly 0,0 counts as no fix and is replaced by a fixed fallback
            // centre.
            if (latitude == 0 && longitude == 0)
            {
                latitude = 27.70529772496758;
                longitude = 85.31602114335689;
            }
            // Clearing here means the user pin and the room pins are rebuilt together on each
            // refresh.
            map.Pins.Clear();
            if (Mapcount == 0)
            {
                Mapcount += 1;
                Position positionCityHall = new Position(latitude, longitude);

                Pin pin = new Pin
                {
                    Label = "Your Location",
                    Type = PinType.SearchResult,
                    Icon = Device.RuntimePlatform == "Android" ? BitmapDescriptorFactory.FromBundle("MapPins.png") : BitmapDescriptorFactory.FromView(new Image { Source = "MapPins.png", WidthRequest = 30, HeightRequest = 30 }),
                    Position = new Position(latitude, longitude),
                    IsDraggable = true
                };
                map.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(positionCityHall, Distance.FromMeters(500)));
                map.Pins.Add(pin);

                // This call returns at its first await, so Mapcount is reset before the room pins
                // arrive.
                GenerateAllRoomLocations();
                Mapcount = 0;
            }
        }

        private async void GenerateAllRoomLocations()
        {
            try
            {
                // Fills Mylistitem; if this throws, the catch only hides the indicator and no room
                // pins are added.
                await MapViewModel.GetRoomsAllRoms();

                if (MapViewModel.Mylistitem.Count > 0)
                {
                    foreach (AppDatum iii in MapViewModel.Mylistitem)
                    {
                        // Address holds the room id, which map_PinClicked uses to find the room
                        // again.
                        var pin = new Pin
                        {
                            Label = iii.roomType,
                            Address = iii.id,
                            Type = PinType.SearchResult,
                            Icon = Device.RuntimePlatform == "Android" ? BitmapDescriptorFactory.FromBundle("PickupPin.png") : BitmapDescriptorFactory.FromView(new Image { Source = "PickupPin.png", WidthRequest = 30, HeightRequest = 30 }),
                            Position = new Position(iii.latitude, iii.longitude),
                            IsDraggable = true
                        };
                        map.Pins.Add(pin);
                    }
                }
                busyindicator.IsVisible = false;
                busyindicator.IsBusy = false;
            }
            catch (Exception ex)
            {
                busyindicator.IsVisible = false;
                busyindicator.IsBusy = false;
            }
        }

        private async void comboBox_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            if (e.Value == null)
                return;



            if (e.Value == "")
            {
                return;
            }


            var kk = e.Value as GooglePlaceAutoCompletePrediction;
            try
            {
                IEnumerable<Location> location = await Geocoding.GetLocationsAsync(kk?.Description);

                // Only the first geocoding match is used; with no match the map stays where it is.
                var first = location?.FirstOrDefault();
                if (first != null)
                {
                    var positionfrompin = new Position(first.Latitude, first.Longitude);
                    map.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(positionfrompin, Distance.FromMeters(500)));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private void comboBox_ValueChanged(object sender, Syncfusion.XForms.ComboBox.ValueChangedEventArgs e)
        {
            // Null or empty text triggers no place lookup.
            if (string.IsNullOrEmpty(e.Value))
                return;

            if (!string.IsNullOrEmpty(e.Value))
            {
                MapViewModel.GetPlacesByName(e.Value);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A static flag from AppConstants that is cleared every time this page appears.
            HomeUITobeRefreshed = false;

            // When there is no fix, room pins are added without a clear, so clearing here keeps
            // them from being duplicated.
            map.Pins.Clear();
            GetUserLocation();
        }


        void CenterPin_Tapped(System.Object sender, System.EventArgs e)
        {
            map.Pins.Clear();
            GetUserLocation();
        }

        void RoomsLocation_Tapped(System.Object sender, System.EventArgs e)
        {
            // An empty room list leaves the map unchanged.
            if (MapViewModel.Mylistitem.Count > 0)
            {
                // This wraps the index so repeated taps cycle through the rooms. With 3 rooms the
                // taps visit indices 0, 1, 2, then 0 again; a reload with fewer rooms starts over.
                if (MapViewModel.Mylistitem.Count <= MapShiftCount)
                {
                    MapShiftCount = 0;
                }
                var positionfrompin = new Position(MapViewModel.Mylistitem[MapShiftCount].latitude, MapViewModel.Mylistitem[MapShiftCount].longitude);
                map.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(positionfrompin, Distance.FromMeters(500)));
                // Advanced after the move, so the first tap centres on room 0.
                MapShiftCount++;
            }
        }

        private async void map_PinClicked(object sender, PinClickedEventArgs e)
        {
            try
            {
                if (e.Pin.Label == "UserPin")
                    return;
                if (tapid == 0)
                {
                    // Marking the tap handled stops the map's default reaction to a pin tap.
                    e.Handled = true;

                    // Only one popup at a time: a tap while any popup is open is ignored.
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        return;
                    }
                    // Matches the room id against the pin's Address; a pin whose Address matches
                    // no room opens nothing.
                    var data = MapViewModel.Mylistitem.Where(i => i.id == e.Pin.Address).FirstOrDefault();
                    if (data != null)
                    {
                        await PopupNavigation.Instance.PushAsync(new CalmeVan.Views.Home.HomePageMoreInfoPopup(data));
                    }

                    tapid = 0;
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
