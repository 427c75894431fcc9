// Stand-in for Rg.Plugins.Popup (Rg.Plugins.Popup.Pages.PopupPage): a page shown above the current page.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}
