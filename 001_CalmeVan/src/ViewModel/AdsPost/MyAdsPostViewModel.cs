/*
 * Backs a page that creates a new property listing or edits an existing one, and holds every form
 * field as a bindable property. The constructor sets the create-mode visibility flags, builds the
 * fixed option lists, starts loading districts and subscribes to address and coordinate messages.
 * Setting Contents from a navigation query loads a listing by id, downloads its images and
 * switches the form to edit mode. Gallery and camera photos are copied to the cache, downsampled
 * to JPG, read into byte arrays and kept in MyImagePathData, which is sent with a JSON body when
 * the listing is posted or updated. The integer AdsPostCount is a shared busy flag: several
 * operations run only while it is zero, and the post, update, load and map paths raise it around
 * their awaited calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Essentials;

using static CalmeVan.Services.ApiServices;
using System.Windows.Input;
using CalmeVan.Model.AsdPost;
using CalmeVan.Model.District;
using Acr.UserDialogs;
using System.Net.Http;
using CalmeVan.Constants;
using CalmeVan.Views.Map;
using Newtonsoft.Json;
using CalmeVan.Model.Camera;
using CalmeVan.Model.Update;
using CalmeVan.Model.Image;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FFImageLoading;
using Xamarin.Forms.PancakeView;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.Internals;
using CalmeVan.Views.Dashboard;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace CalmeVan.ViewModel.AdsPost
{
    /// <summary>
    /// Shell navigation with a Contents query parameter assigns that value to the Contents
    /// property, and that assignment is what switches this view model into edit mode.
    /// </summary>
    [QueryProperty("Contents","Contents")]
   public class MyAdsPostViewModel:BindableObject
    {
        #region Observationable collection
        /// <summary>
        /// Images attached to the listing, each with raw bytes in PhotoPath and an Imageid. Loaded
        /// images use the server's id and newly added photos use a fresh GUID string. Both upload
        /// calls send this collection, and the delete path removes from it.
        /// </summary>
        private ObservableCollection<ImagePathContainClass> myImagePathData;
        public ObservableCollection<ImagePathContainClass> MyImagePathData
        {
            get
            {
                return myImagePathData;
            }
            set
            {
                if (myImagePathData != value)
                {
                    myImagePathData = value;


                }
                // OnPropertyChanged runs on every set, even when the value is unchanged. The other
                // properties in this class follow the same pattern.
                OnPropertyChanged(nameof(MyImagePathData));
            }
        }
        /// <summary>
        /// Property types from the server, filled by GetRoomType. A new collection replaces the old
        /// one instead of being edited in place, so bindings see a whole new source.
        /// </summary>
        private ObservableCollection<RoomTypeDatum> myRoomTypeJsonModelClass;
        public ObservableCollection<RoomTypeDatum> MyRoomTypeJsonModelClass
        {
            get
            {
                return myRoomTypeJsonModelClass;
            }
            set
            {
                if (myRoomTypeJsonModelClass != value)
                {
                    myRoomTypeJsonModelClass = value;
                }
                OnPropertyChanged(nameof(MyRoomTypeJsonModelClass));
            }
        }
        private RoomTypeDatum roomTypesRosponseModel;
        public RoomTypeDatum RoomTypesRosponseModel
        {
            get
            {
                return roomTypesRosponseModel;
            }
            set
            {
                if (roomTypesRosponseModel != value)
                {
                    roomTypesRosponseModel = value;

                }
                OnPropertyChanged(nameof(RoomTypesRosponseModel));
            }
        }
        #endregion
        #region Observationable collection with string
        private string imagePath;
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                if (imagePath != value)
                {
                    imagePath = value;
                }
                OnPropertyChanged(nameof(ImagePath));
            }
        }
        /// <summary>
        /// The amount is held as typed text. The update path requires at least four characters, so
        /// "999" is rejected and "1000" passes. The new-post path only requires that it is not
        /// empty.
        /// </summary>
        private string _amount;
        public string amount
        {
            get
            {
                return _amount;
            }
            set
            {
                if (_amount != value)
                {
                    _amount = value;
                }
                OnPropertyChanged(nameof(amount));
            }
        }
        // to describe your property
        private string description;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    description = value;
                }
                OnPropertyChanged(nameof(Description));
            }
        }
        /// <summary>
        /// Coordinates are held as strings because they arrive as string message arguments and go
        /// straight into the request models. Edit mode and Userlocation fill them with
        /// Convert.ToString of double values.
        /// </summary>
        private string myLatitude;
        public string MyLatitude
        {
            get
            {
                return myLatitude;
            }
            set
            {
                if (myLatitude != value)
                {
                    myLatitude = value;
                }
                OnPropertyChanged(nameof(MyLatitude));
            }
        }
        private string myLongitude;
        public string MyLongitude
        {
            get
            {
                return myLongitude;
            }
            set
            {
                if (myLongitude != value)
                {
                    myLongitude = value;
                }
                OnPropertyChanged(nameof(MyLongitude));
            }
        }
        /// <summary>
        /// This flag and VisibleUpdatePoatAds are set opposite to each other: create mode shows the
        /// post button and edit mode shows the update button. The delete path reads
        /// VisibleUpdatePoatAds to tell edit mode apart.
        /// </summary>
        private bool visibleMyPoatAds;
        public bool VisibleMyPoatAds
        {
            get
            {
                return visibleMyPoatAds;
            }
            set
            {
                if (visibleMyPoatAds != value)
                {
                    visibleMyPoatAds = value;
                }
                OnPropertyChanged(nameof(VisibleMyPoatAds));
            }
        }
        private bool myPickerVisible;
        public bool MyPickerVisible
        {
            get
            {
                return myPickerVisible;
            }
            set
            {
                if (myPickerVisible != value)
                {
                    myPickerVisible = value;
                }
                OnPropertyChanged(nameof(MyPickerVisible));
            }
        }

        /// <summary>
        /// Hidden once the fifth image is added or when the list becomes empty, and shown again
        /// after a successful server delete in edit mode.
        /// </summary>
        private bool addImageVisible;
        public bool AddImageVisible
        {
            get
            {
                return addImageVisible;
            }
            set
            {
                if (addImageVisible != value)
                {
                    addImageVisible = value;
                }
                OnPropertyChanged(nameof(AddImageVisible));
            }
        }
        private bool visibleUpdatePoatAds;
        public bool VisibleUpdatePoatAds
        {
            get
            {
                return visibleUpdatePoatAds;
            }
            set
            {
                if (visibleUpdatePoatAds != value)
                {
                    visibleUpdatePoatAds = value;
                }
                OnPropertyChanged(nameof(VisibleUpdatePoatAds));
            }
        }
        private bool updateImageVisibility;
        public bool UpdateImageVisibility
        {
            get
            {
                return updateImageVisibility;
            }
            set
            {
                if (updateImageVisibility != value)
                {
                    updateImageVisibility = value;
                }
                OnPropertyChanged(nameof(UpdateImageVisibility));
            }
        }
        /// <summary>
        /// Hidden as soon as a property type is chosen or a listing is loaded.
        /// </summary>
        private bool mylabelVisible;
        public bool MylabelVisible
        {
            get
            {
                return mylabelVisible;
            }
            set
            {
                if (mylabelVisible != value)
                {
                    mylabelVisible = value;
                }
                OnPropertyChanged(nameof(MylabelVisible));
            }
        }
        private bool myAddressVisible;
        public bool MyAddressVisible
        {
            get
            {
                return myAddressVisible;
            }
            set
            {
                if (myAddressVisible != value)
                {
                    myAddressVisible = value;
                }
                OnPropertyChanged(nameof(MyAddressVisible));
            }
        }
        /// <summary>
        /// Cleared when a district is chosen through MySelectedArea.
        /// </summary>
        private bool myareavisible;
        public bool Myareavisible
        {
            get
            {
                return myareavisible;
            }
            set
            {
                if (myareavisible != value)
                {
                    myareavisible = value;
                }
                OnPropertyChanged(nameof(Myareavisible));
            }
        }
        private bool mycarouselVisible;
        public bool MycarouselVisible
        {
            get
            {
                return mycarouselVisible;
            }
            set
            {
                if (mycarouselVisible != value)
                {
                    mycarouselVisible = value;
                }
                OnPropertyChanged(nameof(MycarouselVisible));
            }
        }
        /// <summary>
        /// Shown while no image is attached. It and MycarouselVisible switch in opposite directions
        /// in StoreImagePath and in the delete path.
        /// </summary>
        private bool myAdsVisible;
        public bool MyAdsVisible
        {
            get
            {
                return myAdsVisible;
            }
            set
            {
                if (myAdsVisible != value)
                {
                    myAdsVisible = value;
                }
                OnPropertyChanged(nameof(MyAdsVisible));
            }
        }
        private string room;
        public string Room
        {
            get
            {
                return room;
            }
            set
            {
                if (room != value)
                {
                    room = value;
                }
                OnPropertyChanged(nameof(Room));
            }
        }

        private string myRoomitem;
        public string MyRoomitem
        {
            get
            {
                return myRoomitem;
            }
            set
            {
                if (myRoomitem != value)
                {
                    myRoomitem = value;
                }

                OnPropertyChanged(nameof(MyRoomitem));
            }
        }
        /// <summary>
        /// Edit mode stores "User" when the server returns a null or empty name, so a loaded
        /// listing always passes the update path's owner-name check.
        /// </summary>
        private string ownerName;
        public string OwnerName
        {
            get
            {
                return ownerName;
            }
            set
            {
                if (ownerName != value)
                {
                    ownerName = value;
                }

                OnPropertyChanged(nameof(OwnerName));
            }
        }
        /// <summary>
        /// This is the placeholder label shown before a type is chosen. The new-post check rejects
        /// it like an empty type.
        /// </summary>
        private string myRoomSelected = "Select Property Type";
        public string MyRoomSelected
        {
            get
            {
                return myRoomSelected;
            }
            set
            {
                if (myRoomSelected != value)
                {
                    myRoomSelected = value;
                }
                OnPropertyChanged(nameof(MyRoomSelected));
            }
        }
        /// <summary>
        /// Both submit paths require this text to be exactly ten characters long.
        /// </summary>
        private string phoneNumber;
        public string PhoneNumber
        {
            get
            {
                return phoneNumber;
            }
            set
            {
                if (phoneNumber != value)
                {
                    phoneNumber = value;
                }
                OnPropertyChanged(nameof(PhoneNumber));
            }
        }

        /// <summary>
        /// Filled from the listing's expireAt in edit mode. Neither submit path sends it.
        /// </summary>
        private DateTime theDate;
        public DateTime TheDate
        {
            get
            {
                return theDate;
            }
            set
            {
                if (theDate != value)
                {
                    theDate = value;
                }
                OnPropertyChanged(nameof(TheDate));
            }
        }
        /// <summary>
        /// Placeholder text that both submit paths treat the same as an empty address. It is
        /// replaced by the "MyAdress" message or by the loaded listing's address.
        /// </summary>
        private string myMapSaveData = "Select address";
        public string MyMapSaveData
        {
            get
            {
                return myMapSaveData;
            }
            set
            {
                if (myMapSaveData != value)
                {
                    myMapSaveData = value;
                }
                OnPropertyChanged(nameof(MyMapSaveData));
            }
        }
        /// <summary>
        /// Starts empty. Besides empty text, the submit checks also reject the text "Select
        /// district" as if no district had been chosen.
        /// </summary>
        private string myAreaLocation = "";
        public string MyAreaLocation
        {
            get
            {
                return myAreaLocation;
            }
            set
            {
                if (myAreaLocation != value)
                {
                    myAreaLocation = value;
                }
                OnPropertyChanged(nameof(MyAreaLocation));
            }
        }
        private string myEmail;
        public string MyEmail
        {
            get
            {
                return myEmail;
            }
            set
            {
                if (myEmail != value)
                {
                    myEmail = value;
                }
                OnPropertyChanged(nameof(MyEmail));
            }
        }
        private string roomType;
        public string RoomType
        {
            get
            {
                return roomType;
            }
            set
            {
                if (roomType != value)
                {
                    roomType = value;
                }
                OnPropertyChanged(nameof(RoomType));
            }
        }
        private string area;
        public string Area
        {
            get
            {
                return area;
            }
            set
            {
                if (area != value)
                {
                    area = value;
                }
                OnPropertyChanged(nameof(Area));
            }
        }
        /// <summary>
        /// The update request does not use this property: UpdateAdsPostData reads the listing id
        /// back from the "Myid" preference.
        /// </summary>
        private string id;
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                }
                OnPropertyChanged(nameof(Id));
            }
        }
        #endregion
        #region Observational collection with List
        private ObservableCollection<AdsPostPageModelClass> myimagelist;
        public ObservableCollection<AdsPostPageModelClass> Myimagelist
        {
            get
            {
                return myimagelist;
            }
            set
            {



                if (myimagelist != value)
               
                {
                    myimagelist = value;
                }
                OnPropertyChanged(nameof(Myimagelist));
            }
        }

        private ObservableCollection<AdsPostRequestModelClass> myListRoom;
        public ObservableCollection<AdsPostRequestModelClass> MyListRoom
        {
            get
            {
                return myListRoom;
            }
            set
            {
                if (myListRoom != value)
                {
                    myListRoom = value;

                }
                OnPropertyChanged(nameof(MyListRoom));
            }
        }
        /// <summary>
        /// Price-period options, filled once in the constructor. Edit mode selects the entry whose
        /// text equals the loaded listing's period.
        /// </summary>
        private ObservableCollection<RoomTypeAmountModel> roomtypeAmount;
        public ObservableCollection<RoomTypeAmountModel> RoomtypeAmount
        {
            get
            {
                return roomtypeAmount;
            }
            set
            {
                if (roomtypeAmount != value)
                {
                    roomtypeAmount = value;

                }
                OnPropertyChanged(nameof(RoomtypeAmount));
            }
        }
        /// <summary>
        /// Stays null when nothing is chosen or when the loaded period matches no option. Both
        /// submit paths send an empty period when this is null, has empty text, or is "none".
        /// </summary>
        private RoomTypeAmountModel selectedoomtypeAmount;
        public RoomTypeAmountModel SelectedRoomtypeAmount
        {
            get
            {
                return selectedoomtypeAmount;
            }
            set
            {
                if (selectedoomtypeAmount != value)
                {
                    selectedoomtypeAmount = value;

                }
                OnPropertyChanged(nameof(SelectedRoomtypeAmount));
            }
        }
        /// <summary>
        /// District names, rebuilt by GetMyArea only while the device is online.
        /// </summary>
        private ObservableCollection<MyAreaModelClass> myAreaList;
        public ObservableCollection<MyAreaModelClass> MyAreaList
        {
            get
            {
                return myAreaList;
            }
            set
            {
                if (myAreaList != value)
                {
                    myAreaList = value;

                }
                OnPropertyChanged(nameof(MyAreaList));
            }
        }
        private List<RoomTypeJsonModelClass> myFurnishedRoomType;
        public List<RoomTypeJsonModelClass> MyFurnishedRoomType
        {
            get
            {
                return myFurnishedRoomType;
            }
            set
            {
                if (myFurnishedRoomType != value)
                {
                    myFurnishedRoomType = value;

                }
                OnPropertyChanged(nameof(MyFurnishedRoomType));
            }
        }
        private RoomTypeDatum mySelectedRoomType;
        public RoomTypeDatum MySelectedRoomType
        {
            get
            {
                return mySelectedRoomType;
            }
            set
            {
                if (mySelectedRoomType != value)
                {
                    mySelectedRoomType = value;


                }
                OnPropertyChanged(nameof(MySelectedRoomType));
                // After the notification, a non-null choice copies its Name into MyRoomSelected,
                // which is the value the submit paths validate and send, and it hides the
                // placeholder label. Setting null leaves MyRoomSelected as it was.
                if (MySelectedRoomType != null)
                {
                    MyRoomSelected = Convert.ToString(mySelectedRoomType.Name);
                    MylabelVisible = false;
                }
                    

            }
        }
        private MyAreaModelClass mySelectedArea;
        public MyAreaModelClass MySelectedArea
        {
            get
            {
                return mySelectedArea;
            }
            set
            {
                if (mySelectedArea != value)
                {
                    mySelectedArea = value;
                }
                OnPropertyChanged(nameof(MySelectedArea));
                // MyAreaLocation is the value the submit paths validate and send, so the chosen
                // item itself is never sent.
                MyAreaLocation = Convert.ToString(mySelectedArea.Area);
                Myareavisible = false;
            }
        }
        private double lat;
        private double longi;

        /// <summary>
        /// Busy counter shared by the post, update, load, map, image-store and delete paths, each
        /// of which runs its body only at zero. The post, update, load and map paths set it to 1
        /// across their awaited call and back to 0 afterwards, so a repeated tap during that wait
        /// does nothing.
        /// </summary>
        int AdsPostCount = 0;
        private string contents = "";
        public string Contents
        {
            get => contents;
            set
            {

                // A null query value becomes an empty string before unescaping, so a
                // percent-encoded id such as "a%2Fb" is stored as "a/b". Each assignment starts
                // the edit-mode load, which does nothing while AdsPostCount is not zero.
                contents = Uri.UnescapeDataString(value ?? string.Empty);
                OnPropertyChanged(nameof(Contents));
                UserAdsUpdateOperation(contents);

            }

        }
        #endregion
        // to detect the dashes or dots of the UI
        List<DashPattern> DashPatterns = new List<DashPattern>() {

            new DashPattern(new int[] { 4, 4, 4, 4 }),
            new DashPattern(new int[] { 4, 4, 4, 4 }),
            new DashPattern(new int[] { 4, 4, 4, 4, 4,4 }),
            new DashPattern(new int[] { 4, 4, 4, 4, 4 })

        };
        /// <summary>
        /// Set once in the constructor to the first entry of DashPatterns, the four-element pattern
        /// of 4s.
        /// </summary>
        public DashPattern BorderDashPattern { get; set; }

        // to get the data from UI to viewmodel.
        #region ICommands
        public ICommand PostAdsCommand { get; set; }
        /// <summary>
        /// Receives the bound image item as its command parameter and passes it to
        /// DeleteImageOpertaion.
        /// </summary>
        public ICommand DeleteImage { get; set; }
        public ICommand AddImage { get; set; }
        public ICommand MyMapCommand { get; set; }
        public ICommand UpdatePostAdsCommand { get; set; }
        #endregion

        /// <summary>
        /// Compared with &lt;= both before and after each add, so the list can reach five images.
        /// At four images the add is allowed, the count becomes five, and the add button is then
        /// hidden.
        /// </summary>
        int maxnumImage = 4;
        /// <summary>
        /// The empty collections are created first so later adds have a target. Then come the
        /// create-mode visibility flags, the commands and the fixed option lists, and last the
        /// district load and message subscriptions. GetMyArea is async void and is not awaited, so
        /// the constructor returns before any districts arrive.
        /// </summary>
        public MyAdsPostViewModel()
        {
            RoomTypesRosponseModel = new RoomTypeDatum();
            MyRoomTypeJsonModelClass = new ObservableCollection<RoomTypeDatum>();

            MyImagePathData = new ObservableCollection<ImagePathContainClass>();
            BorderDashPattern = DashPatterns.FirstOrDefault();

            MyAdsVisible = true;
            UpdateImageVisibility = false;
            VisibleMyPoatAds = true;
            VisibleUpdatePoatAds = false;
            MyPickerVisible = false;
            MylabelVisible = true;
            MyAddressVisible = true;
            Myareavisible = true;

            // Each command awaits its task inside an async lambda. Command itself does not wait
            // for that lambda, so AdsPostCount is the only thing that stops overlapping
            // submissions.
            PostAdsCommand = new Command( async () =>
            {

                await AdsPostData();
            });
            UpdatePostAdsCommand = new Command( async () =>
            {
                await UpdateAdsPostData();
               
            });
            DeleteImage = new Command(DeleteImageOpertaion);
            MyMapCommand = new Command( async () =>
            {
                await MyMapOperations();
            });
            // Three fixed furnishing options, all using the same embedded image resource.
            MyFurnishedRoomType = new List<RoomTypeJsonModelClass>()
             {
             new RoomTypeJsonModelClass {
              RoomType = "Fully Furnished",
              RoomTypeImage = ImageSource.FromResource("PickupPin.png", (System.Reflection.Assembly)null)

         }, new RoomTypeJsonModelClass {
              RoomType = "Semi Furnished",
              RoomTypeImage = ImageSource.FromResource("PickupPin.png", (System.Reflection.Assembly)null)

         },new RoomTypeJsonModelClass {
              RoomType = "Non Furnished",
              RoomTypeImage = ImageSource.FromResource("PickupPin.png", (System.Reflection.Assembly)null)

         }
             };
            // The "none" entry is turned into an empty string when a listing is submitted. The
            // other entries are sent exactly as written.
            RoomtypeAmount = new ObservableCollection<RoomTypeAmountModel>()
            {
                new RoomTypeAmountModel {RoomTypeAmountType="none" },
                new RoomTypeAmountModel {RoomTypeAmountType="/month" },
                new RoomTypeAmountModel {RoomTypeAmountType="/year" },
                new RoomTypeAmountModel {RoomTypeAmountType="/aana" },
                new RoomTypeAmountModel {RoomTypeAmountType="/kattha" },
            };
          GetMyArea();
            getAreaLocation();
        }
        /// <summary>
        /// Rebuilds MyAreaList from the district service. Online, the collection is replaced before
        /// the request, so it stays empty until the response arrives, and it remains empty if the
        /// response is null or unsuccessful. Offline, it keeps its previous value, which is null on
        /// the first call, and a toast is shown.
        /// </summary>
        private async void GetMyArea()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                MyAreaList = new ObservableCollection<MyAreaModelClass>();
                DistrictResponseModel districtResponseModel = await ServiceClientInstance.GetDistrictList();

                if (districtResponseModel is null)
                {
                    return;
                }
                if (districtResponseModel.IsSuccess)
                {
                    // Only each district's Name is kept, wrapped as the Area of a new item.
                    foreach (var item in districtResponseModel.Data)
                    {
                        MyAreaModelClass myAreaModel = new MyAreaModelClass
                        {
                            Area = item.Name
                        };
                        MyAreaList.Add(myAreaModel);

                    }
                }

            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
            }
        }
        #region User Ads Update Operation by id
        /// <summary>
        /// Switches the form into edit mode and fills it from the listing with the given id. The id
        /// is saved under "Myid" first because UpdateAdsPostData reads it from there. The
        /// visibility flags change before the request, so the form shows edit mode even when
        /// loading fails.
        /// </summary>
        private async void UserAdsUpdateOperation(string contents)
        {

            if (AdsPostCount == 0)
            {
               
                Preferences.Set("Myid", contents);
                AddImageVisible = true;
                MycarouselVisible = true;
                MyAdsVisible = false;
                VisibleMyPoatAds = false;
                VisibleUpdatePoatAds = true;
                MylabelVisible = false;
                MyAddressVisible = false;
                AdsPostCount++;

                // AdsPostCount returns to 0 right after this call and before the images are
                // downloaded, so other guarded actions can run while the images are still loading.
                UserUpdateAdsModel content = await ServiceClientInstance.UserAdsUpdateByIdOperation(contents);
                AdsPostCount = 0;
                if (content is null)
                {
                    return;
                }
                if (content.succeeded)
                {
                    // Every form field is overwritten from the response. The description and the
                    // price period are applied only when the response has a value for them, so
                    // otherwise their earlier values remain.
                    TheDate = content.data.expireAt;
                    PhoneNumber = content.data.phoneNumber;
                    MyMapSaveData = content.data.address;
                    MyLatitude = Convert.ToString(content.data.latitude);
                    MyLongitude = Convert.ToString(content.data.longitude);
                    MyRoomSelected = content.data.roomType;
                    MyAreaLocation = content.data.area;
                    OwnerName = string.IsNullOrEmpty(content.data.ownerName) ? "User" : content.data.ownerName;
                    if(content.data.Description!=null)
                    {
                        Description = content.data.Description;
                    }
                    if(content.data.amountforroomtype!=null)
                    {
                        // The period is matched by exact text against RoomtypeAmount. With no
                        // match, SelectedRoomtypeAmount becomes null, which submits as an empty
                        // period.
                        SelectedRoomtypeAmount = RoomtypeAmount.Where(c => c.RoomTypeAmountType == content.data.amountforroomtype).FirstOrDefault();
                    }
                   
                    amount = content.data.amount;

                    // The listing's images are downloaded one at a time, each with its own
                    // HttpClient, and stored as bytes under their server id so a later delete can
                    // pass that id to the server. They are appended to whatever MyImagePathData
                    // already holds.
                    foreach (ProductImage productimage in content.data.product_Images)
                    {

                        ImagePathContainClass imagePathContain = new ImagePathContainClass();
                        imagePathContain.Imageid = productimage.id;


                        using (HttpClient client = new HttpClient())

                        using (HttpResponseMessage response = await client.GetAsync(productimage.imageURl))
                            imagePathContain.PhotoPath = await response.Content.ReadAsByteArrayAsync();
                        MyImagePathData.Add(imagePathContain);
                    }
                    
                }
                // Runs whenever the response is not null, whether or not it succeeded. It geocodes
                // MyMapSaveData and overwrites the coordinates just loaded when a match is found.
                // It is async void and is not awaited.
                Userlocation();

            }
        }
        #endregion
        #region Updating Ads post
        /// <summary>
        /// Validates the edit form, builds UpdateAdsPostModel and sends it as JSON together with
        /// the images. The checks run in this order and stop at the first failure with an alert:
        /// type, address, phone, district, images, amount, amount length, owner name, phone length.
        /// A busy guard means nothing happens, and being offline only shows a toast.
        /// </summary>
        private async Task UpdateAdsPostData()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (AdsPostCount == 0)
                {
                    // Reads the listing id stored by UserAdsUpdateOperation, with a single space
                    // as the default when nothing was stored. This local Id hides the Id property
                    // inside this method.
                    string Id = Preferences.Get("Myid", " ");
                    
                    string UserEmail = Preferences.Get("Myemail", " ");

                    // The placeholder from the field initializer counts as no type, the same way
                    // empty text does.
                    if (string.IsNullOrEmpty(MyRoomSelected) || MyRoomSelected == "Select Property Type")
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Room type is required", "Ok");
                        return;
                    }



                    if (string.IsNullOrEmpty(MyMapSaveData ) || MyMapSaveData == "Select address")
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Address is required", "Ok");
                        return;
                    }



                    if (string.IsNullOrEmpty(PhoneNumber))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Phone number is required", "Ok");
                        return;
                    }


                   
                    if (string.IsNullOrEmpty(MyAreaLocation) || MyAreaLocation == "Select district")
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "District is required", "Ok");
                        return;
                    }
                    // At least one image must remain. The delete path can empty the list, and this
                    // check then blocks the update.
                    if (MyImagePathData.Count == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Property image is required", "Ok");
                        return;
                    }
                    if (string.IsNullOrEmpty(amount))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Property amount is required", "Ok");
                        return;
                    }
                    // Four or more characters are needed, so "999" fails and "1000" passes. Only
                    // the length is checked here.
                    if (amount.Length <= 3)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Amount should be greater then 4 digit!!!", "Ok");
                        return;
                    }
                    if(string.IsNullOrEmpty(OwnerName))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Owner Name is required", "Ok");
                        return;
                    }
                    // Exactly ten characters are needed. The empty case was already rejected
                    // above, so Length is safe to read.
                    if (PhoneNumber.Length != 10)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Phone number shoud be 10 digit!!!", "Ok");
                        return;
                    }
                   
                   
                    UpdateAdsPostModel updateAds = new UpdateAdsPostModel();
                    updateAds.Id = Id;
                    updateAds.RoomType = MyRoomSelected;
                    updateAds.Address = MyMapSaveData;
                    updateAds.Latitude = MyLatitude;
                    updateAds.OwnerName = OwnerName;
                    updateAds.Longitude = MyLongitude;
                    updateAds.PhoneNumber = PhoneNumber;
                    updateAds.Area = MyAreaLocation;
                    // The email from preferences is lowercased for the update, while the new-post
                    // path sends it as stored.
                    updateAds.Email = UserEmail.ToLower();
                    updateAds.amount = amount;
                    updateAds.Description = Description;
                    // A null selection, empty text and "none" all send an empty period. Any other
                    // option text, such as "/month", is sent unchanged.
                    if (SelectedRoomtypeAmount != null)
                    {
                        if (!string.IsNullOrEmpty(SelectedRoomtypeAmount.RoomTypeAmountType))
                        {
                            if (SelectedRoomtypeAmount.RoomTypeAmountType == "none")
                            {
                                updateAds.amountforroomtype = "";
                            }
                            else
                            {
                                updateAds.amountforroomtype = SelectedRoomtypeAmount.RoomTypeAmountType;
                            }

                        }
                        else
                        {
                            updateAds.amountforroomtype = "";
                        }

                    }
                    else
                    {
                        updateAds.amountforroomtype = "";
                    }

                    string json = JsonConvert.SerializeObject(updateAds);

                    UserDialogs.Instance.ShowLoading("Updating please wait");
                    // AdsPostCount is 1 only while the upload is awaited, and it returns to 0
                    // before the loading dialog closes.
                    AdsPostCount++;
                    UserPostAdsRequestModelClass updatepostAds = await ServiceClientInstance.UserUpdatePostAds( json, MyImagePathData);
                    AdsPostCount = 0;
                    UserDialogs.Instance.HideLoading();

                    if (updatepostAds == null)
                    {
                        // A null response is reported as a server error. The alert is not awaited,
                        // so the method returns at once.
                        Application.Current.MainPage.DisplayAlert("Alert", "500 Internal Server Error", "Ok");
                        return;
                    }
                    if (updatepostAds.IsSuccess)
                    {
                        // On success, the static AppConstants flags reset Pagenum to 0 and mark
                        // the home UI for refresh, and a "Home" message is sent. The alert is not
                        // awaited before the main page is replaced.
                        AppConstants.Pagenum = 0;
                        AppConstants.HomeUITobeRefreshed = true;
                        MessagingCenter.Send<object, object>(this, "Home"," ");
                        Application.Current.MainPage.DisplayAlert("Success", "Your property info was successfully updated.", "Ok");

                        // Replacing MainPage with a new dashboard drops the whole current
                        // navigation stack, this page included.
                        Application.Current.MainPage = new DashBoardPage();

                    }
                    else
                    {
                        Application.Current.MainPage.DisplayAlert("Alert", updatepostAds.ErrorMessage, "Ok");

                    }



                }
              
            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
            }

        }
        #endregion
        #region User Current Location
        /// <summary>
        /// Geocodes the address text with Xamarin.Essentials and takes the coordinates of the first
        /// match. With no match the coordinates stay as they were, and any exception is shown as a
        /// toast with its message.
        /// </summary>
        async void Userlocation()
        {
            try
            {
                var locations = await Geocoding.GetLocationsAsync(MyMapSaveData);

                var location = locations?.FirstOrDefault();
                if (location != null)
                {
                    MyLatitude = Convert.ToString(location.Latitude);
                    MyLongitude = Convert.ToString(location.Longitude);
                 
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(new ToastConfig(ex.Message) { Position = ToastPosition.Bottom });
            }
        }
        #endregion
        #region Gallery image upload
        /// <summary>
        /// Lets the user pick one gallery photo, turns it into a JPG byte array and stores it
        /// through StoreImagePath. iOS picks a small photo and downsamples it to 300 by 300, while
        /// other platforms pick a large one and downsample it to 900 by 900. A null pick result
        /// ends the method with nothing stored.
        /// </summary>
        internal async Task UploadImageOperation()

        {
            if (Device.RuntimePlatform == "iOS")
            {
                var uploadPhoto = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Small,
                    RotateImage = false

                });
                if (uploadPhoto == null)
                {
                    return;
                }
                else

                {

                    // The photo is first written to a cache file with a unique GUID name because
                    // FFImageLoading's LoadFile reads from a path. The .png extension does not
                    // change the bytes written.
                    var guid = System.Guid.NewGuid();
                    string newFile = Path.Combine(FileSystem.CacheDirectory, $"" + guid + ".png");
                    using (var stream = uploadPhoto.GetStream())
                    using (var newStream = File.OpenWrite(newFile))
                        await stream.CopyToAsync(newStream);
                    // uploadPhotoAsync contains no await, so it reads the whole JPG stream before
                    // this using block disposes the stream, even though its task is not awaited.
                    using (var jpgstream = await ImageService.Instance
                    .LoadFile(newFile)

                    .DownSample(300, 300)
                    .AsJPGStreamAsync())
                        uploadPhotoAsync(jpgstream);
                }


            }
            else
            {
                var uploadPhoto = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {

                    PhotoSize = PhotoSize.Large,
                    RotateImage = false

                });
                if (uploadPhoto == null)
                {
                    return;
                }
                else

                {

                    var guid = System.Guid.NewGuid();
                    // Each pick writes a new file in the cache directory, and this method never
                    // deletes it.
                    string newFile = Path.Combine(FileSystem.CacheDirectory, $"" + guid + ".png");
                    using (var stream = uploadPhoto.GetStream())
                    using (var newStream = File.OpenWrite(newFile))
                        await stream.CopyToAsync(newStream);
                    using (var jpgstream = await ImageService.Instance
                    .LoadFile(newFile)

                     .DownSample(900, 900)
                    .AsJPGStreamAsync())
                        uploadPhotoAsync(jpgstream);
                }
            }

        }
        #endregion
        #region Camera Image Save
        /// <summary>
        /// Copies the stream into memory synchronously and passes the bytes to StoreImagePath. It
        /// does the same job for the gallery path as TakePhotoAsync does for the camera path.
        /// </summary>
        private async Task uploadPhotoAsync(Stream result)
        {
            byte[] data;
            using (MemoryStream memory = new MemoryStream())
            {
                result.CopyTo(memory);
                data = memory.ToArray();
            }

            StoreImagePath(data);
        }
        #endregion
        #region Store Images Path
        /// <summary>
        /// Adds one image under a new GUID id unless AdsPostCount is busy. With 0 to 4 images the
        /// add goes through, and at 5 an alert is shown instead. After the add, the add button
        /// stays visible up to 4 images and is hidden at 5, so 4 plus 1 gives 5 and hides it. Null
        /// data adds nothing and only shows the empty-state view.
        /// </summary>
        void StoreImagePath(byte[] datas)
        {
            if (AdsPostCount == 0)
            {
                var guid = System.Guid.NewGuid();
                var imagepath = new ImagePathContainClass();
                imagepath.PhotoPath = datas;
                imagepath.Imageid = Convert.ToString(guid);
                AdsPostCount = 0;
                if (datas != null)
                {
                    if (MyImagePathData.Count <= maxnumImage)
                    {
                        MycarouselVisible = true;
                        MyAdsVisible = false;
                        MyImagePathData.Add(imagepath);

                        if (MyImagePathData.Count <= maxnumImage)
                        {
                            AddImageVisible = true;
                        }
                        else
                        {
                            AddImageVisible = false;
                        }
                    }

                    else
                    {
                        Application.Current.MainPage.DisplayAlert("Alert", "Please Select 5 Images Only", "Ok");
                    }
                }
                else
                {
                    MyAdsVisible = true;
                }
            }
        }
        #endregion
        #region Camaera Image Upload
        /// <summary>
        /// Starts the camera loop without awaiting it, so the caller returns before any photo is
        /// taken.
        /// </summary>
        internal void TakeImageOperation()
        {
            PerformRepetOperation();
        }
        #endregion
        #region Take Photo from Camera
        /// <summary>
        /// Takes one camera photo, converts it like the gallery path and stores it. iOS captures at
        /// medium size and downsamples to 300 by 300, while other platforms capture large and
        /// downsample to 900 by 900. A null capture returns before the follow-up question.
        /// Otherwise the user is asked whether to add more, and Ok starts another round.
        /// </summary>
        private async Task PerformRepetOperation()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                var takePhoto = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                    RotateImage = false
                });
                if (takePhoto == null)
                {
                    return;
                }
                else

                {

                    var guid = System.Guid.NewGuid();
                    string newFile = Path.Combine(FileSystem.CacheDirectory, $"" + guid + ".png");
                    using (var stream = takePhoto.GetStream())
                    using (var newStream = File.OpenWrite(newFile))
                        await stream.CopyToAsync(newStream);
                    // TakePhotoAsync has no await inside, so it copies the JPG stream fully before
                    // the using block disposes it.
                    using (var jpgstream = await ImageService.Instance
                    .LoadFile(newFile)

                    .DownSample(300, 300)
                    .AsJPGStreamAsync())
                        TakePhotoAsync(jpgstream);
                }
            }
            else
            {
                var takePhoto = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    PhotoSize = PhotoSize.Large,
                    
                    RotateImage = false
                });
                if (takePhoto == null)
                {
                    return;
                }
                else

                {

                    var guid = System.Guid.NewGuid();
                    string newFile = Path.Combine(FileSystem.CacheDirectory, $"" + guid + ".png");
                    using (var stream = takePhoto.GetStream())
                    using (var newStream = File.OpenWrite(newFile))
                        await stream.CopyToAsync(newStream);


                    using (var jpgstream = await ImageService.Instance
                    .LoadFile(newFile)

                     .DownSample(900, 900)
                    .AsJPGStreamAsync())
                        TakePhotoAsync(jpgstream);
                }
            }

            if (await Application.Current.MainPage.DisplayAlert("Alert", "Do you want to add more Image's?", "Ok", "Cancel"))
            {
                // The next round starts without being awaited, so this call finishes while the
                // camera opens again. Every round asks the question again, and the image limit is
                // checked in StoreImagePath.
                PerformRepetOperation();
            }
        }
        #endregion
        #region Photo PAth for camera
        /// <summary>
        /// Reads the camera JPG stream into a byte array and stores it through StoreImagePath.
        /// </summary>
        private async Task TakePhotoAsync(Stream filestream)
        {
            byte[] data;
            using (MemoryStream memory = new MemoryStream())
            {
                filestream.CopyTo(memory);
                data = memory.ToArray();
            }

            StoreImagePath(data);
        }
        #endregion
        #region My Map Method Operation
        /// <summary>
        /// Opens the map page to choose an address, guarded by AdsPostCount. On Android it first
        /// sends "SystemFineLocationCheck" to any subscriber. This view model receives an address
        /// and coordinates only through the messages subscribed in getAreaLocation.
        /// </summary>
        private async Task MyMapOperations()
        {
            if (AdsPostCount == 0)
            {

                MyAddressVisible = false;
                AdsPostCount++;
                if (Device.RuntimePlatform == "Android")
                {
                    MessagingCenter.Send<object, object>(this, "SystemFineLocationCheck", "");
                }
                await Application.Current.MainPage.Navigation.PushAsync(new MapPage());
                // PushAsync completes once the page has been pushed, not when it closes, so the
                // guard is released while the map is still open.
                AdsPostCount = 0;

            }
        }
        #endregion
        #region Delete Image Operation
        /// <summary>
        /// The image is removed from the list first. A server delete is sent only while other
        /// images remain and a listing is being edited. When the last image is removed, no request
        /// is sent, and the view returns to the empty state.
        /// </summary>
        private async void DeleteImageOpertaion(object obj)
        {
            if (AdsPostCount == 0)

            {
                string UserEmail = Preferences.Get("Myemail", " ");
                // The parameter is cast to ImagePathContainClass. Its Imageid is a server id for
                // loaded images and a GUID for images added in this session.
                var ss = obj as ImagePathContainClass;
                MyImagePathData.Remove(ss);
                AdsPostCount = 0;

                // When images remain but the form is not in edit mode, the removal is local only
                // and no visibility flag changes.
                if (MyImagePathData.Count != 0 && VisibleUpdatePoatAds)
                {
                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        UserDialogs.Instance.ShowLoading("Loading Please  Wait...");

                        // The server delete uses the stored email and the image id. A null
                        // response ends the method silently, with the item already removed from
                        // the list.
                        DeleteImageModel model = await ServiceClientInstance.DeleteImageOperation(UserEmail, ss.Imageid);

                        UserDialogs.Instance.HideLoading();
                        if (model is null)
                        {
                            return;
                        }
                        if (model.IsSuccess)
                        {
                            UserDialogs.Instance.Toast(new ToastConfig("Property image successfully deleted.") { Position = ToastPosition.Bottom });
                            MycarouselVisible = true;
                            MyAdsVisible = false;
                            AddImageVisible = true;
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", model.ErrorMessage, "OK");

                        }

                    }
                    else
                    {
                        UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                    }
                }
                else if (MyImagePathData.Count == 0)
                {
                    // With no images left, the carousel is hidden, the empty-state view is shown
                    // and the add button is hidden.
                    MycarouselVisible = false;
                    MyAdsVisible = true;
                    AddImageVisible = false;
                    AddImageVisible = false;
                }
            }


        }
        #endregion
        #region Adding Ads Post Method
        /// <summary>
        /// Validates and submits a new listing. The checks run in order: type, address, phone,
        /// district, images, amount, phone length. The first failure shows an alert and stops. Any
        /// exception in this method, including from the upload, is caught and its message shown in
        /// an alert.
        /// </summary>
        private async Task AdsPostData()
        {


           try
            {
                if (AdsPostCount == 0)
                {
                    // The email from preferences defaults to a single space when none is stored,
                    // and it is sent unchanged.
                    string UserEmail = Preferences.Get("Myemail", " ");

                    // The placeholder and empty text are both rejected, as in the update path.
                    if (string.IsNullOrEmpty(MyRoomSelected) || MyRoomSelected == "Select Property Type")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Room type is required", "Ok");
                    return;
                }
                if (string.IsNullOrEmpty(MyMapSaveData) || MyMapSaveData == "Select address" )
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Property address is required", "Ok");
                    return;
                }
                if (string.IsNullOrEmpty(PhoneNumber))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Phone number is required", "Ok");
                    return;
                }
                if (string.IsNullOrEmpty(MyAreaLocation) || MyAreaLocation == "Select district")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "District is required", "Ok");
                    return;
                }
                if (MyImagePathData.Count == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please add property image", "Ok");
                    return;

                }
                if (string.IsNullOrEmpty(amount))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Amount is required", "Ok");
                    return;
                }
                // Exactly ten characters are needed. Empty text was rejected above, so Length is
                // safe to read here.
                if (PhoneNumber.Length != 10)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Phone number shoud be 10 digit", "Ok");
                    return;
                }



                


                    // Connectivity is checked only after validation, so an offline user still sees
                    // validation alerts before the offline toast.
                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        



                        AdsPostRequestModelClass ads = new AdsPostRequestModelClass();

                        ads.RoomType = MyRoomSelected;
                        ads.Address = MyMapSaveData;
                        ads.Latitude = MyLatitude;
                        ads.Longitude = MyLongitude;
                        ads.PhoneNumber = PhoneNumber;
                        ads.Area = MyAreaLocation;
                        ads.OwnerName = OwnerName;
                        ads.Email = UserEmail;
                        ads.amount = amount;
                        ads.Description = Description;
                        // Uses the same period mapping as the update path: null, empty or "none"
                        // gives an empty string.
                        if (SelectedRoomtypeAmount != null)
                        {
                            if (!string.IsNullOrEmpty(SelectedRoomtypeAmount.RoomTypeAmountType))
                            {
                                if (SelectedRoomtypeAmount.RoomTypeAmountType == "none")
                                {
                                    ads.amountforroomtype = "";
                                }
                                else
                                {
                                    ads.amountforroomtype = SelectedRoomtypeAmount.RoomTypeAmountType;
                                }

                            }
                            else
                            {
                                ads.amountforroomtype = "";
                            }

                        }
                        else
                        {
                            ads.amountforroomtype = "";
                        }
                        string json = JsonConvert.SerializeObject(ads);
                        // The guard is raised just before the upload and lowered in both the null
                        // and the non-null outcome.
                        AdsPostCount++;

                        UserDialogs.Instance.ShowLoading("Loading Please  Wait");
                        // after convert class object to json format post it 
                        UserPostAdsRequestModelClass postAds = await ServiceClientInstance.UserPostAds(json, MyImagePathData);
                    UserDialogs.Instance.HideLoading();
                    if (postAds == null)
                    {
                        AdsPostCount = 0;
                        // A null response is treated as a server failure, and the form keeps all
                        // its entered values for a retry.
                        UserDialogs.Instance.Toast(new ToastConfig("Please try again later server error") { Position = ToastPosition.Bottom });
                        return;
                    }
                    AdsPostCount = 0;
                    if (postAds.IsSuccess)
                    {
                        AppConstants.Pagenum = 0;
                        AppConstants.HomeUITobeRefreshed = true;
                        // No success alert is shown here. The flags reset Pagenum to 0 and mark
                        // the home UI for refresh, then the dashboard replaces the main page.
                        Application.Current.MainPage = new DashBoardPage();

                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", postAds.ErrorMessage, "Ok");

                    }

                }
                else
                {
                        UserDialogs.Instance.Toast(new ToastConfig("Please connect your device to internet!!!") { Position = ToastPosition.Bottom });
                }

                       

                    
                }
            }
            catch(Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", ex.Message, "Ok");

            }
        }
        #endregion
        #region Getting Model Type
        /// <summary>
        /// Loads property types for the picker. Offline state, a null response or an unsuccessful
        /// response all leave the current list unchanged and show nothing to the user.
        /// </summary>
        internal async Task GetRoomType()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                RoomTypesRosponseModel rosponseModel = await ServiceClientInstance.GetRoomTypes();
                if (rosponseModel == null)
                {
                    return;
                }
                if (rosponseModel.IsSuccess)
                {
                    MyRoomTypeJsonModelClass = new ObservableCollection<RoomTypeDatum>(rosponseModel.Data);
                }
            }


        }
        #endregion
        #region Getting Area from MapPage
        // method to get the Area from the MapPage
        private void getAreaLocation()
        {
            // The subscriptions are tied to this instance and accept any sender. Each handler
            // casts its argument to string and assigns it directly, so the map result fills the
            // fields that both submit paths validate.
            MessagingCenter.Subscribe<object, object>(this, "Mylatitude", async (sender, arg) => MyLatitude = (string)arg);
            MessagingCenter.Subscribe<object, object>(this, "MyLogintude", async (sender, arg) => MyLongitude = (string)arg);
            MessagingCenter.Subscribe<object, object>(this,"MyAdress",async (sender,arg) =>MyMapSaveData =(string)arg );
        }
        #endregion
        #region Permission Request 

        /// <summary>
        /// Checks camera and photo permissions and requests both if either is not granted. It
        /// returns false only when the request comes back Denied for either one. Other non-granted
        /// results, such as Unknown or Restricted, still return true. For example, camera Granted
        /// and photos Denied after the request gives false.
        /// </summary>
        internal async Task<bool> RequestCameraAndGalleryPermissions()
        {

            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var fileStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
            if (cameraStatus != PermissionStatus.Granted || fileStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Photos);
                var camerastatus = results[Permission.Camera];
                var filestatus = results[Permission.Photos];

                if (camerastatus == PermissionStatus.Denied || filestatus == PermissionStatus.Denied)
                {

                    return false;
                }
            }
            return true;
        }

        #endregion

    }
}
