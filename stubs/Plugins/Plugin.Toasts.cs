// Stand-in for Toasts.Forms.Plugin (Plugin.Toasts): local notifications, printed as one line each.
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public interface INotificationOptions
    {
        string Title { get; }
        string Description { get; }
    }

    public class NotificationOptions : INotificationOptions
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public bool IsClickable { get; set; }
        public AndroidOptions AndroidOptions { get; set; }
    }

    public class AndroidOptions
    {
        public string HexColor { get; set; }
        public bool ForceOpenAppOnNotificationTap { get; set; }
    }

    public interface INotificationResult
    {
    }

    public interface IToastNotificator
    {
        Task<INotificationResult> Notify(INotificationOptions options);
    }

    // The Android implementation, registered with DependencyService by MainActivity.
    public class ToastNotification : IToastNotificator
    {
        public Task<INotificationResult> Notify(INotificationOptions options)
        {
            // Only Title and Description are printed; the Android colour and tap settings of
            // NotificationOptions are ignored, while the real plugin uses them for the device
            // notification.
            Console.WriteLine("notification: " + options.Title + ": " + options.Description);
            return Task.FromResult<INotificationResult>(new NotificationResult());
        }

        class NotificationResult : INotificationResult
        {
        }
    }
}
