/*
 * Checks app start-up and the dashboard's response to the CurrentSelection message. An online
 * start is expected to show a DashBoardPage with four tabs, fill the home list and register once
 * for push. An offline start only shows a toast. The selection tests send tab numbers as strings
 * or ints and expect values with no tab to leave the page unchanged.
 */
using System.Linq;
using CalmeVan.Views.AdsPost;
using CalmeVan.Views.Dashboard;
using CalmeVan.Views.Home;
using CalmeVan.Views.Profile;
using Com.OneSignal;
using Xamarin.Forms;
using Xunit;
using static CalmeVan.Tests.AppFixture;

namespace CalmeVan.Tests
{
    /// <summary>
    /// Shares the App collection's fixture with the profile tests, so the two never run at once.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        private static Shell Dashboard => (Shell)Application.Current.MainPage;

        [Fact]
        public void StartShowsTheDashboardWithHomeAndRegistersForPush()
        {
            // Read before Start so the assertion counts only the registration this start makes.
            var registrations = Get(() => OneSignal.Current.Registrations);
            app.Start();
            Assert.IsType<DashBoardPage>(Get(() => Application.Current.MainPage));
            Assert.Equal(new[] { "Home", "Map", "Post Ads", "Profile" }, Get(() => Dashboard.CurrentItem.Items.Select(t => t.Title).ToArray()));
            // Once loaded, the home list is expected to hold exactly 10 items.
            Until(() => Dashboard.CurrentPage is HomePage home && ((ViewModel.Home.HomePageViewModel)home.BindingContext).Mylistitem.Count == 10, "the home list");
            Assert.Equal(registrations + 1, Get(() => OneSignal.Current.Registrations));
        }

        [Fact]
        public void StartOfflineToastsAndDoesNotRegister()
        {
            var registrations = Get(() => OneSignal.Current.Registrations);
            var mark = Mark;
            app.Start(connected: false);
            Printed(mark, "toast: Please connect your device to internet!!!");
            Assert.Equal(registrations, Get(() => OneSignal.Current.Registrations));
        }

        /// <summary>
        /// The string "2" and the int 2 both select Post Ads.
        /// </summary>
        [Theory]
        [InlineData("2", typeof(AdsPostPage))]
        [InlineData(2, typeof(AdsPostPage))]
        [InlineData("3", typeof(UserProfilePage))]
        [InlineData("1", typeof(HomePage))]
        public void CurrentSelectionShowsTheTab(object value, System.Type page)
        {
            // Signed in, so selecting the profile keeps the profile page rather than the sign-in
            // popup a guest gets.
            app.Start(signedIn: "sita@example.com");
            // Start-up already leaves Home current, so the test first moves to the profile;
            // otherwise the Home case would pass without the message doing anything.
            if (page == typeof(HomePage))
            {
                Run(() => MessagingCenter.Send<object, object>(this, "CurrentSelection", "3"));
            }
            Run(() => MessagingCenter.Send<object, object>(this, "CurrentSelection", value));
            Settle();
            Assert.IsType(page, Get(() => Dashboard.CurrentPage));
        }

        [Fact]
        public void OtherSelectionsChangeNothing()
        {
            app.Start(signedIn: "sita@example.com");
            Run(() => MessagingCenter.Send<object, object>(this, "CurrentSelection", "3"));
            // "4" and null select no tab, so the profile selected just before must remain.
            Run(() => MessagingCenter.Send<object, object>(this, "CurrentSelection", "4"));
            Run(() => MessagingCenter.Send<object, object>(this, "CurrentSelection", null));
            Settle();
            Assert.IsType<UserProfilePage>(Get(() => Dashboard.CurrentPage));
        }
    }
}
