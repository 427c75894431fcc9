/*
 * Shows the ads a user has posted and lets the user edit or delete one. Shell navigation supplies
 * the user's email as the ContentEmail query value, and setting it immediately loads that user's
 * ads into Myadspostdata. A delete reloads the list through the same method, and an edit navigates
 * to the ad-posting route with the ad's id. Load, delete and edit share the MyAdsPostCount
 * counter, so while one is awaiting, taps on the others are ignored.
 */
using Acr.UserDialogs;
using CalmeVan.Constants;
using CalmeVan.Model.MyAdsPost;
using CalmeVan.Services;
using Plugin.Connectivity;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace CalmeVan.ViewModel.MyAds
{
    /// <summary>
    /// Maps a Shell navigation query parameter named ContentEmail onto the ContentEmail property.
    /// </summary>
    [QueryProperty(nameof(ContentEmail), nameof(ContentEmail))]
    public class MyAdsPostViewModelClass: BindableObject
    {
        private string myEmail;
        public string MyEmail
        {
            get => myEmail;
            set
            {
                if (myEmail != value)
                {
                    myEmail = value;
                }

                OnPropertyChanged(nameof(MyEmail));
            }
        }

        string contentEmail="";
        public string ContentEmail
        {
            get => contentEmail;
            // The value arrives URL-encoded from the query, so it is unescaped first, and null
            // becomes an empty string. Every assignment, even of the same email, starts a new
            // load.
            set
            { contentEmail =Uri.UnescapeDataString(value ?? string.Empty);
                OnPropertyChanged(nameof(ContentEmail));
                NewOperationMyAds(contentEmail);
            }
        }

        private ObservableCollection<Datum> myadspostdata;
        public ObservableCollection<Datum> Myadspostdata
        {
            get => myadspostdata;
            set
            {
                if (myadspostdata != value)
                {
                    myadspostdata = value;
                }

                OnPropertyChanged(nameof(Myadspostdata));
            }
        }

        private string myAdsPost;
        public string MyAdsPost
        {
            get => myAdsPost;
            set
            {
                if (myAdsPost != value)
                {
                    myAdsPost = value;
                }

                OnPropertyChanged(nameof(MyAdsPost));
            }
        }

        
        
        public Xamarin.Forms.INavigation Navigation;
        public MyAdsPostViewModelClass(INavigation navigation)
        {
            Navigation = navigation;
            Myadspostdata = new ObservableCollection<Datum>();
            this.AdsUpdateCommand = new Command(AdsUpdate);
            this.AdsDeleteCommand = new Command(AdsDeleteOperation);

        }

        int MyAdsPostCount = 0;
        /// <summary>
        /// The email is lowercased before the request. If the user has no ads, a toast shows for
        /// eight seconds and Shell goes back one level with "..", so the page closes itself rather
        /// than showing an empty list. HomeUITobeRefreshed is set on both successful outcomes.
        /// </summary>
        internal async void NewOperationMyAds(string contentEmail)
        {
            if (MyAdsPostCount == 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    MyAdsPostCount++;
                    UserDialogs.Instance.ShowLoading("Loading Please  Wait...");
                    var MyAdsPostResult = await ApiServices.ServiceClientInstance.GetUserAdsOperation(contentEmail.ToLower());
                    UserDialogs.Instance.HideLoading();
                    // Reset before the null check, so a null result does not block later calls.
                    MyAdsPostCount = 0;
                    if (MyAdsPostResult is null)
                    {
                        return;
                    }
                    if (MyAdsPostResult.succeeded)
                    {
                        if (MyAdsPostResult.data.Count ==0)
                        {
                            AppConstants.HomeUITobeRefreshed = true;
                            UserDialogs.Instance.Toast(new ToastConfig("Sorry you don't have any posted ads")
                            {
                                Position = ToastPosition.Top,
                                Duration = TimeSpan.FromSeconds(8)
                            });
                            await Shell.Current.GoToAsync("..");
                            return;
                        }
                        AppConstants.HomeUITobeRefreshed = true;
                        ObservableCollection<Datum> data = new ObservableCollection<Datum>(MyAdsPostResult.data);
                        Myadspostdata = data;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", MyAdsPostResult.message, "Ok");
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Top });
                }
            }

        }
        /// <summary>
        /// Deletes the tapped ad by its id, confirms, then reloads with the stored email. The
        /// reload runs after the counter is back to zero, so its guard lets it through; deleting
        /// the last ad therefore leads to the empty-list toast and a navigation back.
        /// </summary>
        internal async void AdsDeleteOperation(object obj)
        {
            if (MyAdsPostCount == 0)
            {
                Datum data = (obj as Datum);

                if (CrossConnectivity.Current.IsConnected)
                {
                    MyAdsPostCount++;
                    UserDialogs.Instance.ShowLoading("Loading Please  Wait...");
                    // The success alert follows only when the server reports the ad deleted.
                    var result = await ApiServices.ServiceClientInstance.AsdDeletePostOperation(data.id);
                    UserDialogs.Instance.HideLoading();
                    MyAdsPostCount = 0;
                    if (result?.IsSuccess != true)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", result?.ErrorMessage, "Ok");
                        return;
                    }

                    AppConstants.HomeUITobeRefreshed = true;
                    await Application.Current.MainPage.DisplayAlert("Alert", "Property successfully deleted", "Ok");
                    NewOperationMyAds(contentEmail);

                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Top });
                }
            }

        }
        /// <summary>
        /// Sets the global UserAdsVisiblility value to "UserAds" before navigating, then goes to
        /// the absolute route //Profile/Myads/UserAdsPost with the ad id as Contents. The counter
        /// stays raised until navigation completes, which blocks repeat taps.
        /// </summary>
        private async void AdsUpdate(object obj)
        {
            if (MyAdsPostCount == 0)
            {
                AppConstants.UserAdsVisiblility = "UserAds";
                Datum data = (obj as Datum);
                MyAdsPostCount++;
                await Shell.Current.GoToAsync($"//Profile/Myads/UserAdsPost?Contents={data.id}");
                MyAdsPostCount = 0;
            }

        }

        public ICommand AdsUpdateCommand { get; }
        public ICommand AdsDeleteCommand { get; set; }
        public ICommand BackProfileCommand { get; set; }

    }
}
