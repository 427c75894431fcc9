/*
 * Builds the home page in code: a gradient text backdrop, a header with tap and click handlers, a
 * card list and busy indicator bound to the binding context, and banner ads chosen per platform.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CalmeVan.Conveter;
using MagicGradients;
using MagicGradients.Masks;
using MarcTron.Plugin.Controls;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Cards;
using CalmeVan.CustomControl;

namespace CalmeVan.Views.Home
{
    public partial class HomePage : ContentPage
    {
        private TapGestureRecognizer Refresh;
        private SfCardLayout mydatas;
        private SfBusyIndicator busyindicator;
        private Grid GoogleAds;
        private MTAdView myAds;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("MyImageByteConverter", new ImageByteConveter());
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = FindResource<Color>("BackGroundColor");

            var rootGrid = new Grid
            {
                BackgroundColor = FindResource<Color>("BackGroundColor")
            };

            var gradientView = new GradientView
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Mask = new TextMask
                {
                    Text = "Magic!",
                    ClipMode = ClipMode.Include,
                    FontSize = 80,
                    FontAttributes = FontAttributes.Bold | FontAttributes.Italic
                }
            };
            rootGrid.Children.Add(gradientView);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(90, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(90) }
                }
            };

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };

            var pageGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Header
            var headerGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0),
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var titleRow = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Margin = new Thickness(10, 10, 0, 0)
            };

            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.07, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.03, GridUnitType.Star) }
                }
            };

            var titleLabel = new Label
            {
                Text = "Discover",
                TextColor = FindResource<Color>("IconOrangeColor"),
                FontSize = 34,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleGrid.Children.Add(titleLabel);

            var refreshFrame = new Frame
            {
                HasShadow = false,
                HeightRequest = 30,
                WidthRequest = 30,
                Padding = new Thickness(5),
                BackgroundColor = FindResource<Color>("WhiteColor"),
                CornerRadius = 20f,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(refreshFrame, 1);

            Refresh = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            Refresh.Tapped += Refresh_Tapped;
            refreshFrame.GestureRecognizers.Add(Refresh);

            refreshFrame.Content = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = FindResource<Color>("IconOrangeColor"),
                FontSize = 24,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = "Usericons",
                Text = "\uDB81\uDC50"
            };
            titleGrid.Children.Add(refreshFrame);
            titleRow.Children.Add(titleGrid);

            var categoryGrid = new Grid();
            Grid.SetColumn(categoryGrid, 1);

            var categoryButton = new ImageButton
            {
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = FindResource<Style>("HomeStyleImage"),
                BackgroundColor = Color.Transparent,
                Source = new FontImageSource
                {
                    Size = 40,
                    Color = FindResource<Color>("IconOrangeColor"),
                    FontFamily = "Usericons",
                    Glyph = "\uDB80\uDE36"
                }
            };
            categoryButton.Clicked += ImageButton_Clicked;
            categoryGrid.Children.Add(categoryButton);
            titleRow.Children.Add(categoryGrid);

            headerGrid.Children.Add(titleRow);
            pageGrid.Children.Add(headerGrid);

            // Listings
            var listingGrid = new Grid();
            Grid.SetRow(listingGrid, 1);

            mydatas = new SfCardLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            mydatas.SetBinding(SfCardLayout.VisibleCardIndexProperty, new Binding("CardIndex"));
            mydatas.Margin = new Thickness(0);
            mydatas.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Mylistitem", BindingMode.TwoWay));
            mydatas.SwipeDirection = CardSwipeDirection.Left;
            mydatas.BackgroundColor = Color.Transparent;
            BindableLayout.SetItemTemplate(mydatas, new DataTemplate(LoadListingTemplate));
            listingGrid.Children.Add(mydatas);

            busyindicator = new SfBusyIndicator
            {
                AnimationType = AnimationTypes.SingleCircleMaterial
            };
            busyindicator.SetBinding(SfBusyIndicator.IsBusyProperty, new Binding("IsActive", BindingMode.TwoWay));
            busyindicator.ViewBoxWidth = 90;
            busyindicator.VerticalOptions = LayoutOptions.CenterAndExpand;
            busyindicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            busyindicator.ViewBoxHeight = 90;
            busyindicator.TextColor = FindResource<Color>("IconOrangeColor");
            listingGrid.Children.Add(busyindicator);

            pageGrid.Children.Add(listingGrid);
            scrollView.Content = pageGrid;
            contentGrid.Children.Add(scrollView);
            rootGrid.Children.Add(contentGrid);

            // Banner
            var bannerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            GoogleAds = new Grid();

            string bannerAdUnitId = null;
            if (Device.RuntimePlatform == Device.Android)
            {
                bannerAdUnitId = "<ANDROID_BANNER_AD_UNIT_ID>";
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                bannerAdUnitId = "<IOS_BANNER_AD_UNIT_ID>";
            }

            myAds = new MTAdView
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Style = FindResource<Style>("MyBanner"),
                AdsId = bannerAdUnitId
            };
            GoogleAds.Children.Add(myAds);
            bannerGrid.Children.Add(GoogleAds);

            var fbAds = new FBView
            {
                PlacementId = "<FACEBOOK_BANNER_PLACEMENT_ID>",
                Size = FBView.FacebookAdSize.Banner
            };
            fbAds.SetBinding(IsVisibleProperty, "MyFBadsVisibility");
            bannerGrid.Children.Add(fbAds);
            rootGrid.Children.Add(bannerGrid);

            Content = rootGrid;
        }

        private T FindResource<T>(string key)
        {
            object value;
            // Page resources win over application resources that use the same key.
            if (Resources.TryGetValue(key, out value) || Application.Current.Resources.TryGetValue(key, out value))
            {
                // A stored value of another type makes this cast throw.
                return (T)value;
            }
            // A key missing from both dictionaries yields default(T), such as null for a Style,
            // instead of throwing.
            return default(T);
        }

        private double ScreenHeight => DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
    }
}
