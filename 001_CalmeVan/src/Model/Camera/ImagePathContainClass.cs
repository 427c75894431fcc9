/*
 * Carries a photo as raw bytes with its image id, and wraps an ImageSource for upload.
 */
using CalmeVan.Model.Camera;
using Xamarin.Forms;

namespace CalmeVan.Model.Camera
{
    public class ImagePathContainClass
    {
        public byte[] PhotoPath { get; set; }
        public string Imageid { get; set; }
    }

    public class UploadPhotoRequestModelClass
    {
        public ImageSource UploadImageSource { get; set; }
    }
}
