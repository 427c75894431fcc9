// Stand-in for Xamarin.Essentials device APIs: version, dialer, browser, settings, cache folder, display.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        // The version history is not kept; only the current version is asked for.
        public static void Track()
        {
        }

        /// <summary>
        /// Read from CALMEVAN_APP_VERSION, falling back to 1.0; Essentials reads the installed app
        /// package's version.
        /// </summary>
        public static string CurrentVersion => Environment.GetEnvironmentVariable("CALMEVAN_APP_VERSION") ?? "1.0";
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine("dialer: " + number);
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("browser: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class AppInfo
    {
        public static void ShowSettingsUI() => Console.WriteLine("settings: app");
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CalmeVan", "cache")).FullName;
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// A fixed 1080 by 2400 display at density 2.75, where Essentials reports the device's real
        /// display.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2400, 2.75);
    }

    public class FeatureNotSupportedException : Exception
    {
    }

    public class FeatureNotEnabledException : Exception
    {
    }

    public class PermissionException : Exception
    {
    }
}
