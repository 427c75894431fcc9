/*
 * Drives a home screen that pages through listings from ApiServices, dials a listing's phone
 * number, and runs a ten-step countdown whose end starts an app version check. The constructor
 * starts the countdown and a MessagingCenter subscription. A one-second Device timer lowers
 * ProgressValue, and once it reaches Minimum it calls CheckVersionOpertaion, which sets the update
 * and ad visibility flags and may push an update popup. Listings load through GetHomepageitem,
 * which replaces Mylistitem, or through GetMyHomePageData, which prepends to it and also runs when
 * CardIndex is set to 5. Both loads and the dial command share HomePageSizeCount as a busy guard,
 * and both loads read the global AppConstants.Pagenum plus the Area and RoomType filters.
 */
using Acr.UserDialogs;
using CalmeVan.Constants;
using CalmeVan.Model.Home;
using CalmeVan.Model.Version;
using CalmeVan.Services;
using CalmeVan.Views.UpdateAvailable;
using Plugin.Connectivity;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalmeVan.ViewModel.Home
{
    [DesignTimeVisible(false)]
    public class HomePageViewModel : BindableObject
    {
     

        private bool isActive;
        public bool IsActive
        {
            get => isActive;

            set
            {
                // Only IsActive skips the notification when the value is unchanged; every other
                // setter in this class notifies on each assignment, even of the same value.
                if (value == isActive)
                {
                    return;
                }
                
                isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }
        private bool updateVisbile;
        public bool UpdateVisbile
        {
            get => updateVisbile;

            set
            {
                updateVisbile = value;
                OnPropertyChanged(nameof(UpdateVisbile));
            }
        }

        private bool myFBadsVisibility;
        public bool MyFBadsVisibility
        {
            get => myFBadsVisibility;
            set
            {
                myFBadsVisibility = value;
                OnPropertyChanged(nameof(MyFBadsVisibility));
            }
        }
        private bool myGoogleadsVisibility;
        public bool MyGoogleadsVisibility
        {
            get => myGoogleadsVisibility;
            set
            {
                myGoogleadsVisibility = value;
                OnPropertyChanged(nameof(MyGoogleadsVisibility));
            }
        }

        private bool userCameFromFilter;
        public bool UserCameFromFilter
        {
            get => userCameFromFilter;
            set
            {
                userCameFromFilter = value;
                OnPropertyChanged(nameof(UserCameFromFilter));
            }
        }
        //for progress Bar

        private double _ProgressValue;

        public double ProgressValue

        {

            get => _ProgressValue;
            set
            {
                _ProgressValue = value;
                OnPropertyChanged(nameof(ProgressValue));

            }

        }

        private double _Minimum;

        public double Minimum

        {

            get => _Minimum;
            set
            {
                _Minimum = value;
                OnPropertyChanged(nameof(Minimum));

            }

        }

        private double _Maximum;

        public double Maximum

        {

            get => _Maximum;
            set
            {
                _Maximum = value;
                OnPropertyChanged(nameof(Maximum));

            }
        }

        private bool timerRunning;
        // progress bar end

        private int id;

        private ObservableCollection<AppDatum> mylistitem;
        public ObservableCollection<AppDatum> Mylistitem
        {
            get { return mylistitem; }
            set
            {
                if (mylistitem != value)
                {
                    mylistitem = value;
                }

                OnPropertyChanged(nameof(Mylistitem));
            }
        }
        private int cardIndex;
        public int CardIndex
        {
            get { return cardIndex; }
            set
            {
                if (cardIndex != value)
                {
                    cardIndex = value;
                }
                // The notification and the check below run even when the value did not change, so
                // assigning 5 a second time starts another load.
                OnPropertyChanged(nameof(CardIndex));
                // Loading is tied to the exact index 5. With Pagenum at 1, setting CardIndex to 5
                // while no load is pending and the device is online moves Pagenum to 2 and
                // requests page 2; indexes 4 or 6 do nothing.
                if (CardIndex - 5 == 0)
                {
                    // The page number is global, so the next request from any caller uses the
                    // advanced page. It advances only when the load below runs, so no page is skipped.
                    if (HomePageSizeCount == 0 && CrossConnectivity.Current.IsConnected)
                    {
                        AppConstants.Pagenum++;
                    }
                    GetMyHomePageData();
                }
            }
        }
        private List<AppDatum> myTotalitem;
        public List<AppDatum> MyTotalitem
        {
            get { return myTotalitem; }
            set
            {
                if (myTotalitem != value)
                {
                    myTotalitem = value;
                }

                OnPropertyChanged(nameof(MyTotalitem));
            }
        }

        string Mydatas =null;

        public ICommand DialingCommand { get; set; }
        public ICommand AppUpdateCommand { get; set; }
        public ICommand MorePhotoCommand { get; set; }

        System.Timers.Timer time = new System.Timers.Timer();
        /// <summary>
        /// Filter values sent with every home data request from both load methods; both start
        /// empty.
        /// </summary>
        public String Area = "";
        public String RoomType = "";

        /// <summary>
        /// Number of items in the last non-empty response handled by GetHomepageitem.
        /// </summary>
        int Totalitem;
        /// <summary>
        /// The collections are created first so bindings and loads never see null. The countdown
        /// starts at once, so the version check follows about eleven seconds after construction.
        /// </summary>
        public HomePageViewModel()
        {
            Mylistitem = new ObservableCollection<AppDatum>();
            MyTotalitem = new List<AppDatum>();
            GetMessage();
            this.DialingCommand = new Command(UserCallDialingOperation);
            this.ProgressTimerOperation();

        }
       
        public string Mydat { get; private set; }

        /// <summary>
        /// Busy counter shared by both loads and the dial command. Each raises it to 1 before its
        /// work, drops it to 0 afterwards, and does nothing while it is non-zero, so a second load
        /// or a dial tap is ignored while a request is awaited.
        /// </summary>
        int HomePageSizeCount;
        /// <summary>
        /// Loads the current page and replaces the whole list with it, ignoring UserCameFromFilter.
        /// If the device is offline, it shows an alert instead.
        /// </summary>
        internal async void GetHomepageitem()
        { 
            if (CrossConnectivity.Current.IsConnected)
            {
                
                    if (HomePageSizeCount == 0)
                {
                    HomePageSizeCount++;
                    var homeResponse = await ApiServices.ServiceClientInstance.GetAllHomeData(AppConstants.Pagenum.ToString(), Area, RoomType);
                    IsActive = false;
                    // The counter is reset as soon as the response arrives, before the null check,
                    // so a null response does not block later loads.
                    HomePageSizeCount = 0;
                    if (homeResponse == null) return;

                    if (homeResponse.data.Count != 0)
                    {
                       
                        // Ascending sort, so the listing posted earliest comes first in
                        // Mylistitem.
                        var orderedItems = from i in homeResponse.data
                                           orderby i.dateTimePosted
                                           select i;
                        Totalitem = homeResponse.data.Count;
                        List<AppDatum> mydat = new List<AppDatum>(orderedItems);
                        // The new list is shown only when the response also reports success; a
                        // non-empty failed response leaves the current list as it is, with no
                        // message.
                        if (homeResponse.succeeded == true)
                        {
                            // Clear empties the old collection before the property switches to the
                            // new one, so anything still holding the old instance sees it empty.
                            Mylistitem.Clear();
                            ObservableCollection<AppDatum> data = new ObservableCollection<AppDatum>(orderedItems);
                            Mylistitem = data;
                            IsActive = false;
                        }
                    }
                    else
                    {
                        // Reached for any response with an empty data list, whether or not it
                        // reports success.
                        UserDialogs.Instance.Toast(new ToastConfig("No items available!!!") { Position = ToastPosition.Top });
                        IsActive = false;
                    }

                } 
            }
            else
            {
               await Application.Current.MainPage.DisplayAlert("Alert", "Please connect your device to internet", "Ok");
            } 
        }
        /// <summary>
        /// Command handler that gets the tapped AppDatum as its parameter. The counter wraps only a
        /// synchronous call, so in practice it blocks dialing only while a load holds
        /// HomePageSizeCount.
        /// </summary>
        private void UserCallDialingOperation(object obj)
        {
            if (HomePageSizeCount == 0)
            {
                HomePageSizeCount++;
                PhoneDialer.Open((obj as AppDatum).phoneNumber);
                HomePageSizeCount = 0;
            }
        }

       /// <summary>
       /// Sets up a countdown from 10 to 0 on the Device timer, one step per second, whose end
       /// hands off to the version check.
       /// </summary>
       private void ProgressTimerOperation()
        {
            // Config For ProgressBar            
             Minimum = 0;
            Maximum = 10;
            ProgressValue = 10;
            timerRunning = true;

             time.Start();

            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {

                // Ticks one to ten lower the value from 10 to 0. The eleventh tick finds it equal
                // to Minimum, stops the timers, starts the version check and returns false, so
                // Device.StartTimer stops repeating.
                if (ProgressValue > Minimum)
                {
                    ProgressValue--;
                    return true;
                }
                else if (ProgressValue == Minimum)
                {
                    time.Stop();
                    timerRunning = false;
                    // The returned Task is not awaited; the callback returns false at once and the
                    // check continues on its own.
                    CheckVersionOpertaion();
                    return false;
                }
                return true;
            });


            //End Config For ProgressBar
        }
        int VersionCheckCount = 0;
       /// <summary>
       /// Compares the installed version with the server's version for the current platform using
       /// exact, case-sensitive string equality. Any difference, including a missing server value,
       /// counts as an update: installed 1.2 against server 1.2.0 sets UpdateVisbile, hides both ad
       /// flags and pushes UpdateAvailablePage. A match turns on MyFBadsVisibility on Android or
       /// MyGoogleadsVisibility on iOS.
       /// </summary>
       private async Task CheckVersionOpertaion()
        {
            if (VersionCheckCount == 0)
            {
                VersionCheckCount++;
               string appVersion = VersionTracking.CurrentVersion;
                VersionCheckCount = 0;
                if (CrossConnectivity.Current.IsConnected)
                {

                    AppVersionResponseClass responseResult = await ApiServices.ServiceClientInstance.GetVersionApp();
                    string AndroidVersion = responseResult.Data?.androidVersion;
                    string IosVersion = responseResult.Data?.iOSVersion;
                    // Store URLs are saved before IsSuccess is checked, so they are written from
                    // whatever Data holds; a null Data writes null.
                    Xamarin.Essentials.Preferences.Set("AndroidUrl", responseResult.Data?.androidAppURL);
                    Xamarin.Essentials.Preferences.Set("IosdUrl", responseResult.Data?.iOSAppURL);
                    if (responseResult.IsSuccess)
                    {
                        // On platforms other than Android and iOS, a successful response leaves
                        // every visibility flag unchanged.
                        if (Device.RuntimePlatform == "Android")
                        {
                            if (string.Equals(AndroidVersion, appVersion))
                            {
                                UpdateVisbile = false;
                                MyFBadsVisibility = true;
                                MyGoogleadsVisibility = false;
                            }
                            else
                            {
                                UpdateVisbile = true;
                                MyFBadsVisibility = false;
                                MyGoogleadsVisibility = false;
                                await PopupNavigation.PushAsync(new UpdateAvailablePage(), true);
                            }

                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            if (string.Equals(IosVersion, appVersion))
                            {
                                UpdateVisbile = false;
                                MyGoogleadsVisibility = true;
                                MyFBadsVisibility = false;
                            }
                            else
                            {
                                UpdateVisbile = true;
                                MyGoogleadsVisibility = false;
                                MyFBadsVisibility = false;
                                await PopupNavigation.PushAsync(new UpdateAvailablePage(), true);
                              
                            }
                        }

                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", Convert.ToString(responseResult.ErrorMessage), "Ok");
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet") { Position = ToastPosition.Top });
                }

            }
        }

        /// <summary>
        /// Loads the current page and merges it into the list. After a filter change,
        /// UserCameFromFilter makes the load start from a fresh collection, so filtered results
        /// replace the old list instead of joining it.
        /// </summary>
        internal async void GetMyHomePageData()
        {
            try
            {
                if (HomePageSizeCount == 0)
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {

                        HomePageSizeCount++;
                        var homeResponse = await ApiServices.ServiceClientInstance.GetAllHomeData(AppConstants.Pagenum.ToString(), Area, RoomType);
                        IsActive = false;
                        HomePageSizeCount = 0;
                        if (homeResponse == null) return;                     
                        {
                            if (homeResponse.data.Count != 0)
                            {
                                if (UserCameFromFilter)
                                {
                                    Mylistitem = new ObservableCollection<AppDatum>();
                                    UserCameFromFilter = false;
                                }
                                if (homeResponse.succeeded)
                                {
                                    // Each item is inserted at index 0, so the page lands ahead of
                                    // existing items in reverse response order: existing [A] plus
                                    // response [x, y] gives [y, x, A]. Editing the collection in
                                    // place lets bound views see the added items without a
                                    // Mylistitem notification.
                                    foreach (var data in homeResponse?.data)
                                    {
                                        Mylistitem.Insert(0, data);
                                    }
                                }
                                else
                                {
                                    UserDialogs.Instance.Toast(new ToastConfig(Convert.ToString(homeResponse?.message)) { Position = ToastPosition.Top });

                                }

                            }
                            else
                            {
                                // After a filter, an empty page clears the flag and shows a toast
                                // after a two-second wait, leaving the current list in place; an
                                // empty page reached by paging is silent.
                                if (UserCameFromFilter)
                                {
                                    UserCameFromFilter = false;
                                    await Task.Delay(2000);
                                    UserDialogs.Instance.Toast(new ToastConfig("No records found for selected filter") { Position = ToastPosition.Top });
                                }
                            }
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please connect your device to internet", "Ok");
                    }

                }
            }
            catch (Exception e)
            {
                // The reset is needed here because an exception from the request skips the reset
                // after the await; without it, every later load and dial would be ignored.
                HomePageSizeCount = 0;
                UserDialogs.Instance.Toast(new ToastConfig(e.Message) { Position = ToastPosition.Top });
            }
        }
        /// <summary>
        /// Each instance subscribes once, from its constructor, to the MyMessage topic. Every
        /// message, whatever its sender or argument, raises a local notification with a fixed title
        /// and text that is clickable and, on Android, opens the app when tapped.
        /// </summary>
        void GetMessage()
        {
            MessagingCenter.Subscribe<object, object>(this, "MyMessage",async (sender,arg)=> 
            {
                var toastNotificator = DependencyService.Get<IToastNotificator>();
                var options = new NotificationOptions
                {
                    Title = "My Title",
                    Description = "My Description",
                    IsClickable = true,
                    AndroidOptions = new AndroidOptions()
                    {
                        HexColor = "#F99D1C",
                        ForceOpenAppOnNotificationTap = true,
                    }


                };

                await toastNotificator.Notify(options);

            });

        }


    }
}
