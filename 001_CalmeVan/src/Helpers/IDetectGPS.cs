/*
 * Contract for reporting whether GPS is enabled and opening the device location settings page.
 */
namespace CalmeVan.Helpers
{
    public interface IDetectGPS
    {
        bool isGPSEnabled();
        bool OpenDeviceLocationSettingsPage();

    }
}
