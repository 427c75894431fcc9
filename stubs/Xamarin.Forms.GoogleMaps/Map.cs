// Stand-in for Xamarin.Forms.GoogleMaps (Map): a map view that keeps its pins and the region shown;
// the screen shows each pin as a marker whose tap raises the pin click, and raises the drag events that a finger would.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : ContentView
    {
        public static readonly BindableProperty HasZoomEnabledProperty =
            BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty InitialCameraUpdateProperty =
            BindableProperty.Create(nameof(InitialCameraUpdate), typeof(CameraUpdate), typeof(Map));

        MapSpan visibleRegion;

        public event EventHandler<PinClickedEventArgs> PinClicked;
        public event EventHandler<PinDragEventArgs> PinDragStart;
        public event EventHandler<PinDragEventArgs> PinDragEnd;

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public Map()
        {
            var markers = new StackLayout();
            Content = markers;
            // Every change to Pins rebuilds all marker buttons from the whole list, and each
            // button's tap goes through SendPinClicked.
            Pins.CollectionChanged += (s, e) =>
            {
                markers.Children.Clear();
                foreach (var pin in Pins)
                {
                    var marker = new Button { Text = pin.Label };
                    marker.Clicked += (b, a) => SendPinClicked(pin);
                    markers.Children.Add(marker);
                }
            };
        }

        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set => SetValue(HasZoomEnabledProperty, value);
        }

        public CameraUpdate InitialCameraUpdate
        {
            get => (CameraUpdate)GetValue(InitialCameraUpdateProperty);
            set => SetValue(InitialCameraUpdateProperty, value);
        }

        public MapSpan VisibleRegion
        {
            get => visibleRegion;
            private set
            {
                visibleRegion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The region changes at once here; in Xamarin.Forms.GoogleMaps VisibleRegion follows only
        /// after the native camera has moved.
        /// </summary>
        public void MoveToRegion(MapSpan region)
        {
            VisibleRegion = region;
        }

        // A tap on a pin; returns whether a handler marked it handled.
        public bool SendPinClicked(Pin pin)
        {
            var args = new PinClickedEventArgs(pin);
            PinClicked?.Invoke(this, args);
            return args.Handled;
        }

        public void SendPinDragStart(Pin pin) => PinDragStart?.Invoke(this, new PinDragEventArgs(pin));

        public void SendPinDragEnd(Pin pin) => PinDragEnd?.Invoke(this, new PinDragEventArgs(pin));
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
        public bool Handled { get; set; }
    }

    public class PinDragEventArgs : EventArgs
    {
        public PinDragEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }
}
