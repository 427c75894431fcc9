/*
 * Adds to the profile popup page a handler that calls PerformAnimation.
 */
using Xamarin.Essentials;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.Profile
{
    public partial class ProfilePopUpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Both parameters are unused, so every call behaves the same whatever sender or arguments
        /// are passed.
        /// </summary>
        private void ex(object newsender, object args)
        {
            PerformAnimation();
        } 
    }
}
