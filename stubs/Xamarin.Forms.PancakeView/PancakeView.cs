// Stand-in for Xamarin.Forms.PancakeView: a content view with rounded corners and a border;
// nothing is drawn, the content is a real child.
using Xamarin.Forms;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null);

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Border Border
        {
            get { return (Border)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }
    }

    /// <summary>
    /// Only Color and Thickness exist here; the library's Border also has a dash pattern and
    /// drawing style.
    /// </summary>
    public class Border
    {
        public Color Color { get; set; }

        public int Thickness { get; set; }
    }

    public class DashPattern
    {
        public DashPattern(params int[] pattern)
        {
            Pattern = pattern;
        }

        public int[] Pattern { get; }
    }
}
