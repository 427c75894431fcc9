// Stand-in for Syncfusion.XForms.Cards (Syncfusion.Core.XForms): a stack of cards laid over
// each other; a swipe moves the visible card index on by one.
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.XForms.Cards
{
    public enum CardSwipeDirection
    {
        Left,
        Right
    }

    public class SfCardLayout : Layout<View>
    {
        public static readonly BindableProperty VisibleCardIndexProperty =
            BindableProperty.Create(nameof(VisibleCardIndex), typeof(int), typeof(SfCardLayout), 0, BindingMode.TwoWay);

        public static readonly BindableProperty SwipeDirectionProperty =
            BindableProperty.Create(nameof(SwipeDirection), typeof(CardSwipeDirection), typeof(SfCardLayout), CardSwipeDirection.Left);

        public SfCardLayout()
        {
            SyncfusionLicenseProvider.ValidateLicense();
        }

        public int VisibleCardIndex
        {
            get { return (int)GetValue(VisibleCardIndexProperty); }
            set { SetValue(VisibleCardIndexProperty, value); }
        }

        public CardSwipeDirection SwipeDirection
        {
            get { return (CardSwipeDirection)GetValue(SwipeDirectionProperty); }
            set { SetValue(SwipeDirectionProperty, value); }
        }

        // The user's swipe of the top card.
        public void Swipe()
        {
            // SwipeDirection is not consulted and no swipe events are raised here, unlike the real
            // layout, which uses the direction and reports each swipe.
            VisibleCardIndex++;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (var child in Children)
            {
                LayoutChildIntoBoundingRegion(child, new Rectangle(x, y, width, height));
            }
        }
    }

    public class SfCardView : ContentView
    {
        public SfCardView()
        {
            SyncfusionLicenseProvider.ValidateLicense();
        }
    }
}
