/*
 * Popup announcing an update: it shows the installed version and, when its button is pressed,
 * closes itself and opens the download URL saved in preferences for the running platform.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace CalmeVan.Views.UpdateAvailable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAvailablePage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public UpdateAvailablePage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates VersionText from the XAML.
            VersionText.Text = "V " + VersionTracking.CurrentVersion;
        }
        
        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // Not awaited, so the browser launch starts while the popup is still closing.
            PopupNavigation.Instance.PopAsync(true);
            // Platforms other than Android and iOS only close the popup.
            if (Device.RuntimePlatform == "Android")
            {
                await Xamarin.Essentials.Browser.OpenAsync(Preferences.Get("AndroidUrl", ""), BrowserLaunchMode.SystemPreferred);
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                await Xamarin.Essentials.Browser.OpenAsync(Preferences.Get("IosdUrl", ""), BrowserLaunchMode.SystemPreferred);
            }

          
        }
       
       
    }
}
