/*
 * Shows the user's profile when the device is online and the user is logged in; otherwise it
 * covers the content with a busy indicator and opens a login-related popup. Each time the page
 * appears, it checks connectivity, then login state, then either loads profile data into the bound
 * view model or shows the popup.
 */
using System;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalmeVan.Constants;
using CalmeVan.ViewModel.UserProfile;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;

namespace CalmeVan.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {
        /// <summary>
        /// The same instance as BindingContext, so data loaded by GetUserInfo reaches the XAML
        /// bindings.
        /// </summary>
        UserProfileViewModel userProfileViewModel;
        /// <summary>
        /// Zero means no appearance handling is running. It is set to 1 before the work and back to
        /// 0 after, so an OnAppearing that fires while the popup push is still awaited skips the
        /// login check.
        /// </summary>
        int userprofilecount;
        public UserProfilePage()
        {
            InitializeComponent();
            this.BindingContext = userProfileViewModel = new UserProfileViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (CrossConnectivity.Current.IsConnected) //  checking internet connection.
            {
                AppConstants.HomeUITobeRefreshed = false;

                if (userprofilecount == 0)
                {
                    //checking whether he is logged in or not

                    bool IsLoggedIn = Preferences.ContainsKey("IsLoggedIn") ? Convert.ToBoolean(Preferences.Get("IsLoggedIn", false)) : false;
                    // A missing "IsLoggedIn" key counts as logged out.
                    if (!IsLoggedIn)
                    {
                        IndictorGrid.IsVisible = true;
                        listbusyindicator.IsBusy = true;
                        GridUIContent.IsVisible = false;
                        userprofilecount++;
                        await PopupNavigation.PushAsync(new ProfilePopUpPage(), true);
                        userprofilecount = 0;
                        IndictorGrid.IsVisible = false;
                        listbusyindicator.IsBusy = false;
                        // Runs only after the popup push finishes, sending "1" to any
                        // "CurrentSelection" subscriber.
                        MessagingCenter.Send<object, object>(this, "CurrentSelection", "1");
                    }
                    else
                    {
                        GridUIContent.IsVisible = true;
                        userprofilecount++;
                       var email= Preferences.Get("Myemail", "").ToString();
                        // A missing "Myemail" preference passes an empty string here.
                        userProfileViewModel.GetUserInfo(email);
                        userprofilecount = 0;
                    }
                }
            }
            else
            {
              //If internet connection is not available then the given message pops up
                UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
            }
        }
    }
}
