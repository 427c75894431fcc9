// Stand-in for MagicGradients: a gradient view masked by text; nothing is drawn.
using Xamarin.Forms;
using MagicGradients.Masks;

[assembly: XmlnsDefinition("http://magic.com/schemas/gradients", "MagicGradients")]

namespace MagicGradients
{
    public class GradientView : View
    {
        public TextMask Mask { get; set; }
    }
}

namespace MagicGradients.Masks
{
    public enum ClipMode
    {
        Include
    }

    public class TextMask
    {
        public string Text { get; set; }

        public ClipMode ClipMode { get; set; }

        public double FontSize { get; set; }

        public FontAttributes FontAttributes { get; set; }
    }
}
