/*
 * Checks the Map tab's AreaLocationPage: the user's pin plus one pin per room, the fallback point
 * when the location reads 0,0, place search, the buttons that cycle through rooms and rebuild the
 * pins, a room pin opening its details, and the alerts when no location is available. OpenMap
 * waits for more than the user's pin and for a hidden busy indicator before any test reads the
 * map. Centre latitudes are compared as exact doubles because they come straight from fixed
 * values: the configured location, room latitudes and the searched place.
 */
using System;
using System.Linq;
using CalmeVan.ViewModel.Map;
using CalmeVan.Views.AreaLocation;
using CalmeVan.Views.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xunit;
using static CalmeVan.Tests.AppFixture;

namespace CalmeVan.Tests
{
    [Collection("App")]
    public class MapTests
    {
        private readonly AppFixture app;

        public MapTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Read fresh on each access, so after app.Start these always resolve to the current page.
        /// They must run on the main loop.
        /// </summary>
        private static AreaLocationPage Page => (AreaLocationPage)((Shell)Application.Current.MainPage).CurrentPage;

        private static Map TheMap => Page.FindByName<Map>("map");

        private static MapViewModel Model => (MapViewModel)Page.BindingContext;

        private static double CentreLat => TheMap.VisibleRegion.Center.Latitude;

        // Starts the app, opens the Map tab and waits until the user's pin and the room pins are on the map.
        private void OpenMap()
        {
            app.Start();
            Do("tab", "Map");
            // More than one pin means at least one room pin besides the user's own.
            Until(() => TheMap.Pins.Count > 1 && !Page.FindByName<View>("busyindicator").IsVisible, "the pins");
        }

        [Fact]
        public void AppearingPinsTheUserAndEveryRoom()
        {
            OpenMap();
            var pins = Get(() => TheMap.Pins.ToList());
            Assert.Equal("Your Location", pins[0].Label);
            Assert.Equal(27.7172, pins[0].Position.Latitude);
            Assert.Equal(27.7172, Get(() => CentreLat));
            lock (app.Store)
            {
                // Room pins carry the room id in Address and the room type in Label. Comparing the
                // sorted strings checks that every room has exactly one pin, whatever the order.
                Assert.Equal(app.Store.Rooms.Select(r => r.Id + " " + r.RoomType).OrderBy(x => x), pins.Skip(1).Select(p => p.Address + " " + p.Label).OrderBy(x => x));
            }
        }

        [Fact]
        public void ANoughtNoughtFixFallsBackToTheFixedPoint()
        {
            var location = Environment.GetEnvironmentVariable("CALMEVAN_LOCATION");
            // A 0,0 location is not used as the user's position; the user's pin and the map centre
            // go to a fixed point instead. The variable is process-wide, so it is restored in
            // finally.
            Environment.SetEnvironmentVariable("CALMEVAN_LOCATION", "0,0");
            try
            {
                OpenMap();
                Assert.Equal(27.70529772496758, Get(() => TheMap.Pins[0].Position.Latitude));
                Assert.Equal(27.70529772496758, Get(() => CentreLat));
            }
            finally
            {
                Environment.SetEnvironmentVariable("CALMEVAN_LOCATION", location);
            }
        }

        [Fact]
        public void SearchOffersPlacesAndChoosingOneMovesTheMap()
        {
            OpenMap();
            Do("type", "comboBox Th");
            // Two letters bring back no places, while "Thamel" does, so the search runs only on a
            // longer query.
            Assert.Empty(Get(() => Model.Places));
            Do("type", "comboBox Thamel");
            Until(() => Model.Places.Count > 0, "the places");
            Assert.Contains("Label: Thamel, Kathmandu, Nepal", Show());
            Do("tap", "Thamel, Kathmandu, Nepal");
            Until(() => CentreLat == 27.7154, "the map at Thamel");
        }

