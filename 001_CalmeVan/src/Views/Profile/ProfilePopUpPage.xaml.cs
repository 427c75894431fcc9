/*
 * A popup page that switches between sign-in and sign-up panels with a sliding pair of buttons,
 * driven by taps and by "SignUp" messages. On appearing it reads the "CurrentPage" preference and
 * sets view-model flags that choose a sub-step: forgot password, OTP or confirm password. Closing
 * the page, or clicking the image button, pops every popup still on the stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalmeVan.ViewModel.ProfilePopUpViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace CalmeVan.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePopUpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private ProfilePopUpViewModel profilePopUpViewModel;
        /// <summary>
        /// Switch state. "Day" shows VisibleSignUp with the labels SignIn/SignUp. "Month" shows
        /// VisibleSignin and ForgetPasswordVisible with the labels swapped. PerformAnimation flips
        /// between the two states.
        /// </summary>
        private string clicked;
        int ptofilecount;
        public ProfilePopUpPage()
        {
            clicked = "Day";
            InitializeComponent();
            // The view model is kept in a field so that OnAppearing and the PIN handler can set
            // its flags and call it.
            BindingContext = profilePopUpViewModel= new ProfilePopUpViewModel();
            VisibleOperation();
            // A "SignUp" message from any sender flips the switch exactly as a tap does. It moves
            // to whichever state is not current, not to a fixed one.
            MessagingCenter.Subscribe<object, object>(this, "SignUp", (newsender, args) => {
                PerformAnimation();
            });
        }
        /// <summary>
        /// Puts the page into the "Day" state and slides the buttons to -20/20. The inner check
        /// always holds because clicked was just set.
        /// </summary>
        private void VisibleOperation()
        {
            VisibleSignin.IsVisible = false;
            VisibleSignUp.IsVisible = true;
            ForgetPasswordVisible.IsVisible = false;
            Mysigin.Text = "SignIn";
            Mysigup.Text = "SignUp";
            clicked = "Day";
            Mysecondbutton.BackgroundColor = Color.FromHex("#fa6f52");
            Mysigup.TextColor = Color.White;
            // The TranslateTo calls are not awaited, so the 1500 ms slides run while the
            // constructor carries on.
            Mysecondbutton.TranslateTo(-20, 0, 1500, Easing.Linear);
            Myfirstbutton.TranslateTo(20, 0, 1500, Easing.Linear);
            if (clicked == "Day")
            {
                VisibleSignin.IsVisible = false;
                VisibleSignUp.IsVisible = true;
                ForgetPasswordVisible.IsVisible = false;
            }
        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
           PerformAnimation();
        }
        private void PerformAnimation()
        {
            // From "Day" the buttons slide apart to -115/115 and the labels swap. From "Month"
            // they slide back to -20/20.
            if (clicked == "Day")
            {
                Mysigin.Text = "SignUp";
                Mysigup.Text = "SignIn";
                clicked = "Month";
                Mysecondbutton.TranslateTo(-115, 0, 1500, Easing.Linear);
                Myfirstbutton.TranslateTo(115, 0, 1500, Easing.Linear);
                if (clicked == "Month")
                {
                    VisibleSignin.IsVisible = true;
                    VisibleSignUp.IsVisible = false;
                    ForgetPasswordVisible.IsVisible = true;
                }
            }
            else
            {
                Mysigin.Text = "SignIn";
                Mysigup.Text = "SignUp";
                clicked = "Day";
                Mysecondbutton.TranslateTo(-20, 0, 1500, Easing.Linear);
                Myfirstbutton.TranslateTo(20, 0, 1500, Easing.Linear);
                if (clicked == "Day")
                {
                    VisibleSignin.IsVisible = false;
                    VisibleSignUp.IsVisible = true;
                    // Only this branch resets the button colours. Going to "Month" leaves the
                    // colours as they were.
                    Myfirstbutton.BackgroundColor = Color.FromHex("#FFFFFF");
                    Mysecondbutton.BackgroundColor = Color.FromHex("#fa6f52");
                    Mysigup.TextColor = Color.White;
                    ForgetPasswordVisible.IsVisible = false;
                }

            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // All three sub-step flags are cleared first, so only the step named by the preference
            // ends up visible.
            A1.IsVisible = false;
            B1.IsVisible = false;
            C1.IsVisible = false;
            profilePopUpViewModel.ForgetPasswordVisbile = false;
            profilePopUpViewModel.OTPOperation = false;
            profilePopUpViewModel.ConfirmPasswordVisible = false;
            if (Preferences.ContainsKey("CurrentPage"))
            {
                // "B" shows forgot password, "C" shows OTP and "D" shows confirm password, each
                // also hiding MyGrid. Any other value, or a missing key, leaves all three flags
                // false and MyGrid unchanged.
                var www = Preferences.Get("CurrentPage", " ");
                if(www== "B")
                {
                    profilePopUpViewModel.ForgetPasswordVisbile = true;
                    profilePopUpViewModel.MyGrid = false;
                }
                else if(www== "C")
                {
                    profilePopUpViewModel.OTPOperation = true;
                    profilePopUpViewModel.MyGrid = false;
                    profilePopUpViewModel.ForgetPasswordVisbile = false;
                }
                else if(www== "D")
                {
                    profilePopUpViewModel.ConfirmPasswordVisible = true;
                    profilePopUpViewModel.MyGrid = false;
                    profilePopUpViewModel.ForgetPasswordVisbile = false;
                    profilePopUpViewModel.OTPOperation = false;
                }
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The stack is checked before popping, so nothing is called when no popup is open.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAllAsync(true);
            }
        }
        private void PINView_PINEntryCompleted(object sender, XFPINView.Helpers.PINCompletedEventArgs e)
        {
            // When the PIN view reports a complete entry, the view model takes over.
            profilePopUpViewModel.GetOPTPinOperation();
        }
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // The counter is back at 0 after each click, so every click clears a non-empty popup
            // stack.
            if (ptofilecount == 0)
            {
                ptofilecount++;
                ptofilecount = 0;
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAllAsync(true);
                }
            }
        }
    }
}
