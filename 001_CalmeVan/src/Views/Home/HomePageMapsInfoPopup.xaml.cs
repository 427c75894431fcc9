/*
 * Shows a popup map centred on one tapped listing, with a pin labelled by its room type and
 * address, and closes the popup when the close control is tapped.
 */
using CalmeVan.Model.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.Home
{
    /// <summary>
    /// Shows one listing's position on a map, pinned at the room.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageMapsInfoPopup
    {
        public HomePageMapsInfoPopup(AppDatum tappedItem)
        {
            InitializeComponent();
            var position = new Position(tappedItem.latitude, tappedItem.longitude);
            map.Pins.Add(new Pin { Label = tappedItem.roomType, Address = tappedItem.address, Type = PinType.Place, Position = position });
            // A 500 m radius around the pin frames an area about 1 km across.
            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(500)));
            MapAddress.Text = tappedItem.address;
        }

        private async void Close_Tapped(object sender, System.EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }
    }
}
