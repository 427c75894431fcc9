// Stand-in for Xamarin.Forms.GoogleMaps: pins, positions, regions, distances and pin icons.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public enum PinType
    {
        Place,
        SearchResult
    }

    public class Pin
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public PinType Type { get; set; }
        public BitmapDescriptor Icon { get; set; }
        public Position Position { get; set; }
        public bool IsDraggable { get; set; }
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    /// <summary>
    /// Only meters are held; the library's Distance also converts from kilometers and miles.
    /// </summary>
    public struct Distance
    {
        Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
    }

    /// <summary>
    /// Only the center and radius are kept, with none of the latitude and longitude degrees the
    /// library's MapSpan computes.
    /// </summary>
    public class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    public class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName, View view)
        {
            BundleName = bundleName;
            View = view;
        }

        public string BundleName { get; }
        public View View { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName, null);

        public static BitmapDescriptor FromView(View view) => new BitmapDescriptor(null, view);
    }
}
