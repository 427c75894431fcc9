/*
 * An empty model class that declares no members.
 */
namespace CalmeVan.Model.Image
{
    public class UpdateImageModel
    {
    }
}
