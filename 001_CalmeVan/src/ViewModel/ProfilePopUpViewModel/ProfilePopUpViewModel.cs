/*
 * Drives a sign-in popup that switches between four panels: the sign-in/sign-up grid, a
 * forgot-password email form, an OTP entry form and a new-password form, each shown by MyGrid,
 * ForgetPasswordVisbile, OTPOperation or ConfirmPasswordVisible. Entry setters validate text as it
 * is typed and recompute the enable flags Mysignupbutton and MySetPasswordCommand. Password reset
 * runs from the email form through MyOTPOperation, then GetOPTPinOperation, then
 * SetNewPasswordOperation. Those steps pass the email between them through the "Myemail"
 * preference and record progress in the "CurrentPage" preference as "B", "C" and "D".
 * UserSignInCount acts as a busy guard, and every operation does nothing unless it is zero.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup;
using CalmeVan.Services;
using Plugin.Connectivity;
using Acr.UserDialogs;
using CalmeVan.Model.SignUP;
using CalmeVan.Model.CommonResponse;
using Xamarin.Essentials;
using CalmeVan.Model.Password;
using CalmeVan.Model.Profile;

namespace CalmeVan.ViewModel.ProfilePopUpViewModel
{
    public class ProfilePopUpViewModel : BindableObject
    {
        private string entryEmail;

        /// <summary>
        /// These flags hold the last validation results. evaluesaver tracks EntryEmail and
        /// cvaluesaver tracks EntryNewConfirmPass. pvaluesaver tracks whichever of EntryPassword
        /// and EntryNewPass was set most recently, because both setters write it.
        /// </summary>
        public bool evaluesaver { get; set; }
        public bool pvaluesaver { get; set; }
        public bool cvaluesaver { get; set; }
        /// <summary>
        /// The setter raises PropertyChanged even when the text is unchanged, then revalidates and
        /// recomputes Mysignupbutton. The value must not be null, because emailviladition passes it
        /// to Regex.IsMatch, which throws ArgumentNullException on null.
        /// </summary>
        public string EntryEmail
        {
            get => entryEmail;
            set
            {
                if (entryEmail != value)
                {
                    entryEmail = value;
                }
                OnPropertyChanged(nameof(EntryEmail));
                var e = emailviladition();
                evaluesaver = e;
                comparemethod();
            }
        }
        private string entryPassword;
        /// <summary>
        /// Only non-blank text is required here. The result feeds pvaluesaver and the sign-up
        /// button state.
        /// </summary>
        public string EntryPassword
        {
            get => entryPassword;
            set
            {
                if (entryPassword != value)
                {
                    entryPassword = value;
                }

                OnPropertyChanged(nameof(EntryPassword));
                var p = passwordvaidation();
                pvaluesaver = p;
                comparemethod();
            }
        }

        private string entryNewConfirmPass;
        /// <summary>
        /// Recomputes cvaluesaver and the set-password enable flag. Whether the two new passwords
        /// match is checked only later, in SetNewPasswordOperation.
        /// </summary>
        public string EntryNewConfirmPass
        {
            get => entryNewConfirmPass;
            set
            {
                if (entryNewConfirmPass != value)
                {
                    entryNewConfirmPass = value;
                }

                OnPropertyChanged(nameof(EntryNewConfirmPass));
                var p = passwordvalidCheck();
                cvaluesaver = p;
                Passwordcomparemethod();
            }
        }

        private string entryNewPass;
        /// <summary>
        /// Writes the same pvaluesaver as EntryPassword, so typing here also changes the flag that
        /// comparemethod reads for the sign-in grid.
        /// </summary>
        public string EntryNewPass
        {
            get => entryNewPass;
            set
            {
                if (entryNewPass != value)
                {
                    entryNewPass = value;
                }

                OnPropertyChanged(nameof(EntryNewPass));
                var p = passwordvalid();
                pvaluesaver = p;
                Passwordcomparemethod();
            }
        }

        private string passwordError;
        /// <summary>
        /// Sign-in and sign-up proceed only when this and EmailError are exactly "". The initial
        /// null blocks them until a password setter runs. The mismatch text written by
        /// SetNewPasswordOperation also blocks them until EntryPassword or EntryNewPass is set
        /// again.
        /// </summary>
        public string PasswordError
        {
            get => passwordError;
            set
            {
                if (passwordError != value)
                {
                    passwordError = value;

                }
                OnPropertyChanged(nameof(PasswordError));
            }
        }

        private string passwordErrors;
        /// <summary>
        /// Written only by passwordvalidCheck, which always sets it to "".
        /// </summary>
        public string PasswordErrors
        {
            get => passwordErrors;
            set
            {
                if (passwordErrors != value)
                {
                    passwordErrors = value;

                }
                OnPropertyChanged(nameof(PasswordErrors));
            }
        }
        private string emailError;

        /// <summary>
        /// Starts null, becomes "" only once a value matching the email pattern is set, and holds
        /// an error message after any non-matching value.
        /// </summary>
        public string EmailError
        {
            get => emailError;
            set
            {
                if (emailError != value)
                {
                    emailError = value;

                }
                OnPropertyChanged(nameof(EmailError));
            }
        }
        private string newPasswordError;

        public string NewPasswordError
        {
            get => newPasswordError;
            set
            {
                if (newPasswordError != value)
                {
                    newPasswordError = value;

                }
                OnPropertyChanged(nameof(NewPasswordError));
            }
        }

        private string entryPin;

        public string EntryPin
        {
            get => entryPin;
            set
            {
                if (entryPin != value)
                {
                    entryPin = value;
                }
                OnPropertyChanged(nameof(EntryPin));
            }
        }

        private bool mysignupbutton;
        /// <summary>
        /// Enables the sign-in/sign-up buttons and is true only while both evaluesaver and
        /// pvaluesaver are true.
        /// </summary>
        public bool Mysignupbutton
        {
            get => mysignupbutton;
            set
            {
                if (mysignupbutton != value)
                {
                    mysignupbutton = value;
                }
                OnPropertyChanged(nameof(Mysignupbutton));
            }
        }
        private bool mySetPasswordCommand;
        /// <summary>
        /// Although typed as a boolean, this is the set-password button's enable flag. It is true
        /// only while pvaluesaver and cvaluesaver are both true.
        /// </summary>
        public bool MySetPasswordCommand
        {
            get => mySetPasswordCommand;
            set
            {
                if (mySetPasswordCommand != value)
                {
                    mySetPasswordCommand = value;
                }
                OnPropertyChanged(nameof(MySetPasswordCommand));
            }
        }
        private bool oTPOperation;
        public bool OTPOperation
        {
            get => oTPOperation;
            set
            {
                if (oTPOperation != value)
                {
                    oTPOperation = value;
                }
                OnPropertyChanged(nameof(OTPOperation));
            }
        }
        private bool forgetPasswordVisbile;

        public bool ForgetPasswordVisbile
        {
            get => forgetPasswordVisbile;
            set
            {
                if (forgetPasswordVisbile != value)
                {
                    forgetPasswordVisbile = value;
                }
                OnPropertyChanged(nameof(ForgetPasswordVisbile));
            }
        }

        private bool confirmPasswordVisible;
        public bool ConfirmPasswordVisible
        {
            get => confirmPasswordVisible;
            set
            {
                if (confirmPasswordVisible != value)
                {
                    confirmPasswordVisible = value;
                }
                OnPropertyChanged(nameof(ConfirmPasswordVisible));
            }

        }
        /// <summary>
        /// Starts true so the sign-in/sign-up grid is the first panel shown. The navigation
        /// handlers switch panels by setting this and the other three visibility flags.
        /// </summary>
        private bool myGrid = true;
        public bool MyGrid
        {
            get => myGrid;
            set
            {
                if (myGrid != value)
                {
                    myGrid = value;
                }
                OnPropertyChanged(nameof(MyGrid));
            }
        }
        bool Myemail;
        bool MyPassword;
        /// <summary>
        /// Runs after every email or password change. For example, a valid email with an empty
        /// password leaves pvaluesaver false, so Mysignupbutton becomes false.
        /// </summary>
        void comparemethod()
        {
            if (pvaluesaver && evaluesaver)
            {
                Mysignupbutton = true;
            }
            else
            {
                Mysignupbutton = false;
            }
        }
        void Passwordcomparemethod()
        {
            if (pvaluesaver && cvaluesaver)
            {
                MySetPasswordCommand = true;
            }
            else
            {
                MySetPasswordCommand = false;
            }
        }
        bool emailviladition()
        {
            var email = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            if (!email.IsMatch(EntryEmail))
            {
                EmailError = "Enter Valid Email Address";
                return false;
            }
            else
            {
                EmailError = "";
                return true;
            }
        }

        /// <summary>
        /// Rejects only null, empty or whitespace-only text, with no length or character rules.
        /// PasswordError is cleared either way.
        /// </summary>
        bool passwordvaidation()
        {
            if (string.IsNullOrWhiteSpace(EntryPassword))
            {
                PasswordError = "";
                return false;
            }
            else
            {
                PasswordError = "";
                return true;
            }

        }
        /// <summary>
        /// Applies the same rule to EntryNewPass and also clears PasswordError, which removes the
        /// mismatch message written by SetNewPasswordOperation.
        /// </summary>
        bool passwordvalid()
        {
            if (string.IsNullOrWhiteSpace(EntryNewPass))
            {
                PasswordError = "";
                return false;
            }
            else
            {
                PasswordError = "";
                return true;
            }

        }

        bool passwordvalidCheck()
        {
            if (string.IsNullOrWhiteSpace(EntryNewConfirmPass))
            {
                PasswordErrors = "";
                return false;
            }
            else
            {
                PasswordErrors = "";
                return true;
            }
        }

        public ICommand ProfileButtonCommand { get; set; }
        public ICommand OTPCommand { get; set; }
        public ICommand ReSendCodeCommand { get; set; }
        public ICommand SignInCommand { get; set; }
        public ICommand UserSignupCOmmand { get; set; }
        public ICommand ForgetPasswordCommand { get; set; }
        public ICommand SetNewPasswordCommand { get; set; }
        public ICommand ForgetPasswordBackCommand { get; set; }
        public ICommand OTPBackCommand { get; set; }
        public ICommand ConfirmBackCommand { get; set; }
        /// <summary>
        /// MyOTPOperation, GetOPTPinOperation, UserSIgnIn and UserSIgnUpOPeration raise this before
        /// awaiting the service and set it back to 0 afterwards. Any operation that sees a non-zero
        /// value does nothing, so repeated taps during those calls are ignored.
        /// </summary>
        int UserSignInCount;
        /// <summary>
        /// Each Command wraps an async method, so Execute starts the operation and returns without
        /// waiting for it to finish.
        /// </summary>
        public ProfilePopUpViewModel()
        {
            MyGrid = true;
            SignInCommand = new Command(async () => await UserSIgnIn());
            UserSignupCOmmand = new Command(async () => await UserSIgnUpOPeration());
            ForgetPasswordCommand = new Command(async () => await ForgetPasswordOPeration());
            OTPCommand = new Command(async () => await MyOTPOperation());
            ReSendCodeCommand = new Command(async () => await ResendOTPOperation());
            SetNewPasswordCommand = new Command(async () => await SetNewPasswordOperation());
            ForgetPasswordBackCommand = new Command(async () => await ForgetPasswordBack());
            OTPBackCommand = new Command(async () => await OTPBackCommandOperation());
            ConfirmBackCommand = new Command(async () => await ConfirmBackCommandOperation());
        }
        /// <summary>
        /// Resends the code to the address MyOTPOperation saved under "Myemail", not to the current
        /// EntryEmail text. The returned value is discarded.
        /// </summary>
        async Task ResendOTPOperation()
        {
            if (UserSignInCount == 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait...");
                    await ApiServices.ServiceClientInstance.UserPostResendCodeOperation(Preferences.Get("Myemail", ""));
                    UserDialogs.Instance.HideLoading();
                    UserSignInCount = 0;
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                }
            }
        }
        /// <summary>
        /// Leaves the new-password panel for the sign-in grid and clears the typed pin.
        /// </summary>
        async Task ConfirmBackCommandOperation()
        {
            EntryPin = string.Empty;
            MyGrid = true;
            ConfirmPasswordVisible = false;
            ForgetPasswordVisbile = false;
            OTPOperation = false;
        }
        /// <summary>
        /// Returns from the OTP panel to the forgot-password email form. There is no await, so it
        /// completes synchronously.
        /// </summary>
        async Task OTPBackCommandOperation()
        {
            ConfirmPasswordVisible = false;
            MyGrid = false;
            ForgetPasswordVisbile = true;
            OTPOperation = false;
        }
        async Task ForgetPasswordBack()
        {
            ForgetPasswordVisbile = false;
            MyGrid = true;
        }
        async Task SetNewPasswordOperation()
        {
            // Reloading the saved address runs the EntryEmail setter, which also revalidates it
            // and recomputes Mysignupbutton.
            EntryEmail = Preferences.Get("Myemail", "");
            if (UserSignInCount == 0)
            {
                // This is an ordinal, case-sensitive comparison, so "Abc" and "abc" count as
                // different passwords.
                if (EntryNewPass == EntryNewConfirmPass)
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        UserDialogs.Instance.ShowLoading("Loading Please Wait...");
                        // Sends the confirm value, which equals EntryNewPass at this point. Any
                        // non-null response counts as success, and a null one leaves the panel
                        // open with no message.
                        SetNewPasswordModelClass pass = await ApiServices.ServiceClientInstance.SetNewPasswordOperation(EntryEmail?.ToLower(), EntryNewConfirmPass);
                        UserDialogs.Instance.HideLoading();
                        UserSignInCount = 0;
                        if (pass != null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Password changed successfully", "Ok");
                            MyGrid = true;
                            PasswordError = string.Empty;
                            ConfirmPasswordVisible = false;
                            ForgetPasswordVisbile = false;
                            OTPOperation = false;
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                    }
                }
                else
                {
                    PasswordError = "Please Enter the Same Password";
                }
            }
        }

        /// <summary>
        /// Checks the typed pin against the profile's RegeneratedOTP, fetched for the saved email.
        /// It is internal and not bound to any command here. EntryPin must be non-null because
        /// ToString is called on it; MyOTPOperation sets it to "" before showing the OTP panel.
        /// </summary>
        internal async Task GetOPTPinOperation()
        {
            if (UserSignInCount == 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    EntryEmail = Preferences.Get("Myemail", "");
                    UserSignInCount++;
                    UserProfileApiResponseClass _getUserSpecificData = await ApiServices.ServiceClientInstance.GetUserProfileData(EntryEmail.ToLower());
                    UserSignInCount = 0;
                    if (_getUserSpecificData is null)
                    {
                        return;
                    }
                    if (_getUserSpecificData.IsSuccess)
                    {
                        // Both sides are compared as text, so a pin with a stray space or an extra
                        // digit fails the match.
                        if (_getUserSpecificData.Data.RegeneratedOTP.ToString() == EntryPin.ToString())
                        {
                            // "D" marks the new-password step. Clearing both new-password fields
                            // drives pvaluesaver and cvaluesaver false, so the set-password button
                            // starts disabled.
                            Preferences.Set("CurrentPage", "D");
                            ConfirmPasswordVisible = true;
                            EntryNewPass = string.Empty;
                            EntryNewConfirmPass = string.Empty;
                            MyGrid = false;
                            ForgetPasswordVisbile = false;
                            OTPOperation = false;
                        }
                        else
                        {
                            // On a wrong pin the field is cleared and the OTP panel stays visible
                            // for another try.
                            EntryPin = string.Empty;
                            await Application.Current.MainPage.DisplayAlert("Error", "Please Enter valid OTP", "OK");
                            MyGrid = false;
                            ForgetPasswordVisbile = false;
                            OTPOperation = true;
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Please Enter valid OTP", "OK");
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                }
            }
        }
        /// <summary>
        /// Requests a reset code for the lowercased EntryEmail. EntryEmail must be non-null here
        /// because ToLower is called on it.
        /// </summary>
        async Task MyOTPOperation()
        {
            if (UserSignInCount == 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    UserSignInCount++;
                    UserDialogs.Instance.ShowLoading("Loading Please Wait...");
                    ForgetPasswordRequestModelClass _getEmailResponse = await ApiServices.ServiceClientInstance.ForgetPasswordOpertion(EntryEmail.ToLower());
                    UserDialogs.Instance.HideLoading();
                    UserSignInCount = 0;
                    if (_getEmailResponse is null)
                    {
                        return;
                    }
                    if (_getEmailResponse.IsSuccess)
                    {
                        // On success the lowercased email is saved for ResendOTPOperation,
                        // GetOPTPinOperation and SetNewPasswordOperation. The pin is cleared
                        // before the OTP panel appears.
                        Preferences.Set("CurrentPage", "C");
                        Preferences.Set("Myemail", EntryEmail.ToLower());
                        EntryPin = string.Empty;
                        OTPOperation = true;
                        MyGrid = false;
                        ForgetPasswordVisbile = false;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Please Enter Your Valid Email", "OK");
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                }
            }
        }
        /// <summary>
        /// Only switches to the forgot-password panel and records step "B". There is no await, so
        /// the guard is raised and released within one synchronous pass.
        /// </summary>
        async Task ForgetPasswordOPeration()
        {
            if (UserSignInCount == 0)
            {
                UserSignInCount++;
                Preferences.Set("CurrentPage", "B");
                ForgetPasswordVisbile = true;
                MyGrid = false;
                UserSignInCount = 0;
            }
        }

        async Task UserSIgnIn()
        {
            if (UserSignInCount == 0)
            {
                // Sign-in has three gates, checked in order: both fields non-empty, both error
                // strings exactly "", then connectivity. Each failure shows its own message.
                if (!string.IsNullOrEmpty(EntryEmail) && !string.IsNullOrEmpty(EntryPassword))
                {
                    if (PasswordError == "" && EmailError == "")
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            UserSignInCount++;
                            UserDialogs.Instance.ShowLoading("Loading Please Wait...");
                            CommonResponseModel userResponse = await ApiServices.ServiceClientInstance.GetUserData(Convert.ToString(EntryEmail.ToLower()), Convert.ToString(EntryPassword));
                            UserDialogs.Instance.HideLoading();
                            UserSignInCount = 0;
                            if (userResponse is null)
                            {
                                return;
                            }
                            if (userResponse.IsSuccess)
                            {
                                // The lowercased email and IsLoggedIn persist the session. All
                                // open popups are closed, then a "CurrentSelection" message
                                // carrying "2" is sent through MessagingCenter.
                                Preferences.Set("Myemail", EntryEmail.ToLower());
                                Preferences.Set("IsLoggedIn", true);
                                if (PopupNavigation.PopupStack.Count > 0)
                                {
                                    await PopupNavigation.PopAllAsync();
                                }
                                MessagingCenter.Send<object, object>(this, "CurrentSelection", "2");
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("Error", "Incorrect email or password", "OK");
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet") { Position = ToastPosition.Bottom });
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Please enter your email or password correctly", "OK");
                        return;
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Please Enter Your Valid Email", "OK");
                }
            }
        }

        /// <summary>
        /// Uses the same three gates as UserSIgnIn. On success it shows the confirmation first,
        /// then saves the same preferences and closes the popups, but sends no "CurrentSelection"
        /// message.
        /// </summary>
        async Task UserSIgnUpOPeration()
        {
            if (UserSignInCount == 0)
            {
                if (!string.IsNullOrEmpty(EntryEmail) && !string.IsNullOrEmpty(EntryPassword))
                {
                    if (PasswordError == "" && EmailError == "")
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            UserSignInCount++;
                            UserDialogs.Instance.ShowLoading("Loading Please Wait...");
                            SignUpApiResponseClass userSignupResult = await ApiServices.ServiceClientInstance.UserSignUpOPeration(Convert.ToString(EntryEmail.ToLower()), Convert.ToString(EntryPassword));
                            UserDialogs.Instance.HideLoading();
                            UserSignInCount = 0;
                            if (userSignupResult is null)
                            {
                                return;
                            }
                            if (userSignupResult.IsSuccess)
                            {
                                await Application.Current.MainPage.DisplayAlert("Congratulation", "Account successfully signed up", "OK");
                                Preferences.Set("Myemail", EntryEmail.ToLower());
                                Preferences.Set("IsLoggedIn", true);
                                if (PopupNavigation.PopupStack.Count > 0)
                                {
                                    await PopupNavigation.PopAllAsync();
                                }
                            }
                            else
                            {
                                // On failure the server's ErrorMessage is shown as it arrives.
                                await Application.Current.MainPage.DisplayAlert("Alert", userSignupResult.ErrorMessage, "OK");
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Please Enter Your Email or Password Correctly!!!", "OK");
                        return;
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Please Enter Your Email or Password  Correctly!!!", "OK");
                }
            }
        }
    }
}
