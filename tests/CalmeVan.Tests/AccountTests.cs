/*
 * Drives the app's account popup end to end: signing up, signing in, resetting a forgotten
 * password through a mailed code, switching panels and closing stacked popups. Each test starts
 * through Open, acts with the fixture's Do commands, reads app state through Get and waits with
 * Until. It then checks the lines the app printed after a Mark, such as alerts, mails and loading
 * messages. Owners and their reset codes live in the fixture's shared Store, which these tests
 * read and seed only under its lock.
 */
using System;
using System.Linq;
using CalmeVan.ViewModel.ProfilePopUpViewModel;
using CalmeVan.Views.AdsPost;
using CalmeVan.Views.Profile;
using CalmeVanApi;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static CalmeVan.Tests.AppFixture;

namespace CalmeVan.Tests
{
    /// <summary>
    /// The collection attribute makes every test here share one AppFixture with the other "App"
    /// tests and keeps xUnit from running them in parallel.
    /// </summary>
    [Collection("App")]
    public class AccountTests
    {
        private readonly AppFixture app;

        public AccountTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Reads the popup stack through Get, as every read of app state in these tests does.
        /// </summary>
        private static int Popups => Get(() => PopupNavigation.Instance.PopupStack.Count);

        /// <summary>
        /// Last throws if no ProfilePopUpPage is on the stack, so call this only while the popup is
        /// open.
        /// </summary>
        private static ProfilePopUpViewModel Model => Get(() => (ProfilePopUpViewModel)PopupNavigation.Instance.PopupStack.OfType<ProfilePopUpPage>().Last().BindingContext);

        /// <summary>
        /// Keeps the first 8 of the 32 hex digits of a new Guid, so each test gets an address the
        /// shared store is unlikely to hold yet.
        /// </summary>
        private static string NewEmail() => "acct" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";

        // A fresh app with the sign-in/sign-up popup opened by the Profile tab.
        private void Open(bool signIn = false)
        {
            app.Start();
            Do("tab", "Profile");
            Until(() => PopupNavigation.Instance.PopupStack.OfType<ProfilePopUpPage>().Any(), "the popup");
            if (signIn)
            {
                // Tapping Mysigin moves to the sign-in panel, where SignIn's SignInEmail and
                // SignInPassword fields live.
                Do("tap", "Mysigin");
            }
        }

        private string Owner(string password)
        {
            var email = NewEmail();
            // The owner is added straight to the store, with Id equal to the address, so the app
            // finds it without a sign-up.
            lock (app.Store)
            {
                app.Store.Owners.Add(new Owner { Id = email, Email = email, Password = password });
            }
            return email;
        }

        private int Code(string email)
        {
            lock (app.Store)
            {
                // FindOwner giving null would throw here; the value changes with each send or
                // resend, so read it again after one.
                return app.Store.FindOwner(email).RegeneratedOTP;
            }
        }

        private void SignIn(string email, string password, string outcome)
        {
            // The mark is taken before typing, so Printed only matches output from this attempt,
            // such as an alert line or "loading hidden" on success.
            var mark = Mark;
            Do("type", "SignInEmail " + email);
            Do("type", "SignInPassword " + password);
            Do("tap", "Sign In");
            Printed(mark, outcome);
        }

        [Fact]
        public void SignUpCreatesTheAccountSavesTheUserAndClosesThePopups()
        {
            Open();
            var email = NewEmail().Replace(".com", ".info");
            var mark = Mark;
            Do("type", "SignUpEmail " + email.ToUpper());
            Do("type", "SignUpPassword secret1");
            Do("tap", "Sign Up");
            Printed(mark, "alert: Congratulation: Account successfully signed up");
            Until(() => PopupNavigation.Instance.PopupStack.Count == 0, "the popups to close");
            Assert.Equal(email, Get(() => Preferences.Get("Myemail", "")));
            Assert.True(Get(() => Preferences.Get("IsLoggedIn", false)));
            lock (app.Store)
            {
                Assert.Equal("secret1", app.Store.FindOwner(email).Password);
            }
        }

        [Fact]
        public void SignUpRefusesAMalformedOrKnownEmail()
        {
            Open();
            // An address without a dot after the "@" shows the validation label and keeps the
            // sign-up button disabled.
            Do("type", "SignUpEmail sita@example");
            Do("type", "SignUpPassword secret1");
            Assert.Contains("Label: Enter Valid Email Address", Show());
            Assert.False(Model.Mysignupbutton);
            var mark = Mark;
            // This address is expected to be registered already in the fixture's store, so the
            // popup stays open and no login is saved.
            Do("type", "SignUpEmail sita@example.com");
            Do("tap", "Sign Up");
            Printed(mark, "alert: Alert: This email is already registered");
            Assert.Equal(1, Popups);
            Assert.False(Get(() => Preferences.ContainsKey("IsLoggedIn")));
        }

        [Fact]
        public void SignInOpensPostAdsAndRefusesAWrongPasswordOrEmptyFields()
        {
            Open(signIn: true);
            var mark = Mark;
            // With both fields empty, the email check fails first.
            Do("tap", "Sign In");
            Printed(mark, "alert: Error: Please Enter Your Valid Email");
            SignIn("ram@example.com", "ram00000", "alert: Error: Incorrect email or password");
            Assert.Equal(1, Popups);
            // The mixed-case address signs in as the lower-case owner, and the saved Myemail is
            // lower case.
            SignIn("Ram@Example.com", "ram12345", "loading hidden");
            Until(() => ((Shell)Application.Current.MainPage).CurrentPage is AdsPostPage, "the Post Ads tab");
            Assert.Equal(0, Popups);
            Assert.Equal("ram@example.com", Get(() => Preferences.Get("Myemail", "")));
        }

