/*
 * An empty model class that declares no members.
 */
namespace CalmeVan.Model.Password
{
    public class SetNewPasswordModelClass
    {
    }
}
