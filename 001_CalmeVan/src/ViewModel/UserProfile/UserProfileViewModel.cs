/*
 * Backs the user profile screen, which shows the email, name and picture and loads them when a
 * "UserEmail" message arrives. From it the user can rename, upload a new picture, open the ads
 * list or the terms page, and sign out. MyImageVisible and LabelIconImageVisible are switched as a
 * pair, so either the picture or a placeholder icon is shown. UserProfileCount is a busy guard
 * shared by the terms, sign-out, name update and profile load operations, each of which does
 * nothing while it is non-zero. Photo upload runs pick, copy to cache, downsample and re-encode,
 * then upload, with IsActive true during the network call.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using FFImageLoading;
using CalmeVan.Constants;
using CalmeVan.Model.MyAdsPost;
using CalmeVan.Model.Profile;
using CalmeVan.Services;
using CalmeVan.Views.Dashboard;
using CalmeVan.Views.TermAndPolicy;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.IO;
using System.Runtime.CompilerServices;

namespace CalmeVan.ViewModel.UserProfile
{
    public class UserProfileViewModel : BindableObject 
    {
        #region Properties
        private string myEmail;
        public string MyEmail
        {
            get => myEmail;
            set
            {
                if (myEmail != value)
                {
                    myEmail = value;
                }
                OnPropertyChanged(nameof(MyEmail));
            }
        }
        private string myPicture;
        public string MyPicture
        {
            get => myPicture;
            set
            {
                if (myPicture != value)
                {
                    myPicture = value;
                }
                OnPropertyChanged(nameof(MyPicture));
            }
        }
        private string myEntryName;
        public string MyEntryName
        {
            get => myEntryName;
            set
            {
                if (myEntryName != value)
                {
                    myEntryName = value;
                }
                OnPropertyChanged(nameof(MyEntryName));
            }
        }
        private bool isActive;
        /// <summary>
        /// Unlike the other properties, this raises PropertyChanged only when the value actually
        /// changes. LoadPhotoAsync holds it true while the upload is in flight.
        /// </summary>
        public bool IsActive
        {
            get => isActive;
            set
            {
                if (value != isActive)
                {
                    isActive = value;
                    OnPropertyChanged(nameof(IsActive));
                }
            }
        }
        private bool myImageVisible;
        public bool MyImageVisible
        {
            get => myImageVisible;
            set
            {
                if (myImageVisible != value)
                {
                    myImageVisible = value;
                }
                OnPropertyChanged(nameof(MyImageVisible));
            }
        }
        private bool labelIconImageVisible;
        public bool LabelIconImageVisible
        {
            get => labelIconImageVisible;
            set
            {
                if (labelIconImageVisible != value)
                {
                    labelIconImageVisible = value;
                }
                OnPropertyChanged(nameof(LabelIconImageVisible));
            }
        }
        public ICommand ImageCommand { get; set; }
        public ICommand PrivacyCommand { get; set; }
        public ICommand SignOutCommand { get; set; }
        public ICommand MyAdsCommand { get; set; }
        public ICommand UserProfileUpdate { get; set; }
        /// <summary>
        /// Set to 0 again after each guarded await, and also in the catch blocks of
        /// UserProfileUpdates and GetUserInfo, so a caught failure there does not leave the guard
        /// raised.
        /// </summary>
        int UserProfileCount;
        /// <summary>
        /// Cache path of the most recently picked photo. After a successful upload it becomes
        /// MyPicture, so the screen shows the local file rather than a server URL.
        /// </summary>
        string PhotoPath;
        #endregion 
        public UserProfileViewModel()
        {
            // Starts with the placeholder icon visible and the picture hidden until a profile with
            // an image loads.
            LabelIconImageVisible = true;
            MyImageVisible = false;
            ImageCommand = new Command(async () => await UploadPhoto());
            MyAdsCommand = new Command(async () => await MyAdsData());
            UserProfileUpdate = new Command(async () => await UserProfileUpdates());
            PrivacyCommand = new Command(async () => await TermsAndPolicyOperation());
            SignOutCommand = new Command(async () => await UserSigOutOperation());
            // The message argument is converted to a string and used as the email. GetUserInfo is
            // async void, so the handler returns before the profile loads.
            MessagingCenter.Subscribe<object, object>(this, "UserEmail", (newsender, args) =>
            {
                MyEmail = Convert.ToString(args);
                GetUserInfo(MyEmail);
            });
        }
        async Task TermsAndPolicyOperation()
        {
            if (UserProfileCount == 0)
            {
                UserProfileCount++;
                await Application.Current.MainPage.Navigation.PushAsync(new TermsAndPolicyPage());
                UserProfileCount = 0;
            }
        }
        /// <summary>
        /// Preferences.Clear removes every key, including "Myemail" and "IsLoggedIn". Replacing
        /// MainPage with a new DashBoardPage discards the current navigation stack.
        /// </summary>
        async Task UserSigOutOperation()
        {
            if (UserProfileCount == 0)
            {
                UserProfileCount++;
                Application.Current.Properties.Clear();
                Preferences.Clear();
                Preferences.Remove("Myemail");
                AppConstants.HomeUITobeRefreshed = true;
                Application.Current.Properties.Clear();
                MyEntryName = "";
                MyPicture = null;
                UserProfileCount = 0;
                Application.Current.MainPage = new DashBoardPage();
            }
        }
        async Task UserProfileUpdates()
        {
            if (UserProfileCount == 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    try
                    {
                        UserProfileCount++;
                        // MyEmail must be non-null here because ToLower is called on it; it is set
                        // from the "UserEmail" message.
                        UserNameRequestModel _getUserSpecificData = await ApiServices.ServiceClientInstance.UserUpdateProfileData(MyEntryName, MyEmail.ToLower());
                        UserProfileCount = 0;
                        // Success needs a non-null response with IsSuccess true. Assigning
                        // MyEntryName to itself raises PropertyChanged again, because its setter
                        // always does.
                        if (_getUserSpecificData?.IsSuccess == true)
                        {
                            MyEntryName = MyEntryName;
                            UserDialogs.Instance.Toast(new ToastConfig("User name updated successfully!!!") { Position = ToastPosition.Bottom });
                        }
                    }
                    catch (Exception ex)
                    {
                        UserProfileCount = 0;
                        UserDialogs.Instance.Toast(new ToastConfig(ex.Message) { Position = ToastPosition.Bottom });
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                }
            }
        }
        /// <summary>
        /// This method is async void, so exceptions cannot reach the caller; the try block catches
        /// them, resets the guard and shows the message as a toast. If another operation holds the
        /// guard, the call is dropped entirely.
        /// </summary>
        internal async void GetUserInfo(object args)
        {
            if (UserProfileCount == 0)
            {
                try
                {
                    MyEmail = Convert.ToString(args);
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        UserProfileCount++;
                        UserProfileApiResponseClass _getUserSpecificData = await ApiServices.ServiceClientInstance.GetUserProfileData(MyEmail.ToLower());
                        UserProfileCount = 0;
                        if (_getUserSpecificData is null)
                        {
                            return;
                        }
                        if (_getUserSpecificData.IsSuccess)
                        {
                            // A null ProfileImgId selects the placeholder icon; otherwise the
                            // server's ProfileImgUrl is shown. The name is taken in both branches.
                            if (_getUserSpecificData.Data.ProfileImgId is null)
                            {
                                MyImageVisible = false;
                                LabelIconImageVisible = true;
                                MyEntryName = _getUserSpecificData.Data?.Name;
                            }
                            else
                            {
                                MyImageVisible = true;
                                LabelIconImageVisible = false;
                                MyPicture = _getUserSpecificData.Data?.ProfileImgUrl;
                                MyEntryName = _getUserSpecificData.Data?.Name;
                            }
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                    }
                }
                catch (Exception ex)
                {
                    UserProfileCount = 0;
                    UserDialogs.Instance.Toast(new ToastConfig(ex.Message) { Position = ToastPosition.Bottom });
                }
            }
        }
        async Task MyAdsData()
        {
            // Navigates by an absolute Shell route, passing the email as the ContentEmail query
            // parameter. UserProfileCount does not gate this call.
            await Shell.Current.GoToAsync($"//Profile/Userads?ContentEmail={MyEmail}");
        }

        /// <summary>
        /// iOS picks at Small size and downsamples to 500 by 500, while other platforms pick at
        /// Medium and downsample to 800 by 800. Both then re-encode as JPEG at quality 80 before
        /// upload. Cancelling the picker returns null and ends the method.
        /// </summary>
        async Task UploadPhoto()
        {
            string newFile;
            if (Device.RuntimePlatform == "iOS")
            {
                var result = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                {
                    PhotoSize = PhotoSize.Small,
                    RotateImage = false,
                });

                if (result is null) return;

                var guid = Guid.NewGuid();
                newFile = System.IO.Path.Combine(FileSystem.CacheDirectory, guid.ToString() + ".png");
                // The using chain disposes the write stream once the copy finishes, so the file is
                // complete and closed before FFImageLoading reads it by path. The GUID name keeps
                // each pick in its own file.
                using (result)
                using (var source = result.GetStream())
                using (var newStream = File.OpenWrite(newFile))
                await source.CopyToAsync(newStream);

                using (var uploadStream = await FFImageLoading.ImageService.Instance
                    .LoadFile(newFile)
                    .DownSample(500, 500)
                    .AsJPGStreamAsync(quality: 80))
                {
                    PhotoPath = newFile;
                    await LoadPhotoAsync(uploadStream);
                }
            }
            else
            {
                var result = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                {
                    PhotoSize = PhotoSize.Medium,
                    RotateImage = false,
                });

                if (result is null) return;

                var guid = Guid.NewGuid();
                newFile = System.IO.Path.Combine(FileSystem.CacheDirectory, guid.ToString() + ".png");
                using (result)
                using (var source = result.GetStream())
                using (var newStream = File.OpenWrite(newFile))
                await source.CopyToAsync(newStream);

                using (var uploadStream = await FFImageLoading.ImageService.Instance
                    .LoadFile(newFile)
                    .DownSample(800, 800)
                    .AsJPGStreamAsync(quality: 80))
                {
                    PhotoPath = newFile;
                    await LoadPhotoAsync(uploadStream);
                }
            }
        }

        /// <summary>
        /// The stream is buffered into a byte array because the upload call takes the image as
        /// bytes.
        /// </summary>
        async Task LoadPhotoAsync(System.IO.Stream result)
        {
            try
            {
                byte[] imageData;

                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    result.CopyTo(memoryStream);
                    imageData = memoryStream.ToArray();
                }

                if (CrossConnectivity.Current.IsConnected)
                {
                    IsActive = true;
                    // MyPicture is blanked while uploading. Success is judged only by a non-null
                    // profileImgId in the response.
                    MyPicture = "";
                    UserUploadImageRequesModelClass userapiresponse = await ApiServices.ServiceClientInstance.UplaodUserProfileImage(MyEmail.ToLower(), imageData);
                    IsActive = false;
                    if (userapiresponse?.profileImgId != null)
                    {
                        MyImageVisible = true;
                        LabelIconImageVisible = false;
                        MyPicture = PhotoPath;
                        UserDialogs.Instance.Toast(new ToastConfig("Profile updated successfully") { Position = ToastPosition.Bottom });
                    }
                    else
                    {
                        // On failure the icon is shown again and MyPicture stays blank.
                        LabelIconImageVisible = true;
                        UserDialogs.Instance.Toast(new ToastConfig("Some problem while uploading image.") { Position = ToastPosition.Bottom });
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the upload call, clears the busy indicator
                // before the message is toasted.
                IsActive = false;
                UserDialogs.Instance.Toast(new ToastConfig(ex.Message) { Position = ToastPosition.Bottom });
            }
        }

    }
}
