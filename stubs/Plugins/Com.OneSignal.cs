// Stand-in for OneSignal (Com.OneSignal): records push set-up and delivers a received push to the app's handler.
using System.Collections.Generic;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal.Abstractions
{
    public enum LOG_LEVEL
    {
        NONE,
        VERBOSE
    }

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public static class IOSSettings
    {
        public const string kOSSettingsKeyAutoPrompt = "kOSSettingsKeyAutoPrompt";
        public const string kOSSettingsKeyInAppLaunchURL = "kOSSettingsKeyInAppLaunchURL";
    }

    public class OSNotificationPayload
    {
        public string title { get; set; }
        public string body { get; set; }
    }

    public class OSNotification
    {
        public OSNotificationPayload payload { get; set; }
    }

    public delegate void NotificationReceived(OSNotification notification);
}

namespace Com.OneSignal
{
    public class OneSignalImplementation
    {
        NotificationReceived received;

        public string AppId { get; private set; }
        public bool Initialized { get; private set; }
        public int Registrations { get; private set; }

        // Logging goes nowhere on this device.
        public void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
        {
        }

        public Builder StartInit(string appId)
        {
            AppId = appId;
            return new Builder(this);
        }

        public void RegisterForPushNotifications()
        {
            Registrations++;
        }

        // A push arrives: the handler given at init gets it.
        public void DeliverNotification(OSNotification notification)
        {
            received?.Invoke(notification);
        }

        public class Builder
        {
            readonly OneSignalImplementation owner;
            NotificationReceived received;

            internal Builder(OneSignalImplementation owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// The settings are dropped in this stub; the real builder passes them to the SDK,
            /// which applies them on iOS.
            /// </summary>
            public Builder Settings(Dictionary<string, bool> settings) => this;

            /// <summary>
            /// Ignored here; the real SDK uses the option to decide how a push is shown while the
            /// app is in front.
            /// </summary>
            public Builder InFocusDisplaying(OSInFocusDisplayOption option) => this;

            public Builder HandleNotificationReceived(NotificationReceived handler)
            {
                received = handler;
                return this;
            }

            public void EndInit()
            {
                owner.received = received;
                owner.Initialized = true;
            }
        }
    }

    public static class OneSignal
    {
        public static OneSignalImplementation Current { get; } = new OneSignalImplementation();
    }
}
