// Stand-in for Xamarin.CommunityToolkit's ShadowEffect: attached shadow settings; nothing is drawn.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Effects
{
    public static class ShadowEffect
    {
        /// <summary>
        /// These attached properties have no change handler, so setting one adds no effect to the
        /// element; the toolkit's ShadowEffect attaches its shadow effect to the element when one
        /// is set.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Color.Default);

        public static readonly BindableProperty OffsetYProperty =
            BindableProperty.CreateAttached("OffsetY", typeof(double), typeof(ShadowEffect), 0d);

        public static readonly BindableProperty RadiusProperty =
            BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), 0d);

        public static Color GetColor(BindableObject element) => (Color)element.GetValue(ColorProperty);

        public static void SetColor(BindableObject element, Color value) => element.SetValue(ColorProperty, value);

        public static double GetOffsetY(BindableObject element) => (double)element.GetValue(OffsetYProperty);

        public static void SetOffsetY(BindableObject element, double value) => element.SetValue(OffsetYProperty, value);

        public static double GetRadius(BindableObject element) => (double)element.GetValue(RadiusProperty);

        public static void SetRadius(BindableObject element, double value) => element.SetValue(RadiusProperty, value);
    }
}
