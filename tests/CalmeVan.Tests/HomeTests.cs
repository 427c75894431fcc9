/*
 * Exercises the Home tab's card list against the in-process server: loading the first page, paging
 * by swipe, refresh, filtering, the details and map popups, calling, the version check and offline
 * behaviour. Expected values come from the fixture's Store under its lock, ordered the way the
 * server pages rooms, newest first and ten at a time. The app's state is read on the main loop
 * through Home, Vm and private HomePage fields found by reflection. TapIn mimics a touch by firing
 * the nearest tap recognizer above an icon in a room's card. Tests that change environment
 * variables, connectivity or the Store put them back in finally blocks, because the fixture is
 * shared.
 */
using System;
using System.Linq;
using System.Reflection;
using CalmeVan.Constants;
using CalmeVan.CustomControl;
using CalmeVan.Model.Home;
using CalmeVan.ViewModel.Home;
using CalmeVan.Views.Home;
using CalmeVan.Views.UpdateAvailable;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Cards;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xunit;
using static CalmeVan.Tests.AppFixture;

namespace CalmeVan.Tests
{
    [Collection("App")]
    public class HomeTests
    {
        /// <summary>
        /// Icon glyphs that Do("tap", ...) and TapIn look for, since the icons show no other text.
        /// </summary>
        private const string FilterIcon = "\uDB80\uDE36", MapIcon = "\uDB80\uDF4E", InfoIcon = "\uDB80\uDEFD", CallIcon = "\uDB80\uDFF2", RefreshIcon = "\uDB81\uDC50", CloseIcon = "\uDB80\uDD56";
        private readonly AppFixture app;

        public HomeTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// These are evaluated on every access, so after a restart or refresh they read the new
        /// page and view model. They must run on the main loop, through Get or Run.
        /// </summary>
        private static HomePage Home => (HomePage)((Shell)Application.Current.MainPage).CurrentPage;
        private static HomePageViewModel Vm => (HomePageViewModel)Home.BindingContext;
        /// <summary>
        /// Reads a private instance field of HomePage by name. If the field is renamed, GetField
        /// returns null and the cast call throws.
        /// </summary>
        private static T Field<T>(string name) => (T)typeof(HomePage).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Home);
        private static string[] Ids => Vm.Mylistitem.Select(r => r.id).ToArray();

        // The server's rooms, newest first, as the Rooms endpoint pages them.
        private string[] Newest(Func<CalmeVanApi.Room, bool> where, int skip = 0)
        {
            // Takes the Store lock, as the tests do wherever they read or change the Store while
            // the server can be serving requests.
            lock (app.Store)
            {
                // Example: with skip 10 this returns the 11th to 20th newest rooms, which is page
                // two.
                return app.Store.Rooms.Where(where).OrderByDescending(r => r.DateTimePosted).Skip(skip).Take(10).Select(r => r.Id).ToArray();
            }
        }

        private void StartAndLoad()
        {
            app.Start();
            // Ten is a full first page. Waiting on the count, not only on Settle, covers a load
            // that completes after the loop went idle.
            Until(() => Vm.Mylistitem.Count == 10, "page 1");
        }

