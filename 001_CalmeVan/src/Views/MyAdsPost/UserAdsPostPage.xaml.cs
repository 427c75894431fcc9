/*
 * Page whose view binds to a MyAdsPostViewModelClass, and which takes itself off the navigation
 * stack when its image button is clicked.
 */
using CalmeVan.ViewModel.MyAds;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.MyAdsPost
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAdsPostPage : ContentPage
    {
        MyAdsPostViewModelClass myAdsPostViewModelClass;
        int MyAdsCounts;
        public UserAdsPostPage()
        {
            InitializeComponent();
                // The same view model instance is kept in the field and set as the binding
                // context, and it is given this page's Navigation.
                this.BindingContext = myAdsPostViewModelClass = new MyAdsPostViewModelClass(this.Navigation);
            
        }
        async void ImageButton_Clicked(System.Object sender, System.EventArgs e)
        {
           
            if (MyAdsCounts == 0)
            {
                // MyAdsCounts is 1 only while RemovePage runs and is reset to 0 afterwards.
                MyAdsCounts++;
                Navigation.RemovePage(this);
                MyAdsCounts = 0;
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
