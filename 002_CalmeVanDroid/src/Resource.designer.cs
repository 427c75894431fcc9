#pragma warning disable 1591

namespace CalmeVan.Droid {
    
    
    /// <summary>
    ///  Resource aggregation class. This class centralizes the Ids of various
    ///  resources defined in /res.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.99.43")]
    public partial class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
    }
}
#pragma warning restore 1591
