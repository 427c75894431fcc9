// Stands in for Xamarin.Forms.Platform.Android: the activity base, Forms.Init, ExportRenderer and
// the renderer bases the Droid head derives from. The headless runtime behind them is in
// HeadlessPlatform.cs.
using System;
using global::Android.Content;
using global::Android.OS;
using global::Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            Handler = handler;
            Target = target;
        }

        // The element type, and the renderer type that shows it.
        public Type Handler { get; }
        public Type Target { get; }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            HeadlessPlatform.Install();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
        }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            HeadlessPlatform.Load(application);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        public ViewRenderer(Context context) : base(context)
        {
        }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        /// <summary>
        /// This only swaps the element and raises OnElementChanged. The Xamarin.Forms renderer also
        /// tracks the element's property changes and calls OnElementPropertyChanged, which this
        /// stub lacks.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    public class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
        // As on the phone, a renderer made without a context uses the one given to Forms.Init.
        public ViewRenderer() : base(Forms.Context)
        {
        }

        public ViewRenderer(Context context) : base(context)
        {
        }
    }

    // What the Entry and Editor renderers share: an EditText made on first attach, its hint the placeholder.
    public class InputViewRenderer<TView> : ViewRenderer<TView, EditText> where TView : InputView
    {
        public InputViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (Control == null)
            {
                SetNativeControl(new EditText(Context));
            }
            // Only the placeholder reaches the EditText. The Xamarin.Forms renderers also map the
            // text, colors, font and keyboard.
            Control.Hint = e.NewElement?.Placeholder;
            base.OnElementChanged(e);
        }
    }

    public class EntryRenderer : InputViewRenderer<Entry>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }
    }

    public class EditorRenderer : InputViewRenderer<Editor>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }
    }
}
