// Stand-in for Acr.UserDialogs: toasts and the loading dialog, printed as one line each.
using System;

namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Top,
        Bottom
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public ToastPosition Position { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public interface IUserDialogs
    {
        void Toast(ToastConfig config);
        void Toast(string message);
        void ShowLoading(string title);
        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new ConsoleUserDialogs();
    }

    internal class ConsoleUserDialogs : IUserDialogs
    {
        /// <summary>
        /// Position and Duration are ignored in this stub; the real toast uses them for where it
        /// appears and how long it stays.
        /// </summary>
        public void Toast(ToastConfig config) => Console.WriteLine("toast: " + config.Message);

        public void Toast(string message) => Console.WriteLine("toast: " + message);

        public void ShowLoading(string title) => Console.WriteLine("loading: " + title);

        public void HideLoading() => Console.WriteLine("loading hidden");
    }
}
