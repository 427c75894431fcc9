/*
 * Code-behind for a page where users post ads. It creates its view model and, each time it appears
 * while the device is online, reads a stored login flag. A logged-out user sees a busy indicator
 * and a profile popup; once the popup returns, a "CurrentSelection" message is sent and the rest
 * is skipped. A logged-in user sees the content, then on Android a location-check message is sent,
 * photo picking is checked, and permissions and room types are requested in that order. The
 * AdsPOstCountt counter is shared with the back button so that awaited popups and navigation are
 * not started twice.
 */
using CalmeVan.Constants;
using CalmeVan.ViewModel.AdsPost;
using CalmeVan.Views.Camera;
using CalmeVan.Views.Profile;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.ComboBox;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.AdsPost
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdsPostPage : ContentPage
    {
        MyAdsPostViewModel myAdsPostViewModel;
        /// <summary>
        /// Reentry guard: it stays nonzero while a popup or back navigation is being awaited, and
        /// OnAppearing and ImageButton_Clicked do nothing unless it is 0.
        /// </summary>
        int AdsPOstCountt = 0;
        public AdsPostPage()
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(Mycarouselviewdata, CreateAdsImageTemplate());
            BindingContext = myAdsPostViewModel = new MyAdsPostViewModel();
            DistrictPlaceholder.Text = "District";
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (CrossConnectivity.Current.IsConnected)
            {
                AppConstants.HomeUITobeRefreshed = false;
                if (AdsPOstCountt == 0)
                {
                    // A missing key counts as logged out; otherwise the stored value is converted
                    // to a Boolean.
                    Boolean LogginInCheck = Preferences.ContainsKey("IsLoggedIn") ? Convert.ToBoolean(Preferences.Get("IsLoggedIn", default(Boolean))) : false;
                    if (LogginInCheck == false)
                    {
                        IndictorGrid.IsVisible = true;
                        MyContentGrid.IsVisible = false;
                        listbusyindicator.IsBusy = true;
                        // Raised before the await, so an OnAppearing that runs while the popup is
                        // still open skips every check, and reset once the popup returns.
                        AdsPOstCountt = AdsPOstCountt + 1;
                        await PopupNavigation.PushAsync(new ProfilePopUpPage());
                        AdsPOstCountt = 0;
                        listbusyindicator.IsBusy = false;
                        // The return below skips the location message, the permission request and
                        // room type loading for logged-out users.
                        MessagingCenter.Send<object, object>(this, "CurrentSelection", "1");
                        IndictorGrid.IsVisible = false;
                        return;
                    }
                    else
                    {
                        MyContentGrid.IsVisible = true;
                        IndictorGrid.IsVisible = false;
                        // The section's visibility copies the view model flag only at this moment;
                        // later changes to the flag are not applied here.
                        if (myAdsPostViewModel.VisibleUpdatePoatAds)
                        {
                            UserAdsVisibility.IsVisible = true;
                        }
                        else
                        {
                            UserAdsVisibility.IsVisible = false;
                        }
                    }
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        MessagingCenter.Send<object, object>(this, "SystemFineLocationCheck", "");
                    }


                    // Without photo-pick support the user gets an alert and the method returns
                    // before permissions and room types are requested.
                    if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("Photos Not Supported", "Sorry! Permission not granted to photos.", "OK");
                        return;
                    }
                    myAdsPostViewModel.RequestCameraAndGalleryPermissions();
                    myAdsPostViewModel.GetRoomType();

                }

            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig("Please connect your device to internet!!!")
                {
                    Position = Acr.UserDialogs.ToastPosition.Bottom
                });
            }
        }
        protected override void OnDisappearing()
        {
            AppConstants.UserAdsVisiblility = "";
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            UserCameraPage ucp = new UserCameraPage();
            // The popup reports a string: "UploadImage" runs the upload path, and any other value
            // takes a new photo.
            ucp.Action += async (object popupsender, string stringparameter) =>
            {
                if (stringparameter == "UploadImage")
                {
                    myAdsPostViewModel.UploadImageOperation();
                }
                else
                {
                    myAdsPostViewModel.TakeImageOperation();
                }
            };
            await PopupNavigation.Instance.PushAsync(ucp);

        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (AdsPOstCountt == 0)
            {
                // A second tap during the awaited back navigation sees 1 and is ignored; ".." goes
                // back one level in the Shell stack.
                AdsPOstCountt = AdsPOstCountt + 1;
                await Shell.Current.GoToAsync("..");
                AdsPOstCountt = 0;
            }
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {

        }



        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            // An empty value is allowed so the field can be cleared; text that does not parse as a
            // double in the current culture, such as "12a", is replaced with the previous text,
            // while "12.5" is kept.
            if (!double.TryParse(e.NewTextValue, out _))
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }

        private void Entry_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            // Same numeric rule as Entry_TextChanged, applied to a second entry.
            if (!double.TryParse(e.NewTextValue, out _))
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }

        private void SelectAddress_Tapped(object sender, EventArgs e)
        {
        }

        private void SelectRoomType_Tapped(object sender, EventArgs e)
        {
            // Tapping the row passes focus to the Myroom control.
            Myroom.Focus();
        }

        private void SelectDisitrict_Tapped(object sender, EventArgs e)
        {
            // Tapping the row passes focus to the MyArea control.
            MyArea.Focus();
        }
    }
}
