/*
 * Reply of the app version check: a success envelope whose Data holds the iOS and Android version
 * strings and an app URL for each platform.
 */
namespace CalmeVan.Model.Version
{
    public class AppVersionResponseClass
    {
        public bool IsSuccess { get; set; }
        public Data Data { get; set; }
        public string Remark { get; set; }
        public object ErrorMessage { get; set; }
    }

    public class Data
    {
        public string Id { get; set; }
        public string iOSVersion { get; set; }
        public string androidVersion { get; set; }
        public string iOSAppURL { get; set; }
        public string androidAppURL { get; set; }
    }
}
