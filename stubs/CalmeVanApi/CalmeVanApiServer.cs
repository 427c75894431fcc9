// Stands in for the CalmeVan app's backend (the HomePage, HouseOwnerProfilePage, AppVersion, RoomType and
// Districts endpoints that ApiServices calls) and for the Google Maps web API (place autocomplete, geocoding).
// Everything is kept in memory, seeded from seed.json and places.json beside the assembly.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CalmeVanApi
{
    public class Owner
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string ProfileImgId { get; set; }
        public int RegeneratedOTP { get; set; }
    }

    public class Room
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string OwnerName { get; set; }
        public string PhoneNumber { get; set; }
        public string RoomType { get; set; }
        public string Area { get; set; }
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Amount { get; set; }
        public string AmountForRoomType { get; set; }
        public string Description { get; set; }
        public DateTime DateTimePosted { get; set; }
        public DateTime ExpireAt { get; set; }
        public List<string> Images { get; set; } = new List<string>();
    }

    public class Item
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class AppVersionInfo
    {
        public string Id { get; set; }
        public string iOSVersion { get; set; }
        public string androidVersion { get; set; }
        public string iOSAppURL { get; set; }
        public string androidAppURL { get; set; }
    }

    public class Place
    {
        public string Description { get; set; }
        [JsonPropertyName("place_id")]
        public string PlaceId { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    // The "propertyinfo" JSON part of a post or an update (AdsPostRequestModelClass / UpdateAdsPostModel).
    public class PropertyInfo
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address { get; set; }
        public string Area { get; set; }
        public string Description { get; set; }
        public string RoomType { get; set; }
        public string amountforroomtype { get; set; }
        public string amount { get; set; }
        public DateTime ExpDateTime { get; set; }
        public string OwnerName { get; set; }
        public string PhoneNumber { get; set; }
    }

    // The JSON body of Signin, AddHouseOwnerProfile and UpdateHouseOwnerProfileById.
    public class Body
    {
        public string email { get; set; }
        public string password { get; set; }
        public string name { get; set; }
    }

    public class Store
    {
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };

        public List<Item> RoomTypes { get; set; }
        public List<Item> Districts { get; set; }
        public AppVersionInfo AppVersion { get; set; }
        public List<Owner> Owners { get; set; }
        public List<Room> Rooms { get; set; }
        public Dictionary<string, byte[]> Pngs { get; set; }
        public Dictionary<string, byte[]> Images { get; } = new Dictionary<string, byte[]>();
        public List<Place> Places { get; set; }

        public Owner FindOwner(string email)
        {
            return Owners.FirstOrDefault(o => string.Equals(o.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public string AddImage(byte[] bytes)
        {
            var id = Guid.NewGuid().ToString("N");
            Images[id] = bytes;
            return id;
        }

        public static Store Load(string dir)
        {
            var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(dir, "seed.json")), Json);
            s.Places = JsonSerializer.Deserialize<List<Place>>(File.ReadAllText(Path.Combine(dir, "places.json")), Json);
            foreach (var r in s.Rooms)
            {
                r.Images = r.Images.Select(k => s.AddImage(s.Pngs[k])).ToList();
                r.ExpireAt = r.DateTimePosted.AddDays(30);
            }
            foreach (var o in s.Owners.Where(o => o.ProfileImgId != null))
            {
                o.ProfileImgId = s.AddImage(s.Pngs[o.ProfileImgId]);
            }
            return s;
        }
    }

    public static class CalmeVanApiServer
    {
        // Builds the server with a fresh store; the store is the app's singleton:
        // app.Services.GetRequiredService<CalmeVanApi.Store>().
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var s = Store.Load(AppContext.BaseDirectory);
            builder.Services.AddSingleton(s);
            var app = builder.Build();

            object L(Func<object> f)
            {
                lock (s)
                {
                    return f();
                }
            }
            object Ok(object data = null) => new { IsSuccess = true, Data = data, Remark = "Success", ErrorMessage = (string)null };
            object Fail(string error) => new { IsSuccess = false, Data = (object)null, Remark = "Failed", ErrorMessage = error };
            bool Is(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
            double Num(string v) => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
            string Url(HttpRequest q, string id) => id == null ? null : $"{q.Scheme}://{q.Host}/images/{id}";
            IEnumerable<Room> Newest() => s.Rooms.OrderByDescending(r => r.DateTimePosted);
            object Profile(Owner o, HttpRequest q) => new { o.Id, o.Name, Latitude = 0.0, o.RegeneratedOTP, Longitude = 0.0, o.ProfileImgId, ProfileImgUrl = Url(q, o.ProfileImgId), o.Email };
            object RoomJson(Room r, HttpRequest q) => new
            {
                id = r.Id, expireAt = r.ExpireAt, phoneNumber = r.PhoneNumber, roomType = r.RoomType, amountforroomtype = r.AmountForRoomType,
                Description = r.Description, email = r.Email, address = r.Address, area = r.Area, ownerName = r.OwnerName, amount = r.Amount,
                latitude = r.Latitude, longitude = r.Longitude, dateTimePosted = r.DateTimePosted, expDateTime = r.ExpireAt,
                profileImgUrl = Url(q, s.FindOwner(r.Email)?.ProfileImgId),
                product_Images = r.Images.Select(i => new { id = i, imageName = i, imageURl = Url(q, i) }).ToList()
            };
            object FilterJson(Room r, HttpRequest q) => new
            {
                r.Id, r.PhoneNumber, r.RoomType, r.Email, r.Address, r.Area, r.Latitude, r.Longitude, ExpDateTime = r.ExpireAt,
                ProfileImgUrl = Url(q, s.FindOwner(r.Email)?.ProfileImgId),
                product_Images = r.Images.Select(i => new { ID = i, ImageName = i, ImageURl = Url(q, i) }).ToList()
            };
            async Task<(IFormCollection, List<byte[]>)> ReadForm(HttpRequest q)
            {
                var form = await q.ReadFormAsync();
                var files = new List<byte[]>();
                foreach (var file in form.Files.GetFiles("formfiles"))
                {
                    using var ms = new MemoryStream();
                    await file.CopyToAsync(ms);
                    files.Add(ms.ToArray());
                }
                return (form, files);
            }
            void Apply(Room r, PropertyInfo p, List<byte[]> files)
            {
                r.RoomType = p.RoomType;
                r.Address = p.Address;
                r.Latitude = Num(p.Latitude);
                r.Longitude = Num(p.Longitude);
                r.OwnerName = p.OwnerName;
                r.PhoneNumber = p.PhoneNumber;
                r.Area = p.Area;
                r.Amount = p.amount;
                r.AmountForRoomType = p.amountforroomtype;
                r.Description = p.Description;
                r.ExpireAt = p.ExpDateTime > r.DateTimePosted ? p.ExpDateTime : r.DateTimePosted.AddDays(30);
                r.Images.ForEach(i => s.Images.Remove(i));
                r.Images = files.Select(s.AddImage).ToList();
            }
            object SendCode(HttpRequest q) => L(() =>
            {
                var o = s.FindOwner(q.Query["email"]);
                if (o == null)
                {
                    return Fail("No account is registered with this email");
                }
                o.RegeneratedOTP = Random.Shared.Next(1000, 10000);
                Console.WriteLine($"mail to {o.Email}: code {o.RegeneratedOTP}");
                return Ok();
            });

            app.MapGet("HomePage/Rooms", (HttpRequest q) => L(() =>
            {
                int page = Math.Max(1, int.TryParse(q.Query["PageNumber"], out var n) ? n : 1);
                int size = Math.Max(1, int.TryParse(q.Query["PageSize"], out var z) ? z : 10);
                string area = q.Query["Area"], type = q.Query["RoomType"];
                var all = Newest().Where(r => (string.IsNullOrWhiteSpace(area) || Is(r.Area, area)) && (string.IsNullOrWhiteSpace(type) || Is(r.RoomType, type))).ToList();
                int pages = (all.Count + size - 1) / size;
                string Link(int k) => $"{q.Scheme}://{q.Host}/HomePage/Rooms?PageNumber={k}&PageSize={size}&Area={Uri.EscapeDataString(area ?? "")}&RoomType={Uri.EscapeDataString(type ?? "")}";
                return new
                {
                    pageNumber = page, pageSize = size, firstPage = Link(1), lastPage = Link(Math.Max(pages, 1)), totalPages = pages, totalRecords = all.Count,
                    nextPage = page < pages ? Link(page + 1) : null, previousPage = page > 1 ? Link(page - 1) : null,
                    data = all.Skip((page - 1) * size).Take(size).Select(r => RoomJson(r, q)).ToList(), succeeded = true, errors = (object)null, message = (object)null
                };
            }));
            app.MapGet("HomePage/GetAllRooms", (HttpRequest q) => L(() => Newest().Select(r => RoomJson(r, q)).ToList()));
            app.MapGet("HomePage/RoomsWithAreas", (HttpRequest q) => L(() =>
            {
                string area = q.Query["AreasName"];
                return Ok(Newest().Where(r => string.IsNullOrWhiteSpace(area) || Is(r.Area, area)).Select(r => FilterJson(r, q)).ToList());
            }));
            app.MapGet("HomePage/RoomsByEmailID", (HttpRequest q) => L(() => new
            {
                data = Newest().Where(r => Is(r.Email, q.Query["email"])).Select(r => RoomJson(r, q)).ToList(), succeeded = true, errors = (object)null, message = "Success"
            }));
            app.MapGet("HomePage/RoomsByPropertyID", (HttpRequest q) => L(() =>
            {
                var r = s.Rooms.FirstOrDefault(x => x.Id == q.Query["PropertyId"]);
                return new { data = r == null ? null : RoomJson(r, q), succeeded = r != null, errors = (object)null, message = r == null ? "Property not found" : "Success" };
            }));
            app.MapPost("HomePage/UploadPropertyDetails", async (HttpRequest q) =>
            {
                var (form, files) = await ReadForm(q);
                return L(() =>
                {
                    var p = JsonSerializer.Deserialize<PropertyInfo>(form["propertyinfo"].ToString(), Store.Json);
                    var o = s.FindOwner(p.Email);
                    if (o == null)
                    {
                        return Fail("Please sign in to post a property");
                    }
                    var r = new Room { Id = Guid.NewGuid().ToString("N"), Email = o.Email, DateTimePosted = DateTime.Now };
                    Apply(r, p, files);
                    s.Rooms.Add(r);
                    return Ok(RoomJson(r, q));
                });
            });
            app.MapPost("HomePage/UpdatePropertyDetails", async (HttpRequest q) =>
            {
                var (form, files) = await ReadForm(q);
                return L(() =>
                {
                    var p = JsonSerializer.Deserialize<PropertyInfo>(form["propertyinfo"].ToString(), Store.Json);
                    var r = s.Rooms.FirstOrDefault(x => x.Id == p.Id?.Trim());
                    if (r == null)
                    {
                        return Fail("Property not found");
                    }
                    Apply(r, p, files);
                    return Ok(RoomJson(r, q));
                });
            });
            app.MapPost("HomePage/AddRoomImageById", async (HttpRequest q) =>
            {
                var (form, files) = await ReadForm(q);
                return L(() =>
                {
                    var r = s.Rooms.FirstOrDefault(x => x.Id == form["propertyId"]);
                    if (r == null)
                    {
                        return Fail("Property not found");
                    }
                    r.Images.AddRange(files.Select(s.AddImage));
                    return Ok(RoomJson(r, q));
                });
            });
            app.MapDelete("HomePage/DeleteHomePageImageInfoById", (HttpRequest q) => L(() =>
            {
                string id = q.Query["imageId"];
                var r = s.Rooms.FirstOrDefault(x => x.Images.Contains(id));
                if (r == null)
                {
                    return Fail("Image not found");
                }
                r.Images.Remove(id);
                s.Images.Remove(id);
                return Ok();
            }));
            app.MapDelete("HomePage/DeleteRoomById", (HttpRequest q) => L(() =>
            {
                var r = s.Rooms.FirstOrDefault(x => x.Id == q.Query["id"]);
                if (r == null)
                {
                    return Fail("Property not found");
                }
                r.Images.ForEach(i => s.Images.Remove(i));
                s.Rooms.Remove(r);
                return Ok();
            }));
            app.MapPost("api/HouseOwnerProfilePage/Signin", (HttpRequest q, Body b) => L(() =>
            {
                var o = s.FindOwner(b.email);
                return o != null && o.Password == b.password ? Ok(Profile(o, q)) : Fail("Incorrect email or password");
            }));
            app.MapPost("api/HouseOwnerProfilePage/AddHouseOwnerProfile", (HttpRequest q, Body b) => L(() =>
            {
                if (s.FindOwner(b.email) != null)
                {
                    return Fail("This email is already registered");
                }
                var o = new Owner { Id = Guid.NewGuid().ToString("N"), Email = b.email.Trim().ToLowerInvariant(), Password = b.password };
                s.Owners.Add(o);
                return Ok(Profile(o, q));
            }));
            app.MapGet("api/HouseOwnerProfilePage/GetHouseOwnerProfileById", (HttpRequest q) => L(() =>
            {
                var o = s.FindOwner(q.Query["email"]);
                return o == null ? Fail("User not found") : Ok(Profile(o, q));
            }));
            app.MapPost("api/HouseOwnerProfilePage/UploadHouseOwnerProfileImg", async (HttpRequest q) =>
            {
                var (form, files) = await ReadForm(q);
                return L(() =>
                {
                    var o = s.FindOwner(q.Query["email"]);
                    if (o != null && files.Count > 0)
                    {
                        if (o.ProfileImgId != null)
                        {
                            s.Images.Remove(o.ProfileImgId);
                        }
                        o.ProfileImgId = s.AddImage(files[0]);
                    }
                    return new
                    {
                        id = o?.Id, name = o?.Name, latitude = 0, regeneratedOTP = o?.RegeneratedOTP ?? 0, longitude = 0,
                        profileImgId = o?.ProfileImgId, profileImgUrl = Url(q, o?.ProfileImgId), email = o?.Email
                    };
                });
            });
            app.MapPost("api/HouseOwnerProfilePage/UpdateHouseOwnerProfileById", (HttpRequest q, Body b) => L(() =>
            {
                var o = s.FindOwner(b.email);
                if (o == null)
                {
                    return Fail("User not found");
                }
                o.Name = b.name;
                return Ok(Profile(o, q));
            }));
            app.MapPost("api/HouseOwnerProfilePage/ForgotPassword", (HttpRequest q) => SendCode(q));
            app.MapPost("api/HouseOwnerProfilePage/ResendOTP", (HttpRequest q) => SendCode(q));
            app.MapPost("api/HouseOwnerProfilePage/ResetPassword", (HttpRequest q) => L(() =>
            {
                var o = s.FindOwner(q.Query["email"]);
                if (o == null)
                {
                    return Fail("User not found");
                }
                o.Password = q.Query["newpassword"];
                return Ok();
            }));
            app.MapGet("AppVersion/GetAppVersion", () => L(() => s.AppVersion == null ? Fail("No app version is published") : Ok(s.AppVersion)));
            app.MapGet("RoomType/GetRoomTypes", () => L(() => Ok(s.RoomTypes)));
            app.MapGet("Districts/GetAllDistrict", () => L(() => Ok(s.Districts)));
            app.MapGet("images/{id}", (string id) => L(() => s.Images.TryGetValue(id, out var b)
                ? Results.Bytes(b, b.Length > 0 && b[0] == 0x89 ? "image/png" : "image/jpeg")
                : Results.NotFound()));

            // Google's Place Autocomplete needs a key and returns INVALID_REQUEST when input is
            // missing. It also returns at most five ranked predictions. This stub reads no
            // parameter but input and ignores the key. It returns every stored place whose
            // description contains the input anywhere, ignoring case, in places.json order. A
            // missing or empty input therefore lists every place.
            app.MapGet("maps/api/place/autocomplete/json", (HttpRequest q) =>
            {
                string input = q.Query["input"];
                var hits = s.Places.Where(p => p.Description.Contains(input ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
                return new
                {
                    predictions = hits.Select(p =>
                    {
                        int i = p.Description.IndexOf(',');
                        // Google's predictions also carry matched_substrings, terms and types,
                        // which these lack. The split at the first comma is done here, not by
                        // Google: "A, B, C" gives main_text "A" and secondary_text "B, C".
                        return new
                        {
                            description = p.Description, place_id = p.PlaceId, id = p.PlaceId, reference = p.PlaceId,
                            structured_formatting = new { main_text = i < 0 ? p.Description : p.Description[..i], secondary_text = i < 0 ? "" : p.Description[(i + 1)..].Trim() }
                        };
                    }).ToList(),
                    status = hits.Count > 0 ? "OK" : "ZERO_RESULTS"
                };
            });
            // Google's Geocoding API needs a key, which this stub never reads. Google answers
            // INVALID_REQUEST when neither address nor latlng is given, whereas here that gives
            // ZERO_RESULTS. Google's results also hold address_components, types and viewport and
            // location_type under geometry, which these lack. Only entries of places.json can be
            // found.
            app.MapGet("maps/api/geocode/json", (HttpRequest q) =>
            {
                string address = q.Query["address"], latlng = q.Query["latlng"];
                List<Place> hits;
                if (!string.IsNullOrWhiteSpace(latlng))
                {
                    var ll = latlng.Split(',').Select(x => double.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    // Google usually returns several results for a latlng, from the most specific
                    // address up to the country. This stub returns only the one stored place
                    // nearest by the sum of squared differences in degrees, with longitude not
                    // scaled for latitude. When latlng is given, address is not looked at.
                    hits = s.Places.OrderBy(p => Math.Pow(p.Lat - ll[0], 2) + Math.Pow(p.Lng - ll[1], 2)).Take(1).ToList();
                }
                else
                {
                    // Google parses any address itself. This stub matches only when, ignoring
                    // case, the stored description contains the trimmed address or the address
                    // contains the whole description. For "A, B" against a stored "A, B, C" the
                    // first test matches, but "A B" finds nothing.
                    hits = s.Places.Where(p => !string.IsNullOrWhiteSpace(address) && (p.Description.Contains(address.Trim(), StringComparison.OrdinalIgnoreCase)
                        || address.Contains(p.Description, StringComparison.OrdinalIgnoreCase))).ToList();
                }
                return new
                {
                    results = hits.Select(p => new { formatted_address = p.Description, place_id = p.PlaceId, geometry = new { location = new { lat = p.Lat, lng = p.Lng } } }).ToList(),
                    status = hits.Count > 0 ? "OK" : "ZERO_RESULTS"
                };
            });
            return app;
        }
    }
}
