/*
 * Converts a bound byte array into an ImageSource for display. A null value yields a null image,
 * and converting back is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace CalmeVan.Conveter
{
    public class ImageByteConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            ImageSource image = null;

            if (value != null)
            {
                // Any non-null value that is not a byte array throws InvalidCastException here.
                byte[] data = (byte[])value;
                // Each call to the factory wraps the captured array in a new stream.
                image = ImageSource.FromStream(() => new MemoryStream(data));
            }

            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class UpdateImageVisibility
    {
        public UpdateImageVisibility() { }
    }
}
