/*
 * Drives the app through its profile tab end to end. Each test starts the app through the shared
 * fixture and acts with Do by tab, tap or typed text. It then checks three things: the screen text
 * from Show, toasts and alerts printed after a Mark, and the view models reached through the
 * Shell's current page. Tests that need their own user create one in the fixture's Store, so data
 * seeded by other tests does not interfere, and they touch that store only under a lock on it.
 */
using System;
using System.IO;
using System.Linq;
using CalmeVan.ViewModel.MyAds;
using CalmeVan.ViewModel.UserProfile;
using CalmeVan.Views.Dashboard;
using CalmeVan.Views.Home;
using CalmeVan.Views.MyAdsPost;
using CalmeVan.Views.Profile;
using CalmeVan.Views.TermAndPolicy;
using CalmeVanApi;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static CalmeVan.Tests.AppFixture;

namespace CalmeVan.Tests
{
    /// <summary>
    /// Belongs to the xUnit collection named App, so its tests share the one AppFixture and do not
    /// run in parallel with the other classes of that collection, such as the start tests.
    /// </summary>
    [Collection("App")]
    public class ProfileTests
    {
        // The icons' glyphs, as the Launcher shows and taps them.
        private const string EditIcon = "\U000F012C", CameraIcon = "\U000F0100", DeleteIcon = "\U000F01B4", BackArrow = "\U000F004D";

        private readonly AppFixture app;

        public ProfileTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// The app's main page as a Shell; every lookup below starts from its current page.
        /// </summary>
        private static Shell Dashboard => (Shell)Application.Current.MainPage;

        /// <summary>
        /// Casts straight to the profile page, so it is read only once that page is current; on any
        /// other page the cast throws.
        /// </summary>
        private static UserProfileViewModel Profile => (UserProfileViewModel)((UserProfilePage)Dashboard.CurrentPage).BindingContext;

        /// <summary>
        /// Uses as, so it yields null instead of throwing while another page is current, which is
        /// why callers test Ads?.Count.
        /// </summary>
        private static System.Collections.ObjectModel.ObservableCollection<Model.MyAdsPost.Datum> Ads =>
            (Dashboard.CurrentPage.BindingContext as MyAdsPostViewModelClass)?.Myadspostdata;

        // A new owner of our own (the server is shared), with a picture or not, and old rooms (the last type newest).
        private Owner NewOwner(string name, bool picture, params string[] roomTypes)
        {
            // Random ids and a random email keep each owner apart from owners made by other tests
            // or earlier runs.
            var owner = new Owner { Id = Guid.NewGuid().ToString("N"), Email = $"p{Guid.NewGuid():N}@example.com", Password = "pass1234", Name = name };
            lock (app.Store)
            {
                // The store assigns the image id; with no picture the id stays null and the page
                // shows its placeholder instead.
                owner.ProfileImgId = picture ? app.Store.AddImage(new byte[] { 1, 2, 3 }) : null;
                app.Store.Owners.Add(owner);
                foreach (var type in roomTypes)
                {
                    // Each room is dated from a fixed base day plus the number of rooms already
                    // stored, so later types get later dates. With 5 rooms stored, Flat is posted
                    // 5 days after the base and Apartment 6, and each expires 30 days after
                    // posting.
                    var posted = new DateTime(2020, 1, 1).AddDays(app.Store.Rooms.Count);
                    app.Store.Rooms.Add(new Room { Id = Guid.NewGuid().ToString("N"), Email = owner.Email, RoomType = type, Address = type + " Street", DateTimePosted = posted, ExpireAt = posted.AddDays(30) });
                }
            }
            return owner;
        }

        /// <summary>
        /// Signs in as the owner, opens the Profile tab and waits for this owner's email and name.
        /// The name is read under the lock because the server side writes the same object.
        /// </summary>
        private void OpenProfile(Owner owner)
        {
            string name;
            lock (app.Store)
            {
                name = owner.Name;
            }
            app.Start(signedIn: owner.Email);
            Do("tab", "Profile");
            Until(() => Profile.MyEmail == owner.Email && Profile.MyEntryName == name, "the profile");
        }

