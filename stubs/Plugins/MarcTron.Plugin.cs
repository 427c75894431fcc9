// Stand-in for MarcTron.Plugin (MTAdmob): an ad service that shows no ads; each call prints one line.
using System;
using Xamarin.Forms;

namespace MarcTron.Plugin
{
    public class MTAdmobImplementation
    {
        public void LoadInterstitial(string adUnitId) => Console.WriteLine("ad: interstitial loaded: " + adUnitId);

        public void ShowInterstitial() => Console.WriteLine("ad: interstitial shown");
    }

    public static class CrossMtAdmob
    {
        public static MTAdmobImplementation Current { get; } = new MTAdmobImplementation();
    }
}

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
        public static readonly BindableProperty AdsIdProperty =
            BindableProperty.Create(nameof(AdsId), typeof(string), typeof(MTAdView));

        public string AdsId
        {
            get => (string)GetValue(AdsIdProperty);
            set => SetValue(AdsIdProperty, value);
        }
    }
}

namespace Plugin.MtAdmob
{
    // The app imports this namespace without using a type from it.
    internal static class Namespace
    {
    }
}
