/*
 * Builds the profile page's view tree in code: a title, a circular picture over a placeholder
 * icon, the bound name, and a column of menu rows inside a scroll view. Data and actions come from
 * bindings to paths on the page's binding context, so the page holds no profile data itself.
 * Static helpers build each menu row as a two-column content grid with an icon, a label and an
 * optional tap command, layered over a shadowed frame. The content stack and the loading overlay
 * both start hidden, and neither is made visible here.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using CalmeVan.Conveter;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.Profile
{
    public partial class UserProfilePage : ContentPage
    {
        private UserProfilePage MyUserProfilePage;
        private StackLayout GridUIContent;
        private SfBusyIndicator userbusyindicator;
        private CachedImage Myimage;
        /// <summary>
        /// Added to the root grid after the content, so when shown it draws on top of the whole
        /// page.
        /// </summary>
        private Grid IndictorGrid;
        private SfBusyIndicator listbusyindicator;

        private void InitializeComponent()
        {
            MyUserProfilePage = this;
            Resources = new ResourceDictionary
            {
                { "MyImageByteConverter", new ImageByteConveter() }
            };
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Shell.SetNavBarIsVisible(this, false);
            BackgroundColor = GetResource<Color>("BackGroundColor");

            // Title
            var profileTitle = new Label
            {
                Text = "Profile",
                Style = GetResource<Style>("ProfileStyleLabel8"),
                Margin = new Thickness(10, 0, 0, 0)
            };
            var titleGrid = new Grid();
            titleGrid.Children.Add(profileTitle);

            // Profile picture
            Myimage = new CachedImage
            {
                CacheDuration = TimeSpan.Zero,
                HeightRequest = 120,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Aspect = Aspect.Fill,
                DownsampleToViewSize = true
            };
            Myimage.SetBinding(CachedImage.SourceProperty, "MyPicture");
            Myimage.Transformations.Add(new CircleTransformation());

            userbusyindicator = new SfBusyIndicator
            {
                AnimationType = AnimationTypes.CircularMaterial,
                ViewBoxWidth = 50,
                ViewBoxHeight = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = GetResource<Color>("IconOrangeColor")
            };
            userbusyindicator.SetBinding(SfBusyIndicator.IsBusyProperty, new Binding("IsLoading", source: Myimage));
            userbusyindicator.SetBinding(IsVisibleProperty, new Binding("IsLoading", source: Myimage));

            var placeholderIcon = new Label
            {
                FontFamily = "Usericons",
                FontAttributes = FontAttributes.None,
                FontSize = 110,
                TextColor = GetResource<Color>("IconOrangeColor"),
                Text = "\uDB80\uDC04",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var placeholderGrid = new Grid();
            placeholderGrid.Children.Add(userbusyindicator);
            placeholderGrid.Children.Add(placeholderIcon);

            var placeholderCircle = new PancakeView
            {
                BackgroundColor = Color.White,
                CornerRadius = new CornerRadius(60),
                HeightRequest = 120,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = placeholderGrid
            };
            var placeholderContainer = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            placeholderContainer.Children.Add(placeholderCircle);

            var pictureGrid = new Grid();
            pictureGrid.Children.Add(Myimage);
            var imageContainer = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            imageContainer.SetBinding(IsVisibleProperty, "MyImageVisible");
            imageContainer.Children.Add(pictureGrid);
            imageContainer.Children.Add(new Grid());

            var pictureArea = new Grid();
            pictureArea.Children.Add(placeholderContainer);
            pictureArea.Children.Add(imageContainer);

            // Change picture button
            var cameraTap = new TapGestureRecognizer();
            cameraTap.SetBinding(TapGestureRecognizer.CommandProperty, "ImageCommand");
            var cameraImage = new Image
            {
                Source = new FontImageSource
                {
                    Size = 30,
                    Color = GetResource<Color>("IconOrangeColor"),
                    FontFamily = "Usericons",
                    Glyph = "\uDB80\uDD00"
                }
            };
            cameraImage.GestureRecognizers.Add(cameraTap);
            var cameraButton = new PancakeView
            {
                Padding = new Thickness(5),
                BackgroundColor = Color.White,
                CornerRadius = new CornerRadius(18),
                HeightRequest = 30,
                WidthRequest = 30,
                Content = cameraImage
            };
            var cameraGrid = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(50, 90, 0, 0)
            };
            cameraGrid.Children.Add(cameraButton);

            // Name under picture
            var nameLabel = new Label
            {
                Style = GetResource<Style>("ProfileStyleLabel")
            };
            nameLabel.SetBinding(Label.TextProperty, "MyEntryName");
            var nameGrid = new Grid();
            Grid.SetRow(nameGrid, 1);
            nameGrid.Children.Add(nameLabel);

            var headerGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(headerGrid, 1);
            headerGrid.Children.Add(pictureArea);
            headerGrid.Children.Add(cameraGrid);
            headerGrid.Children.Add(nameGrid);

            // Separator
            var separator = new BoxView
            {
                Style = GetResource<Style>("ProfileBoxviewStyle")
            };
            var separatorGrid = new Grid();
            Grid.SetRow(separatorGrid, 2);
            separatorGrid.Children.Add(separator);

            // Name input
            var nameIcon = new Label
            {
                FontSize = 30,
                TextColor = GetResource<Color>("IconOrangeColor"),
                FontFamily = "Usericons",
                Text = "\uDB80\uDC13"
            };
            var editTap = new TapGestureRecognizer();
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, "UserProfileUpdate");
            var editIcon = new Label
            {
                FontSize = 30,
                TextColor = GetResource<Color>("IconOrangeColor"),
                FontFamily = "Usericons",
                Text = "\uDB80\uDD2C"
            };
            editIcon.GestureRecognizers.Add(editTap);
            var nameEntry = new Entry
            {
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                TextColor = GetResource<Color>("BlackColor"),
                Placeholder = "Enter Name"
            };
            nameEntry.SetBinding(Entry.TextProperty, "MyEntryName");
            var nameInputLayout = new SfTextInputLayout
            {
                ContainerType = ContainerType.Filled,
                FocusedColor = Color.Black,
                LeadingViewPosition = ViewPosition.Inside,
                LeadingView = nameIcon,
                TrailingView = editIcon,
                InputView = nameEntry
            };
            var nameInputGrid = new Grid { HeightRequest = 60 };
            nameInputGrid.Children.Add(nameInputLayout);

            // E-mail
            var emailLabel = CreateMenuLabel(null);
            emailLabel.SetBinding(Label.TextProperty, "MyEmail");
            var emailContent = CreateMenuGrid();
            emailContent.Children.Add(CreateMenuIcon("\uDB80\uDDF0", LayoutOptions.CenterAndExpand));
            emailContent.Children.Add(emailLabel);
            var emailRow = CreateMenuRow(1, emailContent);

            // My ads
            var adsContent = CreateMenuGrid();
            AddTapCommand(adsContent, "MyAdsCommand");
            adsContent.Children.Add(CreateMenuIcon("\uDB80\uDC1A", LayoutOptions.CenterAndExpand));
            adsContent.Children.Add(CreateMenuLabel("My Ads"));
            var adsRow = CreateMenuRow(2, adsContent);

            // Terms and policy
            var privacyContent = CreateMenuGrid();
            AddTapCommand(privacyContent, "PrivacyCommand");
            privacyContent.Children.Add(CreateMenuIcon("\uDB80\uDEFD", LayoutOptions.CenterAndExpand));
            privacyContent.Children.Add(CreateMenuLabel("Terms And Policy"));
            var privacyRow = CreateMenuRow(3, privacyContent);

            // Sign out
            var signOutContent = CreateMenuGrid();
            signOutContent.ColumnSpacing = 0;
            AddTapCommand(signOutContent, "SignOutCommand");
            signOutContent.Children.Add(CreateMenuIcon("\uDB80\uDF43", LayoutOptions.Center));
            signOutContent.Children.Add(CreateMenuLabel("Log Out"));
            var signOutRow = CreateMenuRow(4, signOutContent);
            signOutRow.Margin = new Thickness(0, 0, 0, 15);

            var menuGrid = new Grid
            {
                Margin = new Thickness(0, 30, 0, 0),
                RowSpacing = 20,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(menuGrid, 3);
            menuGrid.Children.Add(nameInputGrid);
            menuGrid.Children.Add(emailRow);
            menuGrid.Children.Add(adsRow);
            menuGrid.Children.Add(privacyRow);
            menuGrid.Children.Add(signOutRow);

            var mainGrid = new Grid
            {
                Margin = new Thickness(10),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            mainGrid.Children.Add(titleGrid);
            mainGrid.Children.Add(headerGrid);
            mainGrid.Children.Add(separatorGrid);
            mainGrid.Children.Add(menuGrid);

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = mainGrid
            };

            GridUIContent = new StackLayout { IsVisible = false };
            GridUIContent.Children.Add(scrollView);

            // Loading overlay
            listbusyindicator = new SfBusyIndicator
            {
                AnimationType = AnimationTypes.CircularMaterial,
                ViewBoxWidth = 50,
                ViewBoxHeight = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = GetResource<Color>("IconOrangeColor")
            };
            IndictorGrid = new Grid
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(239, 239, 239)
            };
            IndictorGrid.Children.Add(listbusyindicator);

            var rootGrid = new Grid();
            rootGrid.Children.Add(GridUIContent);
            rootGrid.Children.Add(IndictorGrid);
            Content = rootGrid;
        }

        private static T GetResource<T>(string key)
        {
            // Throws if the key is missing from the application resources or holds another type,
            // since there is no fallback value.
            return (T)Application.Current.Resources[key];
        }

        private static Grid CreateMenuRow(int row, Grid content)
        {
            var frame = new Frame
            {
                HeightRequest = 80,
                HasShadow = false,
                BackgroundColor = GetResource<Color>("WhiteColor"),
                CornerRadius = 10
            };
            ShadowEffect.SetColor(frame, Color.FromRgb(144, 144, 144));
            ShadowEffect.SetOffsetY(frame, 10);
            ShadowEffect.SetRadius(frame, 6);

            var rowGrid = new Grid { HeightRequest = 80 };
            Grid.SetRow(rowGrid, row);
            rowGrid.Children.Add(frame);
            rowGrid.Children.Add(content);
            return rowGrid;
        }

        private static Grid CreateMenuGrid()
        {
            // The star widths 0.015 and 0.085 split the row 15:85, so a 400-unit row gives the
            // icon column 60 and the label column 340.
            return new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.015, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.085, GridUnitType.Star) }
                }
            };
        }

        private static void AddTapCommand(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
        }

        private static Image CreateMenuIcon(string glyph, LayoutOptions horizontalOptions)
        {
            return new Image
            {
                HeightRequest = 30,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = new FontImageSource
                {
                    Color = GetResource<Color>("IconOrangeColor"),
                    FontFamily = "Usericons",
                    Glyph = glyph
                }
            };
        }

        private static Label CreateMenuLabel(string text)
        {
            var label = new Label
            {
                Style = GetResource<Style>("ProfileStyleLabel7")
            };
            if (text != null)
                label.Text = text;
            Grid.SetColumn(label, 1);
            return label;
        }
    }
}
