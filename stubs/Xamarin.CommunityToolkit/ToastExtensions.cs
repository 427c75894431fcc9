// Stand-in for Xamarin.CommunityToolkit's DisplayToastAsync: the toast is printed as one line.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class VisualElementExtension
    {
        public static Task DisplayToastAsync(this VisualElement element, string message)
        {
            Console.WriteLine("toast: " + message);
            return Task.CompletedTask;
        }
    }
}
