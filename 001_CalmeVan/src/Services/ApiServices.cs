/*
 * Wraps every call the app makes to its backend REST API, reached through one lazily created
 * shared instance whose HttpClient has its base address and JSON Accept header set in the
 * constructor. Each method builds a request from a query string, a JSON body or a multipart form,
 * then awaits the response. It throws on a non-success status, then streams the body through a
 * JsonTextReader into one reusable Newtonsoft serializer. Any exception, whether network, HTTP
 * status or JSON, is caught: the message goes to the console and the method returns null, so every
 * caller must check for null before using the result.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CalmeVan.Model.AsdPost;
using CalmeVan.Model.Camera;
using CalmeVan.Model.CommonResponse;
using CalmeVan.Model.District;
using CalmeVan.Model.Filter;
using CalmeVan.Model.Home;
using CalmeVan.Model.Image;
using CalmeVan.Model.MyAdsPost;
using CalmeVan.Model.Password;
using CalmeVan.Model.Profile;
using CalmeVan.Model.SignUP;
using CalmeVan.Model.Sigin;
using CalmeVan.Model.Update;
using CalmeVan.Model.Version;
using Newtonsoft.Json;

namespace CalmeVan.Services
{
    public class ApiServices
    {
        /// <summary>
        /// Created on the first read of ServiceClientInstance and reused afterwards, so every
        /// caller of that property shares one HttpClient and its headers.
        /// </summary>
        private static ApiServices _ServiceClientInstance;
        /// <summary>
        /// Shared connection for most calls, configured once in the constructor, so the relative
        /// paths passed to GetAsync, PostAsync and DeleteAsync resolve against the base address.
        /// </summary>
        HttpClient client;


        /// <summary>
        /// Lazy creation: the first read builds the instance and every later read returns that same
        /// object.
        /// </summary>
        public static ApiServices ServiceClientInstance
        {
            get
            {
                {
                    if (_ServiceClientInstance == null)
                    {
                        _ServiceClientInstance = new ApiServices();

                    }
                    return _ServiceClientInstance;

                }
            }
        }



        /// <summary>
        /// One serializer reused by every method to read response bodies; each call supplies its
        /// own JsonTextReader, so the reader state is not shared between calls.
        /// </summary>
        private readonly JsonSerializer _Serializer = new JsonSerializer();

        /// <summary>
        /// Public, so code can also build separate instances, each with its own HttpClient,
        /// alongside the shared one.
        /// </summary>
        public ApiServices()
        {
            client = new HttpClient();
            // Base address comes from AppConstants.ApiWebUrl; every endpoint path in this class is
            // relative to it.
            client.BaseAddress = new System.Uri(Constants.AppConstants.ApiWebUrl);
            // The Accept header set here is sent with every request on client, asking the server
            // for JSON replies.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Fetches one page of room listings, optionally filtered by area and room type. For
        /// example, PageNumber "2", Area null and RoomType "Single Room" give the path
        /// HomePage/Rooms?PageNumber=2&amp;PageSize=10&amp;Area=&amp;RoomType=Single%20Room.
        /// PageNumber is inserted as given, without escaping or validation.
        /// </summary>
        public async Task<HomeModel> GetAllHomeData(string PageNumber, string Area, string RoomType)
        {

            // Page size is fixed at ten; callers cannot change it.
            int pagesize = 10;

            try
            {

                // A null area or room type is replaced by an empty string before escaping, so the
                // server receives the parameter with no text instead of EscapeDataString throwing.
                var response = await client.GetAsync("HomePage/Rooms?PageNumber=" + PageNumber + "&PageSize=" + pagesize.ToString() + "&Area=" + System.Uri.EscapeDataString(Area ?? "") + "&RoomType=" + System.Uri.EscapeDataString(RoomType ?? ""));
                // Any non-2xx status throws here and ends in the catch below, which turns it into
                // a null result.
                response.EnsureSuccessStatusCode();
                // The body is streamed into the serializer rather than read into a string first;
                // the using blocks dispose the stream, reader and JSON reader once deserializing
                // ends.
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<HomeModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                // Network, HTTP status and JSON errors all end here; only the message is logged
                // and the caller receives null.
                System.Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Reads every room in one unpaged request. The body is deserialized straight into a List
        /// of AppDatum, so the server must reply with a top-level JSON array; an object there
        /// throws and the method returns null.
        /// </summary>
        public async Task<System.Collections.Generic.List<AppDatum>> GetAllRooms()
        {

            try
            {

                var response = await client.GetAsync("HomePage/GetAllRooms");
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<System.Collections.Generic.List<AppDatum>>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Signs in by posting the email and password as JSON. The reply is read as a
        /// CommonResponseModel, so a rejected sign-in with a 2xx status still returns that model.
        /// The caller must judge success from the model, while transport or status failures give
        /// null.
        /// </summary>
        public async Task<CalmeVan.Model.CommonResponse.CommonResponseModel> GetUserData(string email, string password)
        {

            try
            {

                // SIginInApiResponse serves here as the request body, serialized with its
                // lower-case email and password property names.
                var json = JsonConvert.SerializeObject(new SIginInApiResponse()
                {
                    email = email,
                    password = password
                });
                // This call uses its own HttpClient with the same base address instead of the
                // shared one. That client carries no JSON Accept header and is disposed when the
                // block ends.
                using (var httpclient = new HttpClient())
                {
                    httpclient.BaseAddress = new System.Uri(Constants.AppConstants.ApiWebUrl);
                    // StringContent sets the Content-Type to application/json with a UTF-8
                    // charset.
                    var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await httpclient.PostAsync("api/HouseOwnerProfilePage/Signin", httpContent);
                    response.EnsureSuccessStatusCode();
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var streamReader = new StreamReader(stream))
                    using (var jsonTextReader = new JsonTextReader(streamReader))
                    {
                        return _Serializer.Deserialize<CalmeVan.Model.CommonResponse.CommonResponseModel>(jsonTextReader);
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Creates an account by posting email and password as JSON through the shared client. The
        /// reply's IsSuccess, Remark and ErrorMessage report how the server handled it, and null
        /// means the request or parsing itself failed.
        /// </summary>
        public async Task<CalmeVan.Model.SignUP.SignUpApiResponseClass> UserSignUpOPeration(string email, string password)
        {
            try
            {

                var json = JsonConvert.SerializeObject(new SignUpApiRequestClass()
                {
                    email = email,
                    password = password
                });
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await client.PostAsync("api/HouseOwnerProfilePage/AddHouseOwnerProfile", httpContent);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<CalmeVan.Model.SignUP.SignUpApiResponseClass>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }




        }

        /// <summary>
        /// Fetches the published iOS and Android version strings and app URLs as an
        /// AppVersionResponseClass. Version here is the Version namespace type, not the Update one.
        /// </summary>
        public async Task<AppVersionResponseClass> GetVersionApp()
        {

            try
            {

                var response = await client.GetAsync("AppVersion/GetAppVersion");
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<AppVersionResponseClass>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Looks up a profile by email, with args escaped into the query string. Unlike
        /// GetAllHomeData there is no null fallback, so a null args throws inside EscapeDataString
        /// and the catch turns that into null.
        /// </summary>
        public async Task<UserProfileApiResponseClass> GetUserProfileData(string args)
        {

            try
            {
                var response = await client.GetAsync("api/HouseOwnerProfilePage/GetHouseOwnerProfileById?email=" + System.Uri.EscapeDataString(args));
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<UserProfileApiResponseClass>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }


        }

        /// <summary>
        /// Uploads one profile image as multipart form data, with the email in the query string.
        /// The image bytes are wrapped in a stream and sent as a single part, and the reply is read
        /// as UserUploadImageRequesModelClass.
        /// </summary>
        public async Task<UserUploadImageRequesModelClass> UplaodUserProfileImage(string email, byte[] image)
        {
            try
            {

                HttpContent imageContentdata = new StreamContent(new MemoryStream(image));
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    using (var content = new MultipartFormDataContent())
                    {
                        // The part is named formfiles and the third argument is the file name in
                        // its header, so every image is labeled .jpg whatever its bytes hold.
                        content.Add(imageContentdata, "formfiles", ".jpg");
                        // Sent through the shared client, so the constructor's base address and
                        // Accept header apply to this request.
                        var response = await client.PostAsync("api/HouseOwnerProfilePage/UploadHouseOwnerProfileImg?email=" + System.Uri.EscapeDataString(email), content);
                        response.EnsureSuccessStatusCode();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var streamReader = new StreamReader(stream))
                        using (var jsonTextReader = new JsonTextReader(streamReader))
                        {
                            return _Serializer.Deserialize<UserUploadImageRequesModelClass>(jsonTextReader);
                        }

                    }



                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }

        }


        /// <summary>
        /// Changes the name stored for the given email by posting both as JSON to the update
        /// endpoint. The reply is read as UserNameRequestModel.
        /// </summary>
        public async Task<UserNameRequestModel> UserUpdateProfileData(string name, string email)
        {

            try
            {

                var json = JsonConvert.SerializeObject(new UserProfileUpdateRequestModelClass()
                {
                    email = email,
                    name = name
                });
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await client.PostAsync("api/HouseOwnerProfilePage/UpdateHouseOwnerProfileById", httpContent);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<UserNameRequestModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }





        }

        /// <summary>
        /// Creates a listing in one multipart request. Each image in myimagelist becomes a
        /// formfiles part in list order, then jsoncontent, already serialized by the caller, is
        /// added as the propertyinfo part. An empty image list still posts the listing with only
        /// the propertyinfo part.
        /// </summary>
        public async Task<UserPostAdsRequestModelClass> UserPostAds(string jsoncontent, System.Collections.ObjectModel.ObservableCollection<ImagePathContainClass> myimagelist)
        {

            try
            {
                // StringContent built without a media type is sent as text/plain in UTF-8, so the
                // server receives the listing JSON as a plain form field, not as a JSON body.
                HttpContent propertyInfo = new StringContent(jsoncontent);

                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    using (var content = new MultipartFormDataContent())
                    {
                        foreach (ImagePathContainClass insertimage in myimagelist)
                        {
                            // Each item's PhotoPath byte array becomes its own stream part, all
                            // sharing the part name formfiles and the file name .jpg.
                            HttpContent imageContentdata = new StreamContent(new MemoryStream(insertimage.PhotoPath));
                            content.Add(imageContentdata, "formfiles", ".jpg");
                        }
                        // Property details are added after all images, so in the request body the
                        // formfiles parts come first.
                        content.Add(propertyInfo, "propertyinfo");
                        var response = await client.PostAsync("HomePage/UploadPropertyDetails", content);
                        response.EnsureSuccessStatusCode();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var streamReader = new StreamReader(stream))
                        using (var jsonTextReader = new JsonTextReader(streamReader))
                        {
                            return _Serializer.Deserialize<UserPostAdsRequestModelClass>(jsonTextReader);
                        }

                    }

                }

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }






        }

        /// <summary>
        /// Fetches rooms for the given area names. A null args is sent as an empty AreasName value
        /// instead of throwing.
        /// </summary>
        public async Task<FilterPageModelClass> GetFilterData(string args)
        {

            try
            {

                var response = await client.GetAsync("HomePage/RoomsWithAreas?AreasName=" + System.Uri.EscapeDataString(args ?? ""));
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<FilterPageModelClass>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads the room types the server offers into RoomTypesRosponseModel.
        /// </summary>
        public async Task<RoomTypesRosponseModel> GetRoomTypes()
        {

            try
            {

                var response = await client.GetAsync("RoomType/GetRoomTypes");
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<RoomTypesRosponseModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }

        }


        /// <summary>
        /// Starts password recovery for an email. The email travels escaped in the query string and
        /// the POST carries no body. A null email throws in EscapeDataString and the method returns
        /// null.
        /// </summary>
        public async Task<ForgetPasswordRequestModelClass> ForgetPasswordOpertion(string email)
        {

            try
            {
                var response = await client.PostAsync("api/HouseOwnerProfilePage/ForgotPassword?email=" + System.Uri.EscapeDataString(email), null);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<ForgetPasswordRequestModelClass>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Sets a new password for an email, with both values escaped into the query string of a
        /// bodyless POST. For example, a password containing &amp; or + is encoded as %26 or %2B,
        /// so it cannot split into another query parameter.
        /// </summary>
        public async Task<SetNewPasswordModelClass> SetNewPasswordOperation(string email, string password)
        {
            try
            {
                var response = await client.PostAsync("api/HouseOwnerProfilePage/ResetPassword?email=" + System.Uri.EscapeDataString(email) + "&newpassword=" + System.Uri.EscapeDataString(password), null);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<SetNewPasswordModelClass>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Lists the listings posted under one email, read into UserAdsPostResponseModelClass; a
        /// null email gives null as in the other escaped lookups.
        /// </summary>
        public async Task<UserAdsPostResponseModelClass> GetUserAdsOperation(string email)
        {

            try
            {

                var response = await client.GetAsync("HomePage/RoomsByEmailID?email=" + System.Uri.EscapeDataString(email));
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<UserAdsPostResponseModelClass>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Uses the same multipart layout as UserPostAds, with image parts named formfiles followed
        /// by jsoncontent as the propertyinfo part. It posts to the update endpoint, and the reply
        /// is read into the same UserPostAdsRequestModelClass.
        /// </summary>
        public async Task<UserPostAdsRequestModelClass> UserUpdatePostAds(string jsoncontent, System.Collections.ObjectModel.ObservableCollection<ImagePathContainClass> myimagelist)
        {

            try
            {
                HttpContent propertyInfo = new StringContent(jsoncontent);

                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    using (var content = new MultipartFormDataContent())
                    {
                        foreach (ImagePathContainClass insertimage in myimagelist)
                        {
                            HttpContent imageContentdata = new StreamContent(new MemoryStream(insertimage.PhotoPath));
                            content.Add(imageContentdata, "formfiles", ".jpg");
                        }
                        content.Add(propertyInfo, "propertyinfo");
                        var response = await client.PostAsync("HomePage/UpdatePropertyDetails", content);
                        response.EnsureSuccessStatusCode();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var streamReader = new StreamReader(stream))
                        using (var jsonTextReader = new JsonTextReader(streamReader))
                        {
                            return _Serializer.Deserialize<UserPostAdsRequestModelClass>(jsonTextReader);
                        }

                    }

                }

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }







        }

        /// <summary>
        /// Deletes one image of a listing with HTTP DELETE. The email is escaped but Id is appended
        /// as is, so it must already be URL-safe; a null Id concatenates as an empty value.
        /// </summary>
        public async Task<CalmeVan.Model.Image.DeleteImageModel> DeleteImageOperation(string email, string Id)
        {
            try
            {
                var response = await client.DeleteAsync("HomePage/DeleteHomePageImageInfoById?email=" + System.Uri.EscapeDataString(email) + "&imageId=" + Id);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<CalmeVan.Model.Image.DeleteImageModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Adds images to an existing listing. Each AdsPostPageModelClass supplies its ImagePath
        /// bytes as a formfiles part, and propertyId follows as a text part of the same name rather
        /// than in the query string.
        /// </summary>
        public async Task<CalmeVan.Model.Image.UpdateImageModel> UpdateImageOperations(string propertyId, System.Collections.ObjectModel.ObservableCollection<AdsPostPageModelClass> myimagelist)
        {
            try
            {
                HttpContent propertyInfo = new StringContent(propertyId);

                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    using (var content = new MultipartFormDataContent())
                    {
                        foreach (AdsPostPageModelClass insertimage in myimagelist)
                        {
                            HttpContent imageContentdata = new StreamContent(new MemoryStream(insertimage.ImagePath));
                            content.Add(imageContentdata, "formfiles", ".jpg");
                        }
                        content.Add(propertyInfo, "propertyId");
                        var response = await client.PostAsync("HomePage/AddRoomImageById", content);
                        response.EnsureSuccessStatusCode();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var streamReader = new StreamReader(stream))
                        using (var jsonTextReader = new JsonTextReader(streamReader))
                        {
                            return _Serializer.Deserialize<CalmeVan.Model.Image.UpdateImageModel>(jsonTextReader);
                        }

                    }

                }

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Calls the ResendOTP endpoint for an email, using a bodyless POST with the escaped email
        /// in the query string.
        /// </summary>
        public async Task<UserResendCodeModel> UserPostResendCodeOperation(string email)
        {
            try
            {
                var response = await client.PostAsync("api/HouseOwnerProfilePage/ResendOTP?email=" + System.Uri.EscapeDataString(email), null);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<UserResendCodeModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Deletes a listing by id with HTTP DELETE. The id is appended without escaping, and the
        /// reply is read as UserDeleteAdsModel.
        /// </summary>
        public async Task<CalmeVan.Model.MyAdsPost.UserDeleteAdsModel> AsdDeletePostOperation(string Id)
        {
            try
            {
                var response = await client.DeleteAsync("HomePage/DeleteRoomById?id=" + Id);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<CalmeVan.Model.MyAdsPost.UserDeleteAdsModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Only reads: a GET by property id, appended unescaped, that returns a UserUpdateAdsModel
        /// whose data holds the listing and its images.
        /// </summary>
        public async Task<CalmeVan.Model.Update.UserUpdateAdsModel> UserAdsUpdateByIdOperation(string id)
        {
            try
            {

                var response = await client.GetAsync("HomePage/RoomsByPropertyID?PropertyId=" + id);
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<CalmeVan.Model.Update.UserUpdateAdsModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Fetches all districts in one unpaged request into DistrictResponseModel. Like every
        /// method here, it returns null on any failure.
        /// </summary>
        public async Task<DistrictResponseModel> GetDistrictList()
        {


            try
            {
                var response = await client.GetAsync("Districts/GetAllDistrict");
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    return _Serializer.Deserialize<DistrictResponseModel>(jsonTextReader);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }
    }

}
