/*
 * Calls the app's API client straight against the in-process server from the shared fixture and
 * checks its answers against the server's Store. One test checks filtering by area. The other adds
 * two images to a room and reads the last one back over HTTP.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CalmeVan.Model.AsdPost;
using CalmeVan.Services;
using Xunit;

namespace CalmeVan.Tests
{
    [Collection("App")]
    public class BackendTests
    {
        private readonly AppFixture app;

        public BackendTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public async System.Threading.Tasks.Task FilterDataHoldsOnlyThatAreasRooms()
        {
            var result = await ApiServices.ServiceClientInstance.GetFilterData("Lalitpur");
            Assert.True(result.IsSuccess);
            Assert.NotEmpty(result.Data);
            Assert.All(result.Data, room => Assert.Equal("Lalitpur", room.Area));
            // The count must equal the Store's own count, so the check fails if rooms of that area
            // are missing, even when every returned Area is right.
            Assert.Equal(app.Store.Rooms.Count(r => r.Area == "Lalitpur"), result.Data.Count);
        }

        [Fact]
        public async System.Threading.Tasks.Task UpdateImageOperationsAddsTheImagesToTheRoom()
        {
            // Counting before the call keeps the check independent of how many images room-03
            // already holds from seeding or from earlier tests.
            var before = (await ApiServices.ServiceClientInstance.UserAdsUpdateByIdOperation("room-03")).data.product_Images.Count;
            var images = new ObservableCollection<AdsPostPageModelClass>
            {
                new AdsPostPageModelClass { ImagePath = new byte[] { 1, 2, 3 } },
                new AdsPostPageModelClass { ImagePath = new byte[] { 4, 5 } }
            };
            Assert.NotNull(await ApiServices.ServiceClientInstance.UpdateImageOperations("room-03", images));
            var room = (await ApiServices.ServiceClientInstance.UserAdsUpdateByIdOperation("room-03")).data;
            Assert.Equal(before + 2, room.product_Images.Count);
            using (var client = new System.Net.Http.HttpClient())
            {
                // The second image was added last, so the last URL must serve exactly its bytes
                // {4, 5}.
                Assert.Equal(new byte[] { 4, 5 }, await client.GetByteArrayAsync(room.product_Images.Last().imageURl));
            }
        }
    }
}
