/*
 * The Android entry activity. It registers the toast service and starts Forms with this activity.
 * It answers the shared code's "SystemFineLocationCheck" message by requesting fine location. Then
 * it loads the shared App.
 */
using Android;
using Android.App;
using Android.OS;
using Plugin.Toasts;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace CalmeVan.Droid
{
    [Activity(Label = "CalmeVan", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            DependencyService.Register<ToastNotification>();
            // Forms.Init must run before LoadApplication, which needs the platform that Init sets
            // up.
            Forms.Init(this, savedInstanceState);
            // The shared pages ask for the location permission before they use the map.
            MessagingCenter.Subscribe<object, object>(this, "SystemFineLocationCheck", (sender, args) =>
                RequestPermissions(new[] { Manifest.Permission.AccessFineLocation }, 0));
            LoadApplication(new App());
        }
    }
}
