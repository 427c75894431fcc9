// Stand-in for Syncfusion.SfComboBox.XForms: an editable combo box; typing sets Text and raises
// ValueChanged and opens the drop-down of the items, where a tap chooses one; choosing (or typing an item's
// whole text) sets SelectedItem, raises SelectionChanged and closes the drop-down; clearing the text clears SelectedItem.
using System;
using System.Collections;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public object Value { get; set; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// ItemPadding, MaximumDropDownHeight, ShowBorder and BorderColor are only stored here; the
    /// real control pads items, caps the drop-down's height and draws the border from them.
    /// </summary>
    public class SfComboBox : ContentView
    {
        public static readonly BindableProperty ItemPaddingProperty =
            BindableProperty.Create(nameof(ItemPadding), typeof(Thickness), typeof(SfComboBox), default(Thickness));

        public static readonly BindableProperty MaximumDropDownHeightProperty =
            BindableProperty.Create(nameof(MaximumDropDownHeight), typeof(double), typeof(SfComboBox), 400d);

        public static readonly BindableProperty ShowBorderProperty =
            BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(SfComboBox), true);

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).FillDropDown());

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty IsEditableModeProperty =
            BindableProperty.Create(nameof(IsEditableMode), typeof(bool), typeof(SfComboBox), false);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfComboBox), null);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnTextChanged((string)n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) =>
                {
                    ((SfComboBox)b).dropDown.IsVisible = false;
                    ((SfComboBox)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs { Value = n });
                });

        /// <summary>
        /// The drop-down is this control's own Content, so showing it changes the control's size;
        /// the real combo box opens its list as a pop-up over the page.
        /// </summary>
        private readonly StackLayout dropDown = new StackLayout { IsVisible = false };

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public SfComboBox()
        {
            SyncfusionLicenseProvider.ValidateLicense();
            Content = dropDown;
        }

        // The open drop-down shows each item through ItemTemplate; a tap on one chooses it.
        private void FillDropDown()
        {
            dropDown.Children.Clear();
            // Every item is listed whatever the text, whereas the real editable control narrows
            // the list to suggestions that match what was typed.
            foreach (var item in dropDown.IsVisible ? DataSource ?? new object[0] : new object[0])
            {
                var view = ItemTemplate?.CreateContent() as View ?? new Label { Text = Shown(item)?.ToString() };
                view.BindingContext = item;
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedItem = item) });
                dropDown.Children.Add(view);
            }
        }

        private object Shown(object item) => DisplayMemberPath == null ? item : item?.GetType().GetProperty(DisplayMemberPath)?.GetValue(item);

        // Typing raises ValueChanged; text that equals an item's display value chooses that item.
        private void OnTextChanged(string text)
        {
            // IsEditableMode is not checked in this stub; the real control lets the user type only
            // when it is true.
            dropDown.IsVisible = true;
            FillDropDown();
            ValueChanged?.Invoke(this, new ValueChangedEventArgs { Value = text });
            if (string.IsNullOrEmpty(text))
            {
                SelectedItem = null;
            }
            foreach (var item in DataSource ?? new object[0])
            {
                var shown = Shown(item);
                if (text != null && text == shown?.ToString())
                {
                    SelectedItem = item;
                    return;
                }
            }
        }

        public Thickness ItemPadding
        {
            get { return (Thickness)GetValue(ItemPaddingProperty); }
            set { SetValue(ItemPaddingProperty, value); }
        }

        public double MaximumDropDownHeight
        {
            get { return (double)GetValue(MaximumDropDownHeightProperty); }
            set { SetValue(MaximumDropDownHeightProperty, value); }
        }

        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public bool IsEditableMode
        {
            get { return (bool)GetValue(IsEditableModeProperty); }
            set { SetValue(IsEditableModeProperty, value); }
        }

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }
}