        [Fact]
        public void GuestIsAskedToSignInAndGoesBackHome()
        {
            // With no one signed in, the profile tab is refused: a popup asks to sign in and Home
            // stays current underneath.
            app.Start();
            Do("tab", "Profile");
            Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is ProfilePopUpPage && Dashboard.CurrentPage is HomePage, "the sign-in popup over Home");
        }

        [Fact]
        public void ProfileShowsEmailNameAndPictureFromTheServer()
        {
            var owner = NewOwner("Mina Rai", true);
            OpenProfile(owner);
            var screen = Show();
            Assert.Contains("Label: " + owner.Email, screen);
            Assert.Contains("Entry: Mina Rai [Enter Name]", screen);
            Assert.Contains("CachedImage Myimage", screen);
            // The picture is a URL ending in the image id the store gave the owner.
            Assert.EndsWith("/images/" + owner.ProfileImgId, Get(() => Profile.MyPicture));
        }

        [Fact]
        public void ProfileWithNoPictureShowsThePlaceholderAndTheName()
        {
            var owner = NewOwner("Shown Name", false);
            OpenProfile(owner);
            var screen = Show();
            // With no stored image the page shows a placeholder glyph in a label instead of the
            // cached image.
            Assert.Contains("Label: \U000F0004", screen);
            Assert.Contains("Entry: Shown Name [Enter Name]", screen);
            Assert.DoesNotContain("CachedImage Myimage", screen);
        }

        [Fact]
        public void EditingTheNameSavesItOnTheServer()
        {
            var owner = NewOwner("Old Name", true);
            OpenProfile(owner);
            // Mark records where the output stands, so the later check looks only at what is
            // printed after it.
            var mark = Mark;
            // Typed into the entry whose placeholder is Enter Name, then saved with the edit icon.
            Do("type", "Enter Name New Name");
            Do("tap", EditIcon);
            Printed(mark, "toast: User name updated successfully!!!");
            // The owner object in the store is updated in place by the server, so its Name now
            // holds the new value.
            lock (app.Store)
            {
                Assert.Equal("New Name", owner.Name);
            }
        }

