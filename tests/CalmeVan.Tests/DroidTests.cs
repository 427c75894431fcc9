/*
 * Drives the Android-side pieces through the headless platform: the borderless entry renderer, the
 * Facebook banner renderer, the GPS service, push notifications and the location permission
 * request. Most tests start the app fresh and act on the main loop through Run or Get. They then
 * read the shared Output from a Mark, so only text printed after that point counts.
 */
using System.Linq;
using Color = Android.Graphics.Color;
using Android.Locations;
using CalmeVan.CustomControl;
using CalmeVan.Droid.BorderlessRenderer;
using CalmeVan.Droid.Services;
using CalmeVan.Helpers;
using CalmeVan.Views.Home;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Facebook.Ads;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static CalmeVan.Tests.AppFixture;

namespace CalmeVan.Tests
{
    [Collection("App")]
    public class DroidTests
    {
        private readonly AppFixture app;

        public DroidTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void BorderlessEntryIsStyledOnFirstAttachOnly()
        {
            app.Start();
            // A guest opening Profile gets a popup, and its SignUpEmail field is the
            // BorderlessEntry under test.
            Do("tab", "Profile");
            var entry = Get(() => PopupNavigation.Instance.PopupStack.Last().FindByName<BorderlessEntry>("SignUpEmail"));
            var renderer = Get(() => (BorderlessEntryRenderer)HeadlessPlatform.GetRenderer(entry));
            Assert.Null(renderer.Control.Background);
            Assert.Equal("Email", renderer.Control.Hint);
            Assert.Equal(Color.Black, renderer.Control.TextColor);
            Assert.Equal(Color.Gray, renderer.Control.HintTextColor);

            // Changing the native control and then attaching a new element shows that a second
            // SetElement leaves the background and text colour as they are, so the styling applies
            // only when the control is first made.
            renderer.Control.Background = new Android.Graphics.Drawables.Drawable();
            renderer.Control.SetTextColor(new Color(0));
            Run(() => renderer.SetElement(new BorderlessEntry { Placeholder = "Other" }));
            Assert.NotNull(renderer.Control.Background);
            Assert.Equal(new Color(0), renderer.Control.TextColor);
        }

        [Fact]
        public void HomeBannerIsAFacebookAdLoadedOnce()
        {
            app.Start();
            var banner = Get(() => ((HomePage)Shell.Current.CurrentPage).Content.LogicalChildren.OfType<Grid>().Last().Children.OfType<FBView>().Single());
            var renderer = Get(() => (FacebookAdsHelper)HeadlessPlatform.GetRenderer(banner));
            var ad = (AdView)renderer.Control;
            Assert.Equal("<FACEBOOK_BANNER_PLACEMENT_ID>", ad.PlacementId);
            Assert.Same(AdSize.Banner32050, ad.Size);

            var mark = Mark;
            // A new element with another placement must keep the same AdView and print no "ad
            // request", so each renderer requests its ad once.
            Run(() => renderer.SetElement(new FBView { PlacementId = "other" }));
            Assert.Same(ad, renderer.Control);
            Assert.DoesNotContain("ad request", Output.Substring(mark));
        }

        [Theory]
        [InlineData(FBView.FacebookAdSize.LeaderBoard, "BannerHeight50")]
        [InlineData(FBView.FacebookAdSize.LargeBanner, "BannerHeight90")]
        [InlineData(FBView.FacebookAdSize.Interestial, "Interstitial")]
        [InlineData((FBView.FacebookAdSize)99, "RectangleHeight250")]
        public void BannerSizesMapToAdSizes(FBView.FacebookAdSize size, string adSize)
        {
            var mark = Mark;
            var banner = new FBView { PlacementId = "placement", Size = size };
            Run(() => HeadlessPlatform.Show(banner));
            Assert.Equal(adSize, ((AdView)Get(() => (FacebookAdsHelper)HeadlessPlatform.GetRenderer(banner)).Control).Size.Name);
            Assert.Contains("ad request: placement " + adSize, Output.Substring(mark));
        }

        [Fact]
        public void GpsCheckReportsTheProviderAndOpensTheSettings()
        {
            app.Start();
            var gps = Get(() => DependencyService.Get<IDetectGPS>());
            Assert.IsType<DetectGPS>(gps);
            Assert.True(gps.isGPSEnabled());
            // GpsEnabled is a static switch seen by every test, so the finally restores it even
            // when the assertion fails.
            LocationManager.GpsEnabled = false;
            try
            {
                Assert.False(gps.isGPSEnabled());
            }
            finally
            {
                LocationManager.GpsEnabled = true;
            }
            var mark = Mark;
            Assert.True(gps.OpenDeviceLocationSettingsPage());
            Assert.Contains("activity: android.settings.LOCATION_SOURCE_SETTINGS", Output.Substring(mark));
        }

        [Fact]
        public void ReceivedPushShowsTheLocalNotification()
        {
            app.Start();
            var mark = Mark;
            // The payload's title and body differ from the expected "My Title: My Description", so
            // the check is that the local notification uses its own text, not the push payload.
            Run(() => OneSignal.Current.DeliverNotification(new OSNotification { payload = new OSNotificationPayload { title = "CalmeVan", body = "New rooms" } }));
            Printed(mark, "notification: My Title: My Description");
        }

        [Fact]
        public void LocationCheckRequestsTheLocationPermission()
        {
            app.Start();
            var mark = Mark;
            // The permission request is printed later, not during Send, so Printed waits for it
            // rather than reading Output once.
            Run(() => MessagingCenter.Send<object, object>(this, "SystemFineLocationCheck", ""));
            Printed(mark, "permission request: android.permission.ACCESS_FINE_LOCATION");
        }
    }
}
