/*
 * Builds, in code, the item template for a list of photos: each item shows its image, a spinner
 * while that image loads, and a Delete button in the bottom-right corner. Converters, styles and
 * colors come from a helper that looks in the page's resources first and then in the
 * application's. Bindings inside the template read each item's PhotoPath. The delete tap instead
 * reads the DeleteImage command from Mycarouselviewdata's binding context and passes it the tapped
 * item.
 */
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using FFImageLoading.Work;
using Syncfusion.SfBusyIndicator.XForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.AdsPost
{
    public partial class AdsPostPage : ContentPage
    {
        /// <summary>
        /// Returns the page-level entry when the key is present; otherwise the application
        /// dictionary's indexer is used, which throws if the key is missing there too.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateAdsImageTemplate()
        {
            // The factory runs once for each item view, so every item gets its own controls and
            // repeats these resource lookups.
            return new DataTemplate(() =>
            {
                var rootGrid = new Grid();

                var Myimage = new CachedImage
                {
                    StyleId = "Myimage",
                    CacheType = CacheType.All,
                    LoadingPriority = LoadingPriority.Highest,
                    CacheDuration = TimeSpan.FromDays(3000),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true
                };
                // The resource must be an IValueConverter or this cast throws while the item is
                // being created.
                Myimage.SetBinding(CachedImage.SourceProperty,
                    new Binding("PhotoPath", converter: (IValueConverter)GetStaticResource("MyImageByteConverter")));
                rootGrid.Children.Add(Myimage);

                var listbusyindicator = new SfBusyIndicator
                {
                    StyleId = "listbusyindicator",
                    AnimationType = (AnimationTypes)17,
                    ViewBoxWidth = 50,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    ViewBoxHeight = 50,
                    TextColor = (Color)GetStaticResource("IconOrangeColor")
                };
                // Both bindings take the image as their source, so the spinner spins and shows
                // only while that item's image is loading.
                listbusyindicator.SetBinding(SfBusyIndicator.IsBusyProperty, new Binding("IsLoading", source: Myimage));
                listbusyindicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", source: Myimage));
                rootGrid.Children.Add(listbusyindicator);

                // Added last to rootGrid, this holder draws above the image and spinner; End
                // alignment and the margin keep it 10 units from the bottom and right edges.
                var deleteHolder = new Grid
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 10, 10)
                };

                var deleteFrame = new Frame
                {
                    HasShadow = false,
                    Style = (Style)GetStaticResource("UserAdsPostFrameStyle5")
                };

                var deleteGrid = new Grid();
                // Star widths are proportional, so 0.07 and 0.03 split the width 7:3 between the
                // label and the icon.
                deleteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.07, GridUnitType.Star) });
                deleteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.03, GridUnitType.Star) });

                var deleteTap = new TapGestureRecognizer();
                // The item's own binding context holds only the photo, so the command is taken
                // from Mycarouselviewdata's binding context; the "." parameter hands the tapped
                // photo to it.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteImage", source: Mycarouselviewdata));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // Attaching the tap to the grid makes both the label and the icon respond.
                deleteGrid.GestureRecognizers.Add(deleteTap);

                var deleteLabel = new Label
                {
                    Text = "Delete",
                    Style = (Style)GetStaticResource("UserAdsPostLabelStyle3")
                };
                deleteGrid.Children.Add(deleteLabel);

                var deleteIcon = new Image
                {
                    BackgroundColor = Color.Transparent,
                    Source = new FontImageSource
                    {
                        Color = (Color)GetStaticResource("Gray"),
                        Size = 10,
                        FontFamily = "Usericons",
                        Glyph = "\uDB80\uDDB4"
                    }
                };
                // The icon goes in column 1, after the label, which stays in the default column 0.
                Grid.SetColumn(deleteIcon, 1);
                deleteGrid.Children.Add(deleteIcon);

                deleteFrame.Content = deleteGrid;
                deleteHolder.Children.Add(deleteFrame);
                rootGrid.Children.Add(deleteHolder);

                return rootGrid;
            });
        }
    }
}
