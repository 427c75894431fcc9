// Stand-in for Syncfusion.SfRotator.XForms: a picture rotator; it builds one view per item from
// its ItemTemplate (through BindableLayout), so the item views exist without a renderer.
using System.Collections;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    public enum NavigationDirection
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Only Top and Right are defined here, while the Syncfusion enum also has Bottom and Left.
    /// </summary>
    public enum NavigationStripPosition
    {
        Top,
        Right
    }

    public class SfRotator : StackLayout
    {
        public static readonly BindableProperty NavigationDirectionProperty =
            BindableProperty.Create(nameof(NavigationDirection), typeof(NavigationDirection), typeof(SfRotator), NavigationDirection.Horizontal);

        public static readonly BindableProperty NavigationStripPositionProperty =
            BindableProperty.Create(nameof(NavigationStripPosition), typeof(NavigationStripPosition), typeof(SfRotator), NavigationStripPosition.Top);

        public static readonly BindableProperty SelectedDotColorProperty =
            BindableProperty.Create(nameof(SelectedDotColor), typeof(Color), typeof(SfRotator), Color.Default);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfRotator), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(b, (DataTemplate)n));

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(b, (IEnumerable)n));

        public SfRotator()
        {
            SyncfusionLicenseProvider.ValidateLicense();
        }

        public NavigationDirection NavigationDirection
        {
            get { return (NavigationDirection)GetValue(NavigationDirectionProperty); }
            set { SetValue(NavigationDirectionProperty, value); }
        }

        public NavigationStripPosition NavigationStripPosition
        {
            get { return (NavigationStripPosition)GetValue(NavigationStripPositionProperty); }
            set { SetValue(NavigationStripPositionProperty, value); }
        }

        public Color SelectedDotColor
        {
            get { return (Color)GetValue(SelectedDotColorProperty); }
            set { SetValue(SelectedDotColorProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
