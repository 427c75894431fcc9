/*
 * Android renderer for `BorderlessEditor`. After the base renderer creates the native text view,
 * it removes that view's background, copies the element's `Placeholder` into the native hint, and
 * sets black text with a gray hint.
 */
using System;
using CalmeVan.CustomControl;
using CalmeVan.Droid.BorderlessRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderlessEditor), typeof(BorderLessEditorRenderer))]
namespace CalmeVan.Droid.BorderlessRenderer
{
    public class BorderLessEditorRenderer : EditorRenderer
    {
        public BorderLessEditorRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            // Styling runs only when no previous element was attached, so each native control is
            // set up once. Any exception thrown while styling is caught and dropped.
            if (e.OldElement == null)
            {
                try
                {
                    // Clearing the background drawable removes the default Android underline and
                    // frame.
                    Control.Background = null;
                    var entry = (BorderlessEditor)Element;
                    Control.Hint = entry.Placeholder;
                    Control.SetTextColor(Android.Graphics.Color.Black);
                    Control.SetHintTextColor(Android.Graphics.Color.Gray);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
