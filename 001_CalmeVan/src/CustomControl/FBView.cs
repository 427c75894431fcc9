using Xamarin.Forms;

namespace CalmeVan.CustomControl
{
    /// <summary>
    /// A banner of the Facebook Audience Network; each platform renders it natively.
    /// </summary>
    public class FBView : View
    {
        public enum FacebookAdSize
        {
            Banner,
            LeaderBoard,
            LargeBanner,
            Interestial
        }

        public string PlacementId { get; set; }

        public FacebookAdSize Size { get; set; }
    }
}
