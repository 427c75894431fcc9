/*
 * A popup page that offers a choice between taking and uploading an image. Each choice closes the
 * popup and then reports itself to subscribers of Action as the string "TakeImage" or
 * "UploadImage". Button_Clicked only closes the popup. The first tap handler leaves by replacing
 * the application's main page with the home page.
 */
using CalmeVan.Constants;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.Camera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserCameraPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Receives this page as sender and the chosen option string, raised only after the popup
        /// has closed.
        /// </summary>
        public EventHandler<string> Action;
        int cameracount = 0;

        public UserCameraPage()
        {
           
            InitializeComponent();
            
        }
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
         
            // Swaps the root page directly, so the home page appears without any popup being
            // popped first.
            Application.Current.MainPage = new CalmeVan.Views.Home.HomePage();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            if(cameracount ==0)
            {
                // Both branches close the popup in the same way, whatever the ads setting holds.
                if (AppConstants.UserAdsVisiblility == "UserAds")
                {
                    cameracount++;
                    cameracount = 0;
                    Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
                }
                else
                {                   
                    cameracount++;
                    cameracount = 0;
                    Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
                }              
            }
        }

       async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Awaiting the close first means subscribers act once the popup is off screen; with no
            // subscriber the choice is dropped.
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            Action?.Invoke(this, "TakeImage");
        }

       async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            Action?.Invoke(this, "UploadImage");
        }
    }
}
