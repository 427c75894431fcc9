/*
 * Holds the OneSignal app identifier and Syncfusion licence key strings.
 */
namespace CalmeVan.Secrets
{
    public class AppSecrets
    {
        public const string OneSignalLicence = "YOUR_ONESIGNAL_APP_ID";

        public static string SyncfusionLicence = "YOUR_SYNCFUSION_LICENSE_KEY";
    }
}