        [Fact]
        public void CameraIconUploadsThePictureAndCancelChangesNothing()
        {
            // Starts with no name and no picture, so the upload is the only change.
            var owner = NewOwner(null, false);
            var folder = Directory.CreateTempSubdirectory().FullName;
            var photo = Path.Combine(folder, "me.png");
            // Any few bytes do; the test compares them byte for byte with what the store keeps.
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 7, 7 });
            OpenProfile(owner);
            var mark = Mark;
            try
            {
                // The photo path reaches the app through this environment variable while the
                // camera icon is tapped; finally clears it so the second tap below gets no photo.
                Environment.SetEnvironmentVariable("CALMEVAN_PHOTO", photo);
                Do("tap", CameraIcon);
                Printed(mark, "toast: Profile updated successfully");
            }
            finally
            {
                Environment.SetEnvironmentVariable("CALMEVAN_PHOTO", null);
            }
            string kept;
            lock (app.Store)
            {
                kept = owner.ProfileImgId;
                Assert.Equal(File.ReadAllBytes(photo), app.Store.Images[kept]);
            }
            // After upload the page shows the local file rather than a server URL.
            Assert.True(File.Exists(Get(() => Profile.MyPicture)));
            Assert.Contains("CachedImage Myimage", Show());

            // A second tap with the variable cleared stands for a cancelled pick: the picture, the
            // stored image id and the output must all stay as they were.
            var picture = Get(() => Profile.MyPicture);
            mark = Mark;
            Do("tap", CameraIcon);
            Assert.Equal(picture, Get(() => Profile.MyPicture));
            Assert.DoesNotContain("toast:", Output.Substring(mark));
            lock (app.Store)
            {
                Assert.Equal(kept, owner.ProfileImgId);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MyAdsListsTheUsersAdsAndTheBackArrowLeaves()
        {
            // Uses an account already seeded in the store; ids are compared sorted, so the order
            // on screen does not matter.
            app.Start(signedIn: "sita@example.com");
            Do("tab", "Profile");
            Do("tap", "My Ads");
            Until(() => Ads?.Count > 0, "the ads");
            var shown = Get(() => Ads.Select(a => a.id).OrderBy(id => id).ToArray());
            lock (app.Store)
            {
                Assert.Equal(app.Store.Rooms.Where(r => r.Email == "sita@example.com").Select(r => r.Id).OrderBy(id => id), shown);
            }
            // The address of one of that account's seeded rooms.
            Assert.Contains("Label: Thamel, Kathmandu", Show());
            Do("tap", BackArrow);
            Until(() => Dashboard.CurrentPage is UserProfilePage, "the profile");
        }

        [Fact]
        public void DeleteRemovesTheAdAndReloadsAndWithNoAdsLeft()
        {
            // Two rooms, with Apartment the newer.
            var owner = NewOwner("Ad Owner", true, "Flat", "Apartment");
            OpenProfile(owner);
            Do("tap", "My Ads");
            Until(() => Ads?.Count == 2, "the two ads");
            var mark = Mark;
            // The delete icon tapped belongs to Apartment: afterwards only Flat is left, both in
            // the list and in the store.
            Do("tap", DeleteIcon);
            Printed(mark, "alert: Alert: Property successfully deleted");
            Until(() => Ads?.Count == 1, "the list reloaded");
            Assert.Contains("Label: Flat Street", Show());
            Assert.DoesNotContain("Label: Apartment Street", Show());
            lock (app.Store)
            {
                Assert.Equal(new[] { "Flat" }, app.Store.Rooms.Where(r => r.Email == owner.Email).Select(r => r.RoomType));
            }

            // Deleting the last ad shows a toast that none are left and returns to the profile
            // rather than showing an empty list.
            mark = Mark;
            Do("tap", DeleteIcon);
            Printed(mark, "toast: Sorry you don't have any posted ads");
            Until(() => Dashboard.CurrentPage is UserProfilePage, "back on the profile");
            lock (app.Store)
            {
                Assert.DoesNotContain(app.Store.Rooms, r => r.Email == owner.Email);
            }
        }

        [Fact]
        public void TermsAndPolicyShowsThePolicyAndItsBackArrowReturns()
        {
            OpenProfile(NewOwner("Reader", true));
            Do("tap", "Terms And Policy");
            Until(() => Dashboard.CurrentPage is TermsAndPolicyPage, "the terms page");
            // The terms page loads this fixed privacy URL in its web view.
            Assert.Equal("https://policies.example/privacy/", Get(() => ((UrlWebViewSource)Find<WebView>(Dashboard.CurrentPage).Source).Url));
            Do("tap", BackArrow);
            // A stack count of 1 shows the terms page was popped, not a profile pushed on top of
            // it.
            Until(() => Dashboard.CurrentPage is UserProfilePage && Dashboard.Navigation.NavigationStack.Count == 1, "the profile alone");
        }

        [Fact]
        public void LogOutClearsThePreferencesAndAsksForSignInAgain()
        {
            OpenProfile(NewOwner("Leaver", true));
            // Keeps the Shell from before log out; a different instance afterwards shows a new
            // dashboard was built.
            var old = Get(() => Dashboard);
            Do("tap", "Log Out");
            // Both preference keys must be removed, not just reset.
            Until(() => Dashboard != old && !Preferences.ContainsKey("Myemail") && !Preferences.ContainsKey("IsLoggedIn"), "a new dashboard, signed out");
            Do("tab", "Profile");
            Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is ProfilePopUpPage, "the sign-in popup");
        }
    }
}
