// Stand-in for Rg.Plugins.Popup (Rg.Plugins.Popup.Services): the popup stack, in its static and Instance forms.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        public static IReadOnlyList<PopupPage> PopupStack => Instance.PopupStack;

        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);

        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);

        public static Task PopAllAsync(bool animate = true) => Instance.PopAllAsync(animate);
    }

    internal class PopupStackNavigation : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        /// <summary>
        /// Animate is ignored and the task is already finished; the real service waits for the
        /// popup's animation.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            // Parented to the app so the popup resolves app resources and can show alerts.
            page.Parent = Application.Current;
            page.IsPlatformEnabled = true;
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            // An empty stack is a no-op in this stub; the real PopAsync throws
            // IndexOutOfRangeException.
            if (stack.Count > 0)
            {
                Pop(stack[stack.Count - 1]);
            }
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (stack.Count > 0)
            {
                Pop(stack[stack.Count - 1]);
            }
            return Task.CompletedTask;
        }

        void Pop(PopupPage page)
        {
            // Removed before Disappearing, so a handler that reads the stack sees it gone.
            stack.Remove(page);
            page.SendDisappearing();
            page.Parent = null;
        }
    }
}
