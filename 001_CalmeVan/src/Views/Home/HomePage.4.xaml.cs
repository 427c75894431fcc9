/*
 * Builds a list item template that shows a product image bound to "imageURl", with a busy
 * indicator tied to that image's loading state. The indicator and image share one grid, which is
 * wrapped in another grid. The indicator's text color comes from the page's resources, or from the
 * application's if the page lacks it.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using CalmeVan.Conveter;
using CalmeVan.Services;
using Xamarin.Essentials;
using CalmeVan.CustomControl;
using Syncfusion.SfBusyIndicator.XForms;

namespace CalmeVan.Views.Home
{
    public partial class HomePage : ContentPage
    {
        private DataTemplate CreateProductImageTemplate()
        {
            // The factory runs once per item, so each item gets its own image and indicator.
            return new DataTemplate(() =>
            {
                var outerGrid = new Grid();
                var innerGrid = new Grid();

                var myimage = new Image
                {
                    StyleId = "Myimage",
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Aspect = Aspect.Fill
                };
                myimage.SetBinding(Image.SourceProperty, "imageURl");

                var listbusyindicator = new SfBusyIndicator
                {
                    StyleId = "listbusyindicator",
                    AnimationType = (AnimationTypes)17,
                    ViewBoxWidth = 50,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    ViewBoxHeight = 50
                };
                // The binding source is this item's image rather than the BindingContext, so the
                // indicator follows the image's IsLoading state.
                listbusyindicator.SetBinding(SfBusyIndicator.IsBusyProperty, new Binding("IsLoading", source: myimage));
                listbusyindicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", source: myimage));

                object iconOrangeColor;
                // Page resources come first; the application dictionary is searched only when the
                // page lacks the key.
                if (!Resources.TryGetValue("IconOrangeColor", out iconOrangeColor) && Application.Current != null)
                    Application.Current.Resources.TryGetValue("IconOrangeColor", out iconOrangeColor);
                // If neither dictionary holds a Color under the key, TextColor keeps its default.
                if (iconOrangeColor is Color)
                    listbusyindicator.TextColor = (Color)iconOrangeColor;

                // Later children draw on top, so the image covers the indicator in the shared
                // cell.
                innerGrid.Children.Add(listbusyindicator);
                innerGrid.Children.Add(myimage);
                outerGrid.Children.Add(innerGrid);
                return outerGrid;
            });
        }
    }
}
