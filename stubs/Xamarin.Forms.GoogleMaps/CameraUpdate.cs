// Stand-in for Xamarin.Forms.GoogleMaps (CameraUpdate): the map's first camera, written in XAML as
// "lat, lon, zoom, bearing, tilt".
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms.GoogleMaps
{
    [TypeConverter(typeof(CameraUpdateConverter))]
    public class CameraUpdate
    {
        public CameraUpdate(Position target, double zoom, double bearing, double tilt)
        {
            Target = target;
            Zoom = zoom;
            Bearing = bearing;
            Tilt = tilt;
        }

        public Position Target { get; }
        public double Zoom { get; }
        public double Bearing { get; }
        public double Tilt { get; }
    }

    public class CameraUpdateConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = value.Split(',').Select(s => double.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
            return new CameraUpdate(new Position(n[0], n[1]), n[2], n[3], n[4]);
        }
    }
}
