/*
 * Renders an `FBView` element as a native Facebook Audience Network `AdView`. On first attachment
 * it builds the ad view from the element's placement id and a size mapped from the element's size
 * enum. It then starts loading the ad and installs the view as the native control.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CalmeVan.CustomControl;
using CalmeVan.Droid.Services;
using Xamarin.Facebook.Ads;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FBView), typeof(FacebookAdsHelper))]
namespace CalmeVan.Droid.Services
{
    public class FacebookAdsHelper : ViewRenderer
    {
        protected FBView AdViewControl => (FBView)Element;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // Skips re-attachments and detachment, so an ad view is created and loaded only once
            // per renderer.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            SetNativeControl();
        }

        private void SetNativeControl()
        {
            // Both layout dimensions are -2, the Android `WRAP_CONTENT` value, so the ad view
            // sizes to its content.
            var adView = new AdView(Context, AdViewControl.PlacementId, GetAdSize(AdViewControl.Size)) { LayoutParameters = new global::Android.Views.ViewGroup.LayoutParams(-2, -2) };
            // Loading starts here, before the view is handed to the Forms layout.
            adView.LoadAd();
            SetNativeControl(adView);
        }

        private AdSize GetAdSize(FBView.FacebookAdSize size)
        {
            switch (size)
            {
                case FBView.FacebookAdSize.Banner:
                    {
                        return AdSize.Banner32050;
                    }
                case FBView.FacebookAdSize.LeaderBoard:
                    {
                        return AdSize.BannerHeight50;
                    }
                case FBView.FacebookAdSize.LargeBanner:
                    {
                        return AdSize.BannerHeight90;
                    }
                case FBView.FacebookAdSize.Interestial:
                    {
                        return AdSize.Interstitial;
                    }
                // Any other enum value falls back to `RectangleHeight250`.
                default:
                    {
                        return AdSize.RectangleHeight250;
                    }
            }
        }
    }
}
