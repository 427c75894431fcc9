/*
 * Shows the details of one tapped listing in a popup: its images, room type, posting date,
 * address, an optional description and the owner name. The constructor fills every view once from
 * the given item and keeps the item, so the phone handler can dial its number later.
 */
using CalmeVan.Model.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalmeVan.Views.Home
{
    public partial class HomePageMoreInfoPopup
    {
        private AppDatum tappedItems; 
        private int HomePageSizeCount;
        public HomePageMoreInfoPopup(AppDatum tappedItem)
        {
            InitializeComponent();
            tappedItems = tappedItem;
            MyCollection.ItemsSource = tappedItem.product_Images;
            RoomType.Text = tappedItem?.roomType;
            // If the date is null, the label reads just "posted on ".
            DtPosted.Text = "posted on " + tappedItem.dateTimePosted?.ToString("MMMM dd,yyyy");
            Address.Text = "at " + tappedItem.address;
            if (!string.IsNullOrEmpty(tappedItem.Description))
            {
                UserCommentStact.IsVisible = true; 
                UserDetailInfo.Text = tappedItem.Description; 
                // Splitting on single spaces counts words roughly. For example, a 25-word
                // description falls under 30 and gets a bottom margin of 140.
                var wordCount = tappedItem.Description.Split(' ').Length;
                if (wordCount < 10)
                {
                    MyCollection.Margin = new Thickness(10, 10, 10, 120);
                }
                else if (wordCount < 30)
                {
                    MyCollection.Margin = new Thickness(10, 10, 10, 140);
                }
                else if (wordCount < 60)
                {
                    MyCollection.Margin = new Thickness(10, 10, 10, 190);
                }
                else if (wordCount < 90)
                {
                    MyCollection.Margin = new Thickness(10, 10, 10, 230);
                }
                else
                {
                    MyCollection.Margin = new Thickness(10, 10, 10, 300);
                }
            }
            // A missing owner name falls back to a fixed seller label.
            if (tappedItem.ownerName == null)
            {
                UserName.Text = "TelneRel Seller";
            }
            else
            {
                UserName.Text = tappedItem.ownerName.ToString();
            }
        }

        /// <summary>
        /// Removes the topmost popup from the popup navigation stack.
        /// </summary>
        private async void Close_Tapped(object sender, System.EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }

        private void PhoneCall_Tapped(object sender, System.EventArgs e)
        {
            
            // The counter rises before dialing and resets right after on the same call, so it is
            // zero again whenever the handler returns.
            if (HomePageSizeCount == 0)
            {
                HomePageSizeCount = HomePageSizeCount + 1;
                PhoneDialer.Open(tappedItems.phoneNumber);
                HomePageSizeCount = 0;
            }
            
        }
    }
}
