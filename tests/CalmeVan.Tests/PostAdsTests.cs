/*
 * Drives the Post Ads tab for signed-in owners added to the Store. It checks the form's lists and
 * input filtering, photos from the camera and gallery, the address map, the order of the checks on
 * Post, and editing a room from My Ads. The constructor writes a small photo to a temp file and
 * points CALMEVAN_PHOTO at it, so the camera and gallery hand it back. Dispose deletes the file
 * and removes every room whose email ends with the tests' domain, so the other tests see only the
 * seeded rooms. Results are checked both in the view model on the main loop and in the Store under
 * its lock.
 */
using System;
using System.IO;
using System.Linq;
using CalmeVan.ViewModel.AdsPost;
using CalmeVan.ViewModel.Home;
using CalmeVan.ViewModel.MyAds;
using CalmeVan.Views.AdsPost;
using CalmeVan.Views.Home;
using CalmeVan.Views.Map;
using CalmeVan.Views.MyAdsPost;
using CalmeVan.Views.Profile;
using CalmeVanApi;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static CalmeVan.Tests.AppFixture;

namespace CalmeVan.Tests
{
    [Collection("App")]
    public class PostAdsTests : IDisposable
    {
        private readonly AppFixture app;
        /// <summary>
        /// These bytes are compared exactly with what the server stores and what the carousel reads
        /// back.
        /// </summary>
        private static readonly byte[] Photo = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
        /// <summary>
        /// A Guid name gives each test instance its own file, since xUnit builds a new instance for
        /// every test.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");

        // The camera and the gallery hand back our photo during each test.
        public PostAdsTests(AppFixture app)
        {
            this.app = app;
            File.WriteAllBytes(file, Photo);
            Environment.SetEnvironmentVariable("CALMEVAN_PHOTO", file);
        }

        // Our rooms go, so the other tests see the seeded ones.
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CALMEVAN_PHOTO", null);
            File.Delete(file);
            lock (app.Store)
            {
                app.Store.Rooms.RemoveAll(r => r.Email.EndsWith("@post8.example"));
            }
        }

        private static Shell Dashboard => (Shell)Application.Current.MainPage;

        private static MyAdsPostViewModel Form => (MyAdsPostViewModel)Dashboard.CurrentPage.BindingContext;

        /// <summary>
        /// Form and MyAds cast the same binding context to different view model types, so each is
        /// valid only while its own page is current.
        /// </summary>
        private static MyAdsPostViewModelClass MyAds => (MyAdsPostViewModelClass)Dashboard.CurrentPage.BindingContext;

        // Signs in an owner of our own, made on the server, and opens the Post Ads tab.
        private MyAdsPostViewModel OpenForm(string email)
        {
            lock (app.Store)
            {
                // The owner is added first, so the server knows the account that Start then marks
                // as signed in through Preferences.
                app.Store.Owners.Add(new Owner { Id = email, Email = email, Password = "pass1234" });
            }
            app.Start(signedIn: email);
            Do("tab", "Post Ads");
            // The form is usable only once both the room types and the districts have arrived from
            // the server.
            Until(() => Dashboard.CurrentPage is AdsPostPage && Form.MyRoomTypeJsonModelClass.Count > 0 && Form.MyAreaList.Count > 0, "the form");
            return Get(() => Form);
        }

        private static void Rejected(string button, string message)
        {
            var mark = Mark;
            Do("tap", button);
            Printed(mark, "alert: Alert: " + message);
        }

        private static MapPage OpenMap()
        {
            Do("tap", "Select address");
            // The map counts as ready once the address label shows text.
            Until(() => Dashboard.CurrentPage is MapPage map && !string.IsNullOrEmpty(map.FindByName<Label>("UserAddress").Text), "the map");
            return Get(() => (MapPage)Dashboard.CurrentPage);
        }

