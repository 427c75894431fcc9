/*
 * Declares Editor and Entry subclasses that add no members of their own.
 */
using Xamarin.Forms;

namespace CalmeVan.CustomControl
{
    public class BorderlessEditor : Editor
    {
        public BorderlessEditor()
        { }
    }
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        { }
    }
}
