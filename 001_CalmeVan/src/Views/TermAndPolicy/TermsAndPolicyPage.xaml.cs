/*
 * Shows the terms and policy page from its compiled XAML, and goes back to the previous page when
 * its image button is clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.TermAndPolicy
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndPolicyPage : ContentPage
    {
        public TermsAndPolicyPage()
        {
            InitializeComponent();
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Pops the stack of the app's main page, not this page's own Navigation property.
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