        [Fact]
        public void GuestGetsTheSignInPopupAndHome()
        {
            app.Start();
            Do("tab", "Post Ads");
            // A guest gets the sign-in popup, and the tab then falls back to Home.
            Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is ProfilePopUpPage, "the sign-in popup");
            Until(() => Dashboard.CurrentPage is HomePage, "Home");
        }

        [Fact]
        public void FormChoosesServerTypesAndDistrictsAndKeepsOnlyNumbers()
        {
            var form = OpenForm("form@post8.example");
            Assert.Equal(app.Store.RoomTypes.Select(t => t.Name), Get(() => form.MyRoomTypeJsonModelClass.Select(t => t.Name).ToList()));
            Assert.Equal(app.Store.Districts.Select(t => t.Name), Get(() => form.MyAreaList.Select(a => a.Area).ToList()));
            Do("type", "Myroom Flat");
            Do("type", "MyArea Lalitpur");
            Do("type", "Amount 12000");
            // "12a" is dropped whole and "12000" stays, and "98x" leaves the phone empty, so only
            // all-digit input is kept.
            Do("type", "Amount 12a");
            Do("type", "Phone number 98x");
            // Choosing a room type and a district hides the labels bound to MylabelVisible and
            // Myareavisible.
            Assert.Equal(("Flat", false, "Lalitpur", false), Get(() => (form.MyRoomSelected, form.MylabelVisible, form.MyAreaLocation, form.Myareavisible)));
            Assert.Equal(("12000", ""), Get(() => (form.amount, form.PhoneNumber ?? "")));
        }

        [Fact]
        public void PhotosComeFromCameraAndGalleryUpToFiveAndDeleteRemovesOne()
        {
            var form = OpenForm("photos@post8.example");
            Do("tap", "Add Photos");
            Assert.IsType<Views.Camera.UserCameraPage>(Get(() => PopupNavigation.Instance.PopupStack.Last()));
            Do("tap", "Cancel");
            Assert.Empty(Get(() => form.MyImagePathData));
            Do("tap", "Add Photos");
            Do("tap", "Choose From Gallary");
            Until(() => form.MyImagePathData.Count == 1, "the gallery photo");
            // The carousel's picture reads whole each time its view loads it.
            var picture = Get(() => (StreamImageSource)Find<FFImageLoading.Forms.CachedImage>(Dashboard.CurrentPage).Source);
            // The stream is read twice, and each read must yield the whole photo again.
            for (var load = 0; load < 2; load++)
            {
                var read = new MemoryStream();
                picture.Stream(System.Threading.CancellationToken.None).Result.CopyTo(read);
                Assert.Equal(Photo, read.ToArray());
            }
            var mark = Mark;
            // Queues six answers for HeadlessPlatform to hand out, five true and then one false.
            // The test later waits until all of them are used.
            new object[] { true, true, true, true, true, false }.ToList().ForEach(HeadlessPlatform.Answers.Enqueue);
            Do("tap", "Add More Photos");
            Do("tap", "Take Photo");
            // With one photo already added, taking more stops at five: the alert appears, the
            // count ends at 5 and Add More Photos is no longer shown.
            Printed(mark, "alert: Alert: Please Select 5 Images Only");
            Until(() => HeadlessPlatform.Answers.IsEmpty && form.MyImagePathData.Count == 5, "five photos");
            Assert.DoesNotContain("Add More Photos", Show());
            Do("tap", "Delete");
            Until(() => form.MyImagePathData.Count == 4, "the photo deleted");
        }

        [Fact]
        public void MapPageGivesThePinsAddressTheDragsAndTheSearchsToTheForm()
        {
            var form = OpenForm("map@post8.example");
            var page = OpenMap();
            var (address, map) = Get(() => (page.FindByName<Label>("UserAddress"), page.FindByName<Xamarin.Forms.GoogleMaps.Map>("map")));
            Assert.Equal("Lazimpat, Kathmandu, Nepal", Get(() => address.Text));
            Run(() =>
            {
                var pin = map.Pins.Single();
                // Moving the pin and raising the drag-end event makes the app look up the address
                // for the new position.
                pin.Position = new Position(27.6812, 85.3129);
                map.SendPinDragEnd(pin);
            });
            Until(() => address.Text == "Jawalakhel, Lalitpur, Nepal", "the dragged pin's address");
            Do("type", "comboBox Thamel");
            Until(() => ((ViewModel.Map.MapViewModel)page.BindingContext).Places.Count == 1, "the places found");
            Do("type", "comboBox Thamel, Kathmandu, Nepal");
            Until(() => address.Text == "Thamel, Kathmandu, Nepal", "the searched address");
            var mark = Mark;
            // An empty search must raise no alert and must leave only the user's pin.
            Do("type", "comboBox");
            Assert.DoesNotContain("alert:", Output.Substring(mark));
            Assert.Equal("Your Location", Get(() => map.Pins.Single().Label));
            Do("tap", "Save Address");
            Until(() => Dashboard.CurrentPage is AdsPostPage, "the form again");
            // Save Address carries the chosen place's address and its coordinates, as strings,
            // back into the form.
            Assert.Equal(("Thamel, Kathmandu, Nepal", "27.7154", "85.3123"), Get(() => (form.MyMapSaveData, form.MyLatitude, form.MyLongitude)));
        }

        [Fact]
        public void PostChecksInOrderThenPostsTheRoomToHomeAndMyAds()
        {
            const string email = "post@post8.example";
            var form = OpenForm(email);
            var dashboard = Get(() => Dashboard);
            // Each Rejected tap follows one more filled field, so the alerts show the order of the
            // checks: room type, address, phone present, district, image, amount, then phone
            // length.
            Rejected("Post", "Room type is required");
            Do("type", "Myroom Flat");
            Rejected("Post", "Property address is required");
            OpenMap();
            // This saves the map's starting address, which is asserted on the stored room below.
            Do("tap", "Save Address");
            Rejected("Post", "Phone number is required");
            Do("type", "Phone number 98123");
            Rejected("Post", "District is required");
            Do("type", "MyArea Lalitpur");
            Rejected("Post", "Please add property image");
            Do("tap", "Add Photos");
            Do("tap", "Choose From Gallary");
            Until(() => form.MyImagePathData.Count == 1, "the photo");
            Rejected("Post", "Amount is required");
            Do("type", "Amount 12000");
            Rejected("Post", "Phone number shoud be 10 digit");
            Do("type", "Phone number 9812345678");
            Do("type", "Owner name Poster");
            Do("tap", "Post");
            // A successful post rebuilds the Shell, so Dashboard becomes a new object.
            Until(() => Dashboard != dashboard, "the dashboard rebuilt");
            Room room;
            lock (app.Store)
            {
                room = app.Store.Rooms.Single(r => r.Email == email);
                Assert.Equal(("Flat", "Lalitpur", "Lazimpat, Kathmandu, Nepal", "12000", "9812345678"), (room.RoomType, room.Area, room.Address, room.Amount, room.PhoneNumber));
                // The room's only image id must map to exactly the photo's bytes in the Store.
                Assert.Equal(Photo, app.Store.Images[room.Images.Single()]);
            }
            Until(() => Dashboard.CurrentPage is HomePage home && ((HomePageViewModel)home.BindingContext).Mylistitem.Any(r => r.id == room.Id), "the room on Home");
            Do("tab", "Profile");
            Do("tap", "My Ads");
            Until(() => Dashboard.CurrentPage is UserAdsPostPage && MyAds.Myadspostdata.Any(r => r.id == room.Id), "the room in My Ads");
        }

        [Fact]
        public void EditLoadsTheRoomDeletesAPhotoChecksAndUpdates()
        {
            const string email = "edit@post8.example";
            // Posted long ago, so it stays off Home's first page; no owner name is kept.
            var room = new Room
            {
                Id = "edit8", Email = email, PhoneNumber = "9800000000", RoomType = "Flat", Area = "Lalitpur", Address = "Thamel, Kathmandu, Nepal",
                Amount = "15000", AmountForRoomType = "/month", Description = "Sunny", DateTimePosted = new DateTime(2020, 1, 1)
            };
            lock (app.Store)
            {
                // AddImage returns the ids of the stored images, and the room refers to its images
                // by these ids.
                room.Images.AddRange(new[] { app.Store.AddImage(Photo), app.Store.AddImage(Photo) });
                app.Store.Rooms.Add(room);
            }
            app.Start(signedIn: email);
            var dashboard = Get(() => Dashboard);
            Do("tab", "Profile");
            Do("tap", "My Ads");
            Until(() => Dashboard.CurrentPage is UserAdsPostPage && MyAds.Myadspostdata.Count == 1, "My Ads");
            // Executing the command on the only ad opens the form in edit mode.
            Run(() => MyAds.AdsUpdateCommand.Execute(MyAds.Myadspostdata[0]));
            Until(() => Dashboard.CurrentPage is AdsPostPage && Form.MyImagePathData.Count == 2, "the room loaded");
            var form = Get(() => Form);
            // The edit form sits under the My Ads route rather than the Post Ads tab.
            Assert.Equal("//Profile/Myads/UserAdsPost", Get(() => Dashboard.CurrentState.Location.ToString()));
            // OwnerName reads "User" because the stored room has no owner name.
            Assert.Equal(("Flat", "Lalitpur", "Thamel, Kathmandu, Nepal", "15000", "User", "Sunny", "/month"),
                Get(() => (form.MyRoomSelected, form.MyAreaLocation, form.MyMapSaveData, form.amount, form.OwnerName, form.Description, form.SelectedRoomtypeAmount.RoomTypeAmountType)));
            Do("tap", "Delete");
            // Deleting a photo on the edit form removes it from the server at once, before Update
            // is tapped.
            Until(() => { lock (app.Store) return room.Images.Count == 1; }, "the photo deleted on the server");
            Do("type", "Amount 999");
            // "999" is refused as too short, and further on an empty owner name and a nine-digit
            // phone are refused too.
            Rejected("Update", "Amount should be greater then 4 digit!!!");
            Do("type", "Amount 20000");
            Do("type", "Owner name");
            Rejected("Update", "Owner Name is required");
            Do("type", "Owner name Sita");
            Do("type", "Phone number 981234567");
            Rejected("Update", "Phone number shoud be 10 digit!!!");
            Do("type", "Phone number 9811111111");
            var mark = Mark;
            Do("tap", "Update");
            Printed(mark, "alert: Success: Your property info was successfully updated.");
            Until(() => Dashboard != dashboard, "the dashboard rebuilt");
            lock (app.Store)
            {
                // The server keeps the new amount, owner name and phone, and only the one
                // remaining image.
                Assert.Equal(("20000", "Sita", "9811111111", 1), (room.Amount, room.OwnerName, room.PhoneNumber, room.Images.Count));
            }
        }
    }
}