        // Taps the icon with this glyph inside the card of the room, as a person taps it there.
        private static void TapIn(string roomId, string glyph, bool settle = true)
        {
            Run(() =>
            {
                // The card is matched by the room id in its binding context, not by position, so
                // card order does not matter here.
                var card = Field<SfCardLayout>("mydatas").Children.First(c => ((AppDatum)c.BindingContext).id == roomId);
                Element icon = card.Descendants().OfType<Image>().First(i => (i.Source as FontImageSource)?.Glyph == glyph);
                // The Image itself may carry no recognizer, so the loop climbs the parents until a
                // View with a TapGestureRecognizer is found and taps that, as a real touch would
                // reach it.
                while (!((icon as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ?? false))
                {
                    icon = icon.Parent;
                }
                ((View)icon).GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped((View)icon);
            });
            // The map test passes false because it calls TapIn from inside a PageAppearing
            // handler, in the middle of the first popup's push.
            if (settle)
            {
                Settle();
            }
        }

        [Fact]
        public void ListingShowsPageOneByPostedDateWithPricesAndPhotos()
        {
            StartAndLoad();
            // The list holds page one oldest first, hence the reverse of Newest.
            Assert.Equal(Newest(r => true).Reverse(), Ids);
            Assert.False(Get(() => Field<SfBusyIndicator>("busyindicator").IsBusy));
            var screen = Show();
            var room = Get(() => Vm.Mylistitem[0]);
            // Show prints each label as "Label: text" on its own line, with nested lines indented
            // by two spaces.
            Assert.Contains($"Label: Rs: \n  Label: {room.amount} {room.amountforroomtype}\n", screen);
            Assert.Contains($"Label: {room.roomType}\n  Label: \uDB80\uDD50\n  Label: posted on {room.dateTimePosted:MMMM dd, yyyy}\n  Label: \uDB80\uDF4E\n  Label: at {room.address}\n", screen);
            var photos = Get(() => Field<SfCardLayout>("mydatas").Children[0].Descendants().OfType<SfRotator>().Single()
                .Children.Select(p => ((UriImageSource)p.Descendants().OfType<Image>().Single().Source).Uri.ToString()).ToArray());
            Assert.Equal(room.product_Images.Select(p => p.imageURl), photos);
            // Setting IsActive by hand checks that the busy indicator follows that property, not
            // only the first load.
            Run(() => Vm.IsActive = true);
            Assert.True(Get(() => Field<SfBusyIndicator>("busyindicator").IsBusy));
        }

        [Fact]
        public void SwipingToTheSixthCardInsertsPageTwoAtTheTop()
        {
            StartAndLoad();
            var page1 = Get(() => Ids);
            // Offline, the fifth swipe loads nothing and keeps page 2 for the next time.
            var mark = Mark;
            Run(() => CrossConnectivity.Current.IsConnected = false);
            // Five swipes bring the card index to the sixth card. That is the point that triggers
            // page two, and here it only raises the offline alert.
            Run(() => Enumerable.Range(0, 5).ToList().ForEach(_ => Field<SfCardLayout>("mydatas").Swipe()));
            Printed(mark, "alert: Alert: Please connect your device to internet");
            Run(() => CrossConnectivity.Current.IsConnected = true);
            // Back online, setting CardIndex to 5 directly repeats the trigger, and page two is
            // loaded now.
            Run(() => Vm.CardIndex = 5);
            var page2 = Newest(r => true, 10);
            Until(() => Vm.Mylistitem.Count == 10 + page2.Length, "page 2");
            // Page two is inserted ahead of page one, both oldest first. Example: with pages
            // [1..10] and [11..20] by age, the ids read 20..11 then the old page-one order.
            Assert.Equal(page2.Reverse().Concat(page1), Get(() => Ids));
        }

        [Fact]
        public void RefreshRebuildsTheDashboardAndLoadsPageOneUnfiltered()
        {
            StartAndLoad();
            var dashboard = Get(() => Application.Current.MainPage);
            // A room type set before the refresh must not survive it: the reloaded list equals the
            // unfiltered first page.
            Run(() => Vm.RoomType = "Flat");
            Do("tap", RefreshIcon);
            // Refresh replaces the Shell in MainPage, so Home and Vm now resolve to a new page and
            // view model.
            Assert.NotSame(dashboard, Get(() => Application.Current.MainPage));
            Until(() => Vm.Mylistitem.Count == 10, "the list again");
            Assert.Equal(Newest(r => true).Reverse(), Get(() => Ids));
        }

        [Fact]
        public void FilterShowsOnlyMatchingRoomsOrToastsAndLeavingClearsIt()
        {
            StartAndLoad();
            Do("tap", FilterIcon);
            var screen = Show();
            string[] none;
            lock (app.Store)
            {
                Assert.All(app.Store.RoomTypes.Concat(app.Store.Districts), i => Assert.Contains($"Label: {i.Name}\n", screen));
                // Picks the first room type and district pair with no matching room, so the second
                // filter is certain to come back empty. This needs seed data where at least one
                // pair has no room, or First throws.
                none = app.Store.RoomTypes.SelectMany(t => app.Store.Districts.Select(d => new[] { t.Name, d.Name }))
                    .First(c => !app.Store.Rooms.Any(r => r.RoomType == c[0] && r.Area == c[1]));
            }
            new[] { "Flat", "Kathmandu", "Apply" }.ToList().ForEach(key => Do("tap", key));
            var flats = Newest(r => r.RoomType == "Flat" && r.Area == "Kathmandu");
            // Compared after sorting, because only which rooms are shown is checked, not their
            // order.
            Until(() => Ids.OrderBy(i => i).SequenceEqual(flats.OrderBy(i => i)), "the Kathmandu flats");

            var mark = Mark;
            new[] { FilterIcon, none[0], none[1], "Apply" }.ToList().ForEach(key => Do("tap", key));
            Printed(mark, "toast: No records found for selected filter");

            // Keeps the view model that held the filter, so the check after leaving the tab reads
            // that same object.
            var vm = Get(() => Vm);
            Do("tab", "Map");
            // Leaving Home must clear both Area and RoomType, making their concatenation empty.
            Assert.Equal("", Get(() => vm.Area + vm.RoomType));
        }

        [Fact]
        public void DetailsShowTheRoomAndCallAndClose()
        {
            StartAndLoad();
            // A room with no owner name and at least one photo, so the popup must show the
            // fallback seller name and a non-empty photo list.
            var room = Get(() => Vm.Mylistitem.First(r => r.ownerName == null && r.product_Images.Count > 0));
            TapIn(room.id, InfoIcon);
            var popup = Get(() => (HomePageMoreInfoPopup)PopupNavigation.Instance.PopupStack.Single());
            var screen = Show();
            foreach (var line in new[] { "RoomType: " + room.roomType, $"DtPosted: posted on {room.dateTimePosted:MMMM dd,yyyy}", "Address: at " + room.address, "UserName: TelneRel Seller", "UserDetailInfo: " + room.Description })
            {
                Assert.Contains("Label " + line + "\n", screen);
            }
            var photos = Get(() => popup.FindByName<CollectionView>("MyCollection"));
            // The bottom margin depends on the description's word count. Fewer than ten
            // space-separated words gives 120, otherwise 140. For example, "Sunny big room" has 3
            // words, giving 120.
            Assert.Equal(room.Description.Split(' ').Length < 10 ? 120 : 140, Get(() => photos.Margin.Bottom));
            Assert.Equal(room.product_Images.Count, Get(() => photos.LogicalChildren.Count));
            var mark = Mark;
            Do("tap", CallIcon);
            Printed(mark, "dialer: " + room.phoneNumber);
            Do("tap", CloseIcon);
            Assert.Empty(Get(() => PopupNavigation.Instance.PopupStack));

            // A room that has an owner name must show that name instead of the fallback.
            var owned = Get(() => Vm.Mylistitem.First(r => r.ownerName != null));
            TapIn(owned.id, InfoIcon);
            Assert.Contains("Label UserName: " + owned.ownerName + "\n", Show());
        }

        [Fact]
        public void MapPopupPinsTheRoomAndASecondTapDuringThePushOpensNothing()
        {
            StartAndLoad();
            var room = Get(() => Vm.Mylistitem[3]);
            var taps = 0;
            // When the map popup first appears, during its push, the handler taps the map icon
            // again. The taps counter limits this to the first appearance. The stack must still
            // end with a single map popup.
            EventHandler<Page> again = (s, page) =>
            {
                if (page is HomePageMapsInfoPopup && taps++ == 0)
                {
                    TapIn(room.id, MapIcon, false);
                }
            };
            Run(() => Application.Current.PageAppearing += again);
            TapIn(room.id, MapIcon);
            Run(() => Application.Current.PageAppearing -= again);
            var popup = Get(() => PopupNavigation.Instance.PopupStack.OfType<HomePageMapsInfoPopup>().Single());
            var pin = Get(() => popup.FindByName<Map>("map").Pins.Single());
            // The popup's only pin sits at the room's own latitude and longitude.
            Assert.Equal(new Position(room.latitude, room.longitude), pin.Position);
        }

        [Fact]
        public void CallOnTheCardOpensTheDialer()
        {
            StartAndLoad();
            var room = Get(() => Vm.Mylistitem[2]);
            var mark = Mark;
            TapIn(room.id, CallIcon);
            Printed(mark, "dialer: " + room.phoneNumber);
        }

        [Fact]
        public void SameVersionShowsTheFacebookBanner()
        {
            Environment.SetEnvironmentVariable("CALMEVAN_APP_VERSION", null);
            StartAndLoad();
            // The longer limit allows for the version check, which completes after the list has
            // loaded.
            Until(() => Home.Descendants().OfType<FBView>().Single().IsVisible, "the banner", 20000);
        }

        [Fact]
        public void FailedVersionCheckShowsTheServersError()
        {
            CalmeVanApi.AppVersionInfo version;
            lock (app.Store)
            {
                version = app.Store.AppVersion;
                // With no published version, the server answers the version check with an error,
                // and the app must show that error's text in an alert. The finally puts the
                // version back for later tests.
                app.Store.AppVersion = null;
            }
            try
            {
                var mark = Mark;
                StartAndLoad();
                Printed(mark, "alert: Alert: No app version is published", 20000);
            }
            finally
            {
                lock (app.Store)
                {
                    app.Store.AppVersion = version;
                }
            }
        }

        [Fact]
        public void OtherVersionShowsTheUpdatePageWhoseButtonOpensTheStore()
        {
            // Version 1.3 must differ from the published one, so the update popup appears and the
            // banner stays hidden.
            Environment.SetEnvironmentVariable("CALMEVAN_APP_VERSION", "1.3");
            try
            {
                StartAndLoad();
                Until(() => PopupNavigation.Instance.PopupStack.Any(p => p is UpdateAvailablePage), "the update page", 20000);
                Assert.Contains("Label VersionText: V 1.3\n", Show());
                var mark = Mark;
                Do("tap", "Update");
                Printed(mark, "browser: " + app.Store.AppVersion.androidAppURL);
                Assert.False(Get(() => Home.Descendants().OfType<FBView>().Single().IsVisible));
            }
            finally
            {
                Environment.SetEnvironmentVariable("CALMEVAN_APP_VERSION", null);
            }
        }

        [Fact]
        public void HomeMessageReloadsOnlyWhenRefreshIsSet()
        {
            StartAndLoad();
            var list = Get(() => Vm.Mylistitem);
            // With the flag false, the message must leave the very same list instance in place,
            // checked by reference. With true, the list must be replaced.
            foreach (var refresh in new[] { false, true })
            {
                Run(() => AppConstants.HomeUITobeRefreshed = refresh);
                Run(() => MessagingCenter.Send<object, object>(this, "Home", " "));
                Settle();
                Assert.True(refresh || list == Get(() => Vm.Mylistitem));
            }
            // The reload completes after Settle may already have returned, so this waits for a new
            // instance holding a full page.
            Until(() => Vm.Mylistitem != list && Vm.Mylistitem.Count == 10, "the list reloaded");
        }

        [Fact]
        public void AppearingOfflineToasts()
        {
            StartAndLoad();
            // Leaving Home first means going back raises Appearing again, this time with no
            // connection.
            Do("tab", "Map");
            var mark = Mark;
            try
            {
                Run(() => CrossConnectivity.Current.IsConnected = false);
                Do("tab", "Home");
                Printed(mark, "toast: Please connect your device to internet!!!");
            }
            finally
            {
                // Connectivity is process-wide state, so it is restored even if the toast never
                // appears.
                Run(() => CrossConnectivity.Current.IsConnected = true);
            }
        }
    }
}
