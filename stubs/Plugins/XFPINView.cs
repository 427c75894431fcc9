// Stand-in for XFPINView: a PIN entry view that raises PINEntryCompleted once PINLength digits are typed.
using System;
using Xamarin.Forms;

namespace XFPINView.Helpers
{
    public class PINCompletedEventArgs : EventArgs
    {
        public PINCompletedEventArgs(string pin)
        {
            PIN = pin;
        }

        public string PIN { get; }
    }
}

namespace XFPINView
{
    public class PINView : View
    {
        public static readonly BindableProperty PINLengthProperty =
            BindableProperty.Create(nameof(PINLength), typeof(int), typeof(PINView), 4);

        public static readonly BindableProperty PINProperty =
            BindableProperty.Create(nameof(PIN), typeof(string), typeof(PINView), string.Empty, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((PINView)bindable).OnPINChanged((string)newValue));

        public event EventHandler<Helpers.PINCompletedEventArgs> PINEntryCompleted;

        public int PINLength
        {
            get => (int)GetValue(PINLengthProperty);
            set => SetValue(PINLengthProperty, value);
        }

        // The screen types digits by setting this.
        public string PIN
        {
            get => (string)GetValue(PINProperty);
            set => SetValue(PINProperty, value);
        }

        void OnPINChanged(string pin)
        {
            if (pin != null && pin.Length == PINLength)
            {
                PINEntryCompleted?.Invoke(this, new Helpers.PINCompletedEventArgs(pin));
            }
        }
    }
}
