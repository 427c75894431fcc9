/*
 * Drives the home screen: it binds a HomePageViewModel, sizes the list on iOS by screen height and
 * shows the ad banner there. OnAppearing reloads the listing only when connected and when
 * AppConstants.HomeUITobeRefreshed is set. The filter popup, the refresh tap and OnDisappearing
 * each reset AppConstants.Pagenum to 1 and change the view model's Area and RoomType before data
 * is fetched again. A "Home" message reruns OnAppearing.
 */
using Plugin.MtAdmob;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using CalmeVan.ViewModel.Home;
using Syncfusion.XForms.Cards;
using CalmeVan.Model.Home;
using CalmeVan.Model.Filter;
using CalmeVan.Constants;
using Rg.Plugins.Popup.Services;
using CalmeVan.Views.Filter;
using Plugin.Connectivity;
using Acr.UserDialogs;
using Xamarin.Forms.Internals;
using CalmeVan.Views.Dashboard;

using Application = Xamarin.Forms.Application;

namespace CalmeVan.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
      
        HomePageViewModel homePageViewModel;
        /// <summary>
        /// Set to 1 while the filter popup is being opened, so that a second tap in that time opens
        /// nothing.
        /// </summary>
        int filtercount = 0;
        /// <summary>
        /// Same one-at-a-time guard for the maps info popup; ID1 guards the more-info popup.
        /// </summary>
        int ID = 0;
        int ID1 = 0;
        public HomePage()
        {
            InitializeComponent();
            homePageViewModel = new HomePageViewModel();
            BindingContext = homePageViewModel;
            Preferences.Remove("CurrentPage");
            // Each iOS height band gets a fixed list height, so a ScreenHeight of 810 falls in the
            // "< 820" branch and gets 540.
            if (Device.RuntimePlatform == "iOS")
            {
                if (ScreenHeight < 800)
                {
                    mydatas.HeightRequest = 455;
                }
                else if (ScreenHeight < 820)
                {
                    mydatas.HeightRequest = 540;
                }
                else if (ScreenHeight < 860)
                {
                    mydatas.HeightRequest = 565;
                }
                else if (ScreenHeight < 900)
                {
                    mydatas.HeightRequest = 595;
                }
                else if (ScreenHeight < 930)
                {
                    mydatas.HeightRequest = 645;
                }
                else
                {
                    mydatas.HeightRequest = 665;
                }
                GoogleAds.IsVisible = true;
            }
            // Lets other code ask this page to reload by sending "Home", which runs the same path
            // as the page appearing.
            MessagingCenter.Subscribe<object, object>(this, "Home", async (sender, arg) => 
            {
                OnAppearing();
            });

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (CrossConnectivity.Current.IsConnected)
            {
                // A load always starts again from the first page.
                AppConstants.Pagenum = 1;
                if (AppConstants.HomeUITobeRefreshed)
                {
                    // The list is cleared before GetHomepageitem runs, so reloaded items replace
                    // the old ones.
                    homePageViewModel.Mylistitem.Clear();
                    homePageViewModel.IsActive = true;
                    homePageViewModel.GetHomepageitem();
                }
            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
            }
           
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The district and room filters are cleared here, so a filter does not carry over to
            // the next time the page is shown.
            homePageViewModel.Area = "";
            homePageViewModel.RoomType = "";
            AppConstants.Pagenum = 1;
        }

        async void ImageButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (filtercount == 0)
            {
                busyindicator.IsBusy = true;
                filtercount++;
                var filterpop = new CalmeVan.Views.Filter.FilterPage();
                busyindicator.IsBusy = false;
                // FilterPage passes the chosen filters back as a JSON string. It is read into a
                // UserFilterModel, whose District and Room values become the view model's Area and
                // RoomType before fetching from page 1.
                filterpop.Action += async (popupsender, stringparameter) =>
                {
                    filtercount = 0;
                    string by = stringparameter;
                    AppConstants.Pagenum = 1;
                    UserFilterModel jsonData = JsonConvert.DeserializeObject<UserFilterModel>(by);
                    homePageViewModel.Area = jsonData.District;
                    homePageViewModel.RoomType = jsonData.Room;
                    homePageViewModel.UserCameFromFilter = true;
                    homePageViewModel.GetMyHomePageData();
                };

                await PopupNavigation.Instance.PushAsync(filterpop, true);
                // Reset once the push has returned, so the filter button works again.
                filtercount = 0;
            }

        }

        private void Refresh_Tapped(object sender, EventArgs e)
        {
            AppConstants.Pagenum = 1;
            AppConstants.HomeUITobeRefreshed = true;
            homePageViewModel.CardIndex = 0;
            homePageViewModel.Area = "";
            homePageViewModel.RoomType = "";
            homePageViewModel.Mylistitem.Clear();
            // The refresh resets paging, the card index, the filters and the list, then swaps in a
            // new DashBoardPage as the root.
            Application.Current.MainPage = new DashBoardPage();
        }

        async void MpInfo_Tapped(System.Object sender, System.EventArgs e)
        {
            if (ID == 0)
            {
                ID++;
                Frame frame = sender as Frame;
                // The tapped item comes from the CommandParameter of the Frame's first gesture
                // recognizer, not from the BindingContext.
                AppDatum Item = (frame.GestureRecognizers[0] as TapGestureRecognizer).CommandParameter as AppDatum;
                if (Item != null)
                {
                    await PopupNavigation.PushAsync(new HomePageMapsInfoPopup(Item), true);
                    ID = 0;
                }
            }
        }

        async void CadInfo_Tapped(System.Object sender, System.EventArgs e)
        {
            if (ID1 == 0)
            {
                ID1++;
                Frame frame = sender as Frame;
                AppDatum item = (frame.GestureRecognizers[0] as TapGestureRecognizer).CommandParameter as AppDatum;
                if (item != null)
                {
                    await PopupNavigation.PushAsync(new HomePageMoreInfoPopup(item), true);
                    ID1 = 0;
                }
            }
        }
    }
}
