using System;
using System.Collections.Generic;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using CalmeVan.API;
using CalmeVan.Models;
using CalmeVan.TempData;
using System.Threading.Tasks;
using CalmeVan.AppResources.Strings;
using CalmeVan.AppResources.Fonts;
using CalmeVan.AppResources.Extension;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using CalmeVan.TempData.GlobalVariables;
using Xamarin.CommunityToolkit.Extensions;
using CalmeVan.Conveter;
using MagicGradients;
using MagicGradients.Masks;
using MarcTron.Plugin.Controls;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Cards;

namespace CalmeVan.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private TapGestureRecognizer Refresh;
        private SfCardLayout mydatas;
        private SfBusyIndicator busyindicator;
        private Grid GoogleAds;
        private MTAdView myAds;

        public HomePage()
        {
            // Runs before the subscription and ad setup below, because those touch myAds and
            // GoogleAds, which are only created inside InitializeComponent.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            if (!CrossConnectivity.Current.IsConnected)
            {
                this.DisplayToastAsync(" " + new CalmeVan.Resources.Strings.LanguageResource().Internet);
            }
            else
            {
                getAllCat();
            }

            // The subscription is never removed, so the callback keeps reloading listings for as
            // long as this page is alive.
            MessagingCenter.Subscribe<SuccessPagenotify>(this, "getAllUserCategory", (Sender) =>
            {
                getMyListing();
            });

            // advertisement
            if (Constants.AdsType == "admob")
            {
                myAds.IsVisible = true;

                MarcTron.Plugin.CrossMtAdmob.Current.LoadInterstitial(Constants.AddInterstitial);
                MarcTron.Plugin.CrossMtAdmob.Current.ShowInterstitial();

            }
            else if (Constants.AdsType == "google")
            {
                GoogleAds.IsVisible = true;
            }
        }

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
            rootGrid.Children.Add(bannerGrid);

            Content = rootGrid;
        }

        /// <summary>
        /// Looks in the page's own dictionary first, then the application's; a missing key yields
        /// default(T), so a missing Color comes back as the default Color value and a missing Style
        /// as null.
        /// </summary>
        private T FindResource<T>(string key)
        {
            object value;
            if (Resources.TryGetValue(key, out value) || Application.Current.Resources.TryGetValue(key, out value))
            {
                // The cast throws if the key exists but holds a different type than T.
                return (T)value;
            }
            return default(T);
        }

        public async Task getAllCat()
        {
            CategoryResponse re = await new RestService().GetAllCategory(Constants.AccessToken);
            if (re.statusCode == 200)
            {
                MyList = re.data;

                // An empty category response is padded to 9 placeholder entries so later code
                // never sees an empty list.
                if (MyList.Count == 0)
                {
                    // Add Dummy list at least 9
                    for (int i = 0; i < 9; i++)
                    {
                        MyList.Add(new CatDatum());
                    }
                }
                // Listings are only requested after categories arrive, whether the category call
                // succeeded or not.
                getMyListing();
            }
            else
            {
                // Add Dummy list at least 9
                for (int i = 0; i <= 9; i++)
                {
                    // This loop runs 10 times (0 through 9), one more than the success path, and
                    // appends to whatever MyList already holds, so repeated failures keep growing
                    // it.
                    MyList.Add(new CatDatum());
                }
                getMyListing();

                await DisplayAlert(" " + re.statusCode, re.message, "OK");
            }
        }
        private async void getMyListing()
        {
            // On a 401 the indicator is never cleared, so the spinner keeps showing after the
            // session-expired toast.
            busyindicator.IsBusy = true;

            MyMyListResponse re = await new RestService().GetMyAllListing(Constants.AccessToken);
            if (re.statusCode == 200)
            {
                if (re.data.Count == 0)
                {
                    // Add Dummy list at least 10
                    for (int i = 0; i < 9; i++)
                    {
                        // Pads an empty result with 9 blank cards so the swipe stack is never
                        // empty.
                        re.data.Add(new List());
                    }
                }

                // A new collection replaces the old one, so a refresh drops the previous cards
                // instead of appending to them.
                Mylistitem = new ObservableCollection<List>(re.data);
                // The card stack takes 40% of the display height; a 2400-pixel display gives 960.
                mydatas.HeightRequest = DeviceDisplay.MainDisplayInfo.Height / 2.5;
                busyindicator.IsBusy = false;
            }
            else if (re.statusCode == 401)
            {
                // Session Expire
                UserDialogs.Instance.Toast("" + new CalmeVan.Resources.Strings.LanguageResource().SessionEx);
            }
            else
            {
                // Add Dummy list at least 10
                for (int i = 0; i < 10; i++)
                {
                    // Unlike the success path, this appends 10 blanks to the existing collection,
                    // so each failed refresh adds 10 more cards.
                    Mylistitem.Add(new List());
                }

                mydatas.HeightRequest = DeviceDisplay.MainDisplayInfo.Height / 2.5;
                busyindicator.IsBusy = false;

                await DisplayAlert(" " + re.statusCode, re.message, "OK");
            }

        }

        private ObservableCollection<List> _Mylistitem = new ObservableCollection<List>();
        public ObservableCollection<List> Mylistitem { get { return _Mylistitem; } set { _Mylistitem = value; OnPropertyChanged(); } }

        private List<CatDatum> _MyList = new List<CatDatum>();
        public List<CatDatum> MyList { get { return _MyList; } set { _MyList = value; OnPropertyChanged(); } }

        private int _pagenumber = 1;
        public int pagenumber { set { _pagenumber = value; OnPropertyChanged(); } get { return _pagenumber; } }

        private double _busyindicatorheight;
        public double busyindicatorheight { get { return _busyindicatorheight; } set { _busyindicatorheight = value; OnPropertyChanged(); } }
        
        private string _myCat;
        public string myCat { set { _myCat = value; OnPropertyChanged(); } get { return _myCat; } }

        private void Refresh_Tapped(object sender, EventArgs e)
        {
            this.DisplayToastAsync(" " + new CalmeVan.Resources.Strings.LanguageResource().Refresh);
            getMyListing();
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.DisplayToastAsync(" " + new CalmeVan.Resources.Strings.LanguageResource().Internet);
            }
            else
            {
                // Pushes from whichever page is on top of the stack, which may not be this page.
                var navPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
                await navPage.Navigation.PushAsync(new Categories());
            }

        }
    }
}
