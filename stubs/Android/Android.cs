// Stands in for Mono.Android: the few Android types the Droid head uses, on a device that prints
// what it would show (started activities, permission requests) as one line each.
using System;
using global::Android.Content;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string LocationService = "location";

        public virtual object GetSystemService(string name)
        {
            // Only the location service is served, as a new LocationManager on each call. Any
            // other name gives null here, whereas Android returns the matching system service.
            return name == LocationService ? new global::Android.Locations.LocationManager() : null;
        }

        public virtual void StartActivity(Intent intent)
        {
            Console.WriteLine("activity: " + intent.Action);
        }
    }

    public class Intent
    {
        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
        }

        // What the phone calls when it starts the activity.
        public void PerformCreate(global::Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // This only prints the request. No dialog appears and no result comes back, unlike
            // Android, which reports the user's answer to the activity.
            Console.WriteLine("permission request: " + string.Join(", ", permissions));
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Graphics
{
    public record struct Color(int Argb)
    {
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public global::Android.Graphics.Drawables.Drawable Background { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams
        {
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Widget
{
    using global::Android.Graphics;

    public class EditText : global::Android.Views.View
    {
        public EditText(Context context) : base(context)
        {
            // The platform's default underline.
            Background = new global::Android.Graphics.Drawables.Drawable();
        }

        public string Hint { get; set; }
        public Color TextColor { get; private set; }
        public Color HintTextColor { get; private set; }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetHintTextColor(Color color)
        {
            HintTextColor = color;
        }
    }
}

namespace Android.Locations
{
    public class LocationManager
    {
        public const string GpsProvider = "gps";

        // The device's location switch: off when CALMEVAN_LOCATION is "off"; a test may turn it off.
        public static bool GpsEnabled { get; set; } = System.Environment.GetEnvironmentVariable("CALMEVAN_LOCATION") != "off";

        public bool IsProviderEnabled(string provider)
        {
            // Providers other than gps always count as enabled here. Android checks each
            // provider's own setting.
            return provider != GpsProvider || GpsEnabled;
        }
    }
}

namespace Android.Provider
{
    public class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}