        [Fact]
        public void ForgotPasswordSetsTheNewPasswordWithTheMailedCode()
        {
            var email = Owner("old12345");
            Open(signIn: true);
            Do("tap", "Forgot password");
            Assert.Contains("Label: Forgot Password", Show());
            var mark = Mark;
            Do("type", "ForgotEmail " + email);
            Do("tap", "Send Code");
            Printed(mark, $"mail to {email}: code ");
            // The mailed code must equal the one the store holds, read after the mark.
            Assert.Contains($"mail to {email}: code {Code(email)}", Output.Substring(mark));
            Until(() => Model.OTPOperation, "the code step");
            var first = Code(email);
            mark = Mark;
            Do("tap", "Resend code");
            Printed(mark, $"mail to {email}: code {Code(email)}");
            var second = Code(email);
            mark = Mark;
            // A surely wrong code: if the resend repeated the first code, first % 9000 + 1000
            // gives a different four-digit value (4321 gives 5321, 9500 gives 1500); otherwise the
            // stale first code is used.
            Do("type", "OTPPin " + (second == first ? (first % 9000) + 1000 : first));
            Printed(mark, "alert: Error: Please Enter valid OTP");
            Do("type", "OTPPin " + second);
            Until(() => Model.ConfirmPasswordVisible, "the new-password step");
            // The new password contains "+" and "&" to check that they survive the request; the
            // differing confirmation must show the mismatch label before anything is sent.
            Do("type", "NewPassword new+12&45");
            Do("type", "ConfirmPassword new54321");
            Do("tap", "Set Password");
            Assert.Contains("Label: Please Enter the Same Password", Show());
            mark = Mark;
            Do("type", "ConfirmPassword new+12&45");
            Do("tap", "Set Password");
            Printed(mark, "alert: Alert: Password changed successfully");
            Until(() => Model.MyGrid, "the sign-in panel");
            // After the change, the old password is refused and only the new one signs in.
            SignIn(email, "old12345", "alert: Error: Incorrect email or password");
            SignIn(email, "new+12&45", "loading hidden");
            Until(() => PopupNavigation.Instance.PopupStack.Count == 0, "the popups to close");
        }

        [Fact]
        public void ForgotPasswordStepsGoBackAndReopenAtTheSavedStep()
        {
            var email = Owner("back1234");
            Open(signIn: true);
            Do("tap", "Forgot password");
            // Each back press closes the popup, and reopening the Profile tab must show the step
            // it was left at, not the sign-in panel.
            Do("back");
            Do("tab", "Profile");
            Until(() => Popups == 1 && Model.ForgetPasswordVisbile && !Model.MyGrid, "the e-mail step again");
            Do("type", "ForgotEmail " + email);
            Do("tap", "Send Code");
            Until(() => Model.OTPOperation, "the code step");
            Do("back");
            Do("tab", "Profile");
            Until(() => Popups == 1 && Model.OTPOperation && !Model.MyGrid, "the code step again");
            var mark = Mark;
            Do("tap", "Resend code");
            Printed(mark, $"mail to {email}: code {Code(email)}");
            Do("type", "OTPPin " + Code(email));
            Until(() => Model.ConfirmPasswordVisible, "the new-password step");
            Do("back");
            Do("tab", "Profile");
            Until(() => Popups == 1 && Model.ConfirmPasswordVisible && !Model.MyGrid, "the new-password step again");
            // The popup's own Back button steps back one panel at a time: from new password to
            // sign-in, and from code to e-mail to sign-in.
            Do("tap", "Back");
            Assert.True(Model.MyGrid && !Model.ConfirmPasswordVisible);
            Do("tap", "Mysigin");
            Do("tap", "Forgot password");
            Do("type", "ForgotEmail " + email);
            Do("tap", "Send Code");
            Until(() => Model.OTPOperation, "the code step");
            Do("tap", "Back");
            Assert.True(Model.ForgetPasswordVisbile && !Model.OTPOperation);
            Do("tap", "Back");
            Assert.True(Model.MyGrid && !Model.ForgetPasswordVisbile);
        }

        [Fact]
        public void TheTapAndTheSignUpMessageSwitchPanels()
        {
            Open();
            var shown = Show();
            Assert.Contains("Label Mysigin: SignIn", shown);
            Assert.Contains("SignUpEmail", shown);
            Assert.DoesNotContain("SignInEmail", shown);
            Assert.DoesNotContain("ForgetPasswordVisible", shown);
            Do("tap", "Mysigup");
            shown = Show();
            Assert.Contains("Label Mysigin: SignUp", shown);
            Assert.Contains("Label Mysigup: SignIn", shown);
            Assert.Contains("SignInEmail", shown);
            Assert.Contains("Label ForgetPasswordVisible: Forgot password", shown);
            Assert.DoesNotContain("SignUpEmail", shown);
            // A "SignUp" message with null arguments must bring back the sign-up panel and hide
            // the forgot-password link.
            Run(() => MessagingCenter.Send<object, object>(this, "SignUp", null));
            shown = Show();
            Assert.Contains("Label Mysigin: SignIn", shown);
            Assert.Contains("SignUpEmail", shown);
            Assert.DoesNotContain("ForgetPasswordVisible", shown);
        }

        [Fact]
        public void CloseButtonPopsEveryPopup()
        {
            Open();
            Do("tab", "Post Ads");
            // Opening Post Ads while signed out pushes a second popup over the first; CloseButton
            // must pop both.
            Until(() => Popups == 2, "a second popup");
            Do("tap", "CloseButton");
            Until(() => PopupNavigation.Instance.PopupStack.Count == 0, "the popups to close");
        }
    }
}
