/*
 * Android renderer for `BorderlessEntry`. It takes the native text field from the base renderer,
 * clears its background, shows the element's `Placeholder` as the hint, and fixes the text to
 * black and the hint to gray.
 */
using CalmeVan.CustomControl;
using CalmeVan.Droid.BorderlessRenderer;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderlessEntry), typeof(BorderlessEntryRenderer))]
namespace CalmeVan.Droid.BorderlessRenderer
{
    public class BorderlessEntryRenderer : EntryRenderer
    {
        public BorderlessEntryRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Only the first attachment is styled.
            if(e.OldElement == null)
            {
                Control.Background = null;
                // This cast depends on the `ExportRenderer` registration binding this renderer to
                // `BorderlessEntry` elements.
                var entry = (BorderlessEntry)Element;
                Control.Hint = entry.Placeholder;
                Control.SetTextColor(Android.Graphics.Color.Black);
                Control.SetHintTextColor(Android.Graphics.Color.Gray);
            }
        }

    }
}
