// Stands in for Xamarin.Facebook.Ads (Audience Network): a banner view that shows nothing and
// prints each ad request as one line.
using System;

namespace Xamarin.Facebook.Ads
{
    public class AdSize
    {
        private AdSize(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static AdSize Banner32050 { get; } = new AdSize("Banner32050");
        public static AdSize BannerHeight50 { get; } = new AdSize("BannerHeight50");
        public static AdSize BannerHeight90 { get; } = new AdSize("BannerHeight90");
        public static AdSize Interstitial { get; } = new AdSize("Interstitial");
        public static AdSize RectangleHeight250 { get; } = new AdSize("RectangleHeight250");
    }

    public class AdView : global::Android.Views.View
    {
        public AdView(global::Android.Content.Context context, string placementId, AdSize size) : base(context)
        {
            PlacementId = placementId;
            Size = size;
        }

        public string PlacementId { get; }
        public AdSize Size { get; }

        public void LoadAd()
        {
            // This only prints. The Audience Network AdView fetches and displays an ad.
            Console.WriteLine("ad request: " + PlacementId + " " + Size.Name);
        }
    }
}
