/*
 * Builds the app at launch: registers the Syncfusion license, starts version tracking, turns on
 * the experimental Shapes flag, registers Shell routes and shows the dashboard. OneSignal push
 * setup runs only when the device reports a connection. When the device is offline, or when the
 * setup throws, a toast at the bottom of the screen tells the user instead. The static
 * HomeUITobeRefreshed flag is set true here and set false in OnResume.
 */
using System;
using System.Collections.Generic;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using CalmeVan.Constants;
using CalmeVan.Views.AdsPost;
using CalmeVan.Views.Dashboard;
using Plugin.Connectivity;

using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalmeVan
{
    public partial class App : Application
    {
        public App()
        {
            //Registering Syncfusion Licence Provider
            SyncfusionLicenseProvider.RegisterLicense(Secrets.AppSecrets.SyncfusionLicence);

            //Required to track the Device Informations
            VersionTracking.Track();
            // Experimental flags must be set before the flagged feature is used, so this comes
            // before InitializeComponent and before any page is built.
            Device.SetFlags(new[] { "Shapes_Experimental" });

            InitializeComponent();

            #region For Page Navigation Mention Here

            // Each route string must be unique, because registering the same string twice throws;
            // "Profile" and "Profile/UserProfile" both map to the profile page.
            Routing.RegisterRoute("Profile/UserProfile", typeof(Views.Profile.UserProfilePage));
            Routing.RegisterRoute("Profile/Myads/UserAdsPost", typeof(Views.AdsPost.AdsPostPage));
            Routing.RegisterRoute("Profile/Userads", typeof(Views.MyAdsPost.UserAdsPostPage));
            Routing.RegisterRoute("Profile", typeof(Views.Profile.UserProfilePage));
            Routing.RegisterRoute("AdsPostPage", typeof(AdsPostPage));
            #endregion

            AppConstants.HomeUITobeRefreshed = true;
            MainPage = new DashBoardPage();

            try
            {
                if(CrossConnectivity.Current.IsConnected)
                {
                    // Logs everything at verbose level but shows no alert dialogs for log
                    // messages.
                    OneSignal.Current.SetLogLevel(LOG_LEVEL.VERBOSE, LOG_LEVEL.NONE);
                    // Turning off iOS auto-prompt means permission is requested only by the later
                    // RegisterForPushNotifications call. InFocusDisplaying(Notification) shows
                    // pushes as system notifications even while the app is in the foreground.
                    OneSignal.Current.StartInit(Secrets.AppSecrets.OneSignalLicence).Settings(new Dictionary<string, bool>()
                    {
                        { IOSSettings.kOSSettingsKeyAutoPrompt , false },
                        { IOSSettings.kOSSettingsKeyInAppLaunchURL , false }
                    }).InFocusDisplaying(OSInFocusDisplayOption.Notification)
                    // A received push is handed on as "MyMessage", which shows the local notification.
                    .HandleNotificationReceived(notification => MessagingCenter.Send<object, object>(this, "MyMessage", notification))
                    .EndInit();
                    OneSignal.Current.RegisterForPushNotifications();
                }
                else
                {
                    // Offline, push setup is skipped for this launch.
                    Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig("Please connect your device to internet!!!")
                    {
                        Position = Acr.UserDialogs.ToastPosition.Bottom
                    });
                }
            }
            catch (Exception e)
            {
                // Any failure during push setup is shown as a toast, so startup still finishes
                // with the dashboard in place.
                Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig(e.Message)
                {
                    Position = Acr.UserDialogs.ToastPosition.Bottom
                });
            }

        }

        protected override void OnStart()
        {
            // Handle when your app starts

        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        /// <summary>
        /// Clears the flag that the constructor set, so a resume is not treated like a fresh
        /// launch.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes
            AppConstants.HomeUITobeRefreshed = false;
        }
    }
}