        [Fact]
        public void RoomsButtonCyclesAndCentreButtonRebuilds()
        {
            OpenMap();
            var rooms = Get(() => Model.Mylistitem.Select(r => r.latitude).ToList());
            // Each tap of this button centres the next room in list order, and after the last room
            // it wraps to the first, hence the extra rooms[0].
            foreach (var latitude in rooms.Append(rooms[0]))
            {
                Do("tap", "\U000F0641");
                Assert.Equal(latitude, Get(() => CentreLat));
            }
            var count = Get(() => TheMap.Pins.Count);
            Do("tap", "\U000F04FE");
            // The other button returns the centre to the user's location and rebuilds the same
            // number of pins.
            Until(() => CentreLat == 27.7172 && TheMap.Pins.Count == count && !Page.FindByName<View>("busyindicator").IsVisible, "the pins rebuilt");

            // Past the last room, then the list reloads with fewer rooms: the next tap starts over.
            rooms.Skip(1).ToList().ForEach(_ => Do("tap", "\U000F0641"));
            CalmeVanApi.Room gone;
            lock (app.Store)
            {
                gone = app.Store.Rooms[0];
                // The index now sits on the last room. Removing a room from the Store makes the
                // rebuilt list one shorter, so the old index is past its end. The finally puts the
                // room back at its place.
                app.Store.Rooms.RemoveAt(0);
            }
            try
            {
                Do("tap", "\U000F04FE");
                Until(() => TheMap.Pins.Count == count - 1 && !Page.FindByName<View>("busyindicator").IsVisible, "the pins rebuilt");
                Do("tap", "\U000F0641");
                Assert.Equal(Get(() => Model.Mylistitem[0].latitude), Get(() => CentreLat));
            }
            finally
            {
                lock (app.Store)
                {
                    app.Store.Rooms.Insert(0, gone);
                }
            }
        }

        [Fact]
        public void ARoomPinOpensItsDetailsOnce()
        {
            OpenMap();
            // Tapping the user's own pin must open nothing.
            Do("tap", "Your Location");
            Assert.Empty(Get(() => PopupNavigation.Instance.PopupStack));
            var room = Get(() => Model.Mylistitem.First(r => r.id == TheMap.Pins.First(p => p.Label == "Flat").Address));
            Do("tap", "Flat");
            var popup = Assert.IsType<HomePageMoreInfoPopup>(Assert.Single(Get(() => PopupNavigation.Instance.PopupStack)));
            Assert.Equal("at " + room.address, Get(() => popup.FindByName<Label>("Address").Text));
            // Clicking another room pin while the details popup is open must not push a second
            // popup.
            Get(() => TheMap.SendPinClicked(TheMap.Pins.Last()));
            Settle();
            Assert.Single(Get(() => PopupNavigation.Instance.PopupStack));
        }

        // With no location the map still pins the rooms, and no pin stands for the user.
        private static void RoomsOnly(int mark, string alert)
        {
            Do("tab", "Map");
            Printed(mark, alert);
            Until(() => TheMap.Pins.Count > 0 && !Page.FindByName<View>("busyindicator").IsVisible, "the room pins");
            // Without a location, the room pins must still appear, and no pin may be labelled as
            // the user's.
            Assert.DoesNotContain(Get(() => TheMap.Pins.ToList()), p => p.Label == "Your Location");
        }

        [Fact]
        public void GpsOffOrNoFixAlertsAndPinsOnlyTheRooms()
        {
            // With GPS off, the app alerts and opens the location settings, yet still pins the
            // rooms.
            Android.Locations.LocationManager.GpsEnabled = false;
            try
            {
                app.Start();
                var mark = Mark;
                RoomsOnly(mark, "alert: Alert: Oh No!");
                Printed(mark, "activity: android.settings.LOCATION_SOURCE_SETTINGS");
            }
            finally
            {
                Android.Locations.LocationManager.GpsEnabled = true;
            }
            var location = Environment.GetEnvironmentVariable("CALMEVAN_LOCATION");
            // With "none" no location is available. Only the alert's "Alert: " prefix is checked,
            // not its message.
            Environment.SetEnvironmentVariable("CALMEVAN_LOCATION", "none");
            try
            {
                app.Start();
                RoomsOnly(Mark, "alert: Alert: ");
            }
            finally
            {
                Environment.SetEnvironmentVariable("CALMEVAN_LOCATION", location);
            }
        }
    }
}
