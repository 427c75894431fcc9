using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CalmeVan.Droid;
using CalmeVanApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalmeVan.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// Starts the API stand-in in process and the app as the Launcher does, through MainActivity on
    /// the platform's main loop. Everything the device prints is kept in Output.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private static readonly StringBuilder output = new StringBuilder();
        private static int requests;
        public WebApplication Server { get; }
        public Store Store => Server.Services.GetRequiredService<Store>();

        public AppFixture()
        {
            Console.SetOut(new OutputWriter(Console.Out));
            Server = CalmeVanApiServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            Server.Use(async (context, next) =>
            {
                Interlocked.Increment(ref requests);
                try
                {
                    await next();
                }
                finally
                {
                    Interlocked.Decrement(ref requests);
                }
            });
            Server.StartAsync().GetAwaiter().GetResult();
            var url = Server.Urls.First() + "/";
            Environment.SetEnvironmentVariable("CALMEVAN_API_URL", url);
            Environment.SetEnvironmentVariable("CALMEVAN_MAPS_URL", url);
            HeadlessPlatform.MainLoop.Start();
        }

        /// <summary>A fresh start of the app, as after the phone restarted it.</summary>
        public void Start(bool connected = true, string signedIn = null)
        {
            Run(() =>
            {
                PopupNavigation.Instance.PopAllAsync(false);
                Preferences.Clear();
                if (signedIn != null)
                {
                    Preferences.Set("Myemail", signedIn);
                    Preferences.Set("IsLoggedIn", true);
                }
                CrossConnectivity.Current.IsConnected = connected;
                new MainActivity().PerformCreate(null);
            });
            Settle();
        }

        public static void Run(Action action) => HeadlessPlatform.MainLoop.Run(action);

        public static T Get<T>(Func<T> func) => HeadlessPlatform.MainLoop.Invoke(func);

        /// <summary>Waits until the main loop is idle and no request to the server is in flight.</summary>
        public static void Settle()
        {
            var deadline = DateTime.UtcNow.AddSeconds(15);
            do
            {
                HeadlessPlatform.MainLoop.WaitIdle(200, 15000);
            }
            while (Volatile.Read(ref requests) > 0 && DateTime.UtcNow < deadline);
        }

        /// <summary>Does what a person does on the Launcher: show, tap, type, tab or back.</summary>
        public static void Do(string command, string rest = "")
        {
            Run(() => Screen.Do(command, rest));
            Settle();
        }

        /// <summary>The first element of this type at or under element.</summary>
        public static T Find<T>(Element element) where T : Element =>
            element as T ?? element.LogicalChildren.Select(Find<T>).FirstOrDefault(e => e != null);

        public static int Mark => Output.Length;

        public static string Output
        {
            get { lock (output) return output.ToString(); }
        }

        /// <summary>What the screen shows now, as the Launcher's show prints it.</summary>
        public static string Show()
        {
            var mark = Mark;
            Do("show");
            return Output.Substring(mark);
        }

        /// <summary>Waits, within a time limit, until the condition holds on the main loop.</summary>
        public static void Until(Func<bool> condition, string what, int timeoutMs = 15000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!Get(condition))
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        public static void Printed(int mark, string line, int timeoutMs = 15000)
        {
            Until(() => Output.Substring(mark).Contains(line), line, timeoutMs);
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
        }

        private sealed class OutputWriter : TextWriter
        {
            private readonly TextWriter inner;

            public OutputWriter(TextWriter inner)
            {
                this.inner = inner;
            }

            public override Encoding Encoding => inner.Encoding;

            public override void Write(char value)
            {
                lock (output)
                {
                    output.Append(value);
                }
                inner.Write(value);
            }

            public override void Write(string value)
            {
                lock (output)
                {
                    output.Append(value);
                }
                inner.Write(value);
            }
        }
    }
}
