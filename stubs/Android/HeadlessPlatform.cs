// Stands in for the runtime of Xamarin.Forms.Platform.Android: one main-loop thread, the device
// services Forms asks for, dialogs answered from a queue, and the renderers of the elements shown.
// A dialog prints as one line ("alert: <title>: <message>").
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class HeadlessPlatform
    {
        // The person's answers to the next dialogs, in order: a bool for an alert (accept or not),
        // a string for an action sheet. With none queued, alerts are accepted and action sheets
        // answer their first button (or cancel).
        public static readonly ConcurrentQueue<object> Answers = new ConcurrentQueue<object>();

        // Every exception that reached the main loop (lock it to read).
        public static readonly List<Exception> Errors = new List<Exception>();

        private static readonly object dialogs = new object();
        private static readonly ConditionalWeakTable<Element, StrongBox<object>> shown = new ConditionalWeakTable<Element, StrongBox<object>>();
        private static Dictionary<Type, Type> renderers = new Dictionary<Type, Type>();
        private static bool installed;

        public static void Report(Exception e)
        {
            lock (Errors)
            {
                Errors.Add(e);
            }
            Console.WriteLine("error: " + e);
        }

        // The renderer made for an element, or null.
        public static object GetRenderer(Element element)
        {
            return shown.TryGetValue(element, out var box) ? box.Value : null;
        }

        internal static void Install()
        {
            if (installed)
            {
                return;
            }
            installed = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ScreenInfo();
            // The idiom is always a phone here. Xamarin.Forms on Android picks phone or tablet
            // from the device's screen.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertyStore>();
            MessagingCenter.Subscribe<Page, AlertArguments>(dialogs, "Xamarin.SendAlert", ShowAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogs, "Xamarin.ShowActionSheet", ShowActionSheet);
        }

        private static void ShowAlert(Page page, AlertArguments args)
        {
            Console.WriteLine("alert: " + args.Title + ": " + args.Message);
            var answer = Answers.TryDequeue(out var queued) ? (bool)queued : true;
            MainLoop.Post(() => args.SetResult(answer));
        }

        private static void ShowActionSheet(Page page, ActionSheetArguments args)
        {
            var buttons = args.Buttons.ToList();
            Console.WriteLine("action sheet: " + args.Title + ": " + string.Join(", ", buttons));
            var answer = Answers.TryDequeue(out var queued) ? (string)queued : buttons.FirstOrDefault() ?? args.Cancel;
            MainLoop.Post(() => args.SetResult(answer));
        }

        internal static void Load(Application app)
        {
            renderers = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(n => n.Name == "Android"))
                .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>())
                .ToDictionary(r => r.Handler, r => r.Target);
            app.DescendantAdded += (s, e) => Show(e.Element);
            app.PageAppearing += (s, page) => Show(page);
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    ShowMainPage(app);
                }
            };
            ShowMainPage(app);
        }

        private static void ShowMainPage(Application app)
        {
            Show(app.MainPage);
            app.MainPage?.SendAppearing();
        }

        // Puts root and everything under it on screen: each element is platform-enabled once, and
        // one whose type (or base type) has an exported renderer gets that renderer. A Shell's tab
        // pages are not its logical descendants, so they are reached through its sections' contents.
        public static void Show(Element root)
        {
            if (root == null)
            {
                return;
            }
            foreach (var element in new[] { root }.Concat(root.Descendants()).ToList())
            {
                foreach (var content in (element as ShellSection)?.Items ?? new ShellContent[0])
                {
                    Show(content.Content as Page ?? ((IShellContentController)content).Page);
                }
                if (shown.TryGetValue(element, out _))
                {
                    continue;
                }
                var box = new StrongBox<object>();
                shown.Add(element, box);
                box.Value = Attach(element);
            }
        }

        private static object Attach(Element element)
        {
            if (element is Page page)
            {
                page.DescendantAdded += (s, e) => Show(e.Element);
            }
            if (element is ItemsView items)
            {
                ShowItems(items);
            }
            if (!(element is VisualElement visual))
            {
                return null;
            }
            visual.IsPlatformEnabled = true;
            var type = visual.GetType();
            while (type != null && !renderers.ContainsKey(type))
            {
                type = type.BaseType;
            }
            if (type == null)
            {
                return null;
            }
            var rendererType = renderers[type];
            var withContext = rendererType.GetConstructor(new[] { typeof(global::Android.Content.Context) });
            var renderer = (IVisualElementRenderer)(withContext != null ? withContext.Invoke(new object[] { Forms.Context }) : Activator.CreateInstance(rendererType));
            renderer.SetElement(visual);
            return renderer;
        }

        // What a CollectionView's renderer does: a view per item from the item template, added as
        // the view's logical child, remade when the items change.
        private static void ShowItems(ItemsView view)
        {
            var made = new List<Element>();
            INotifyCollectionChanged source = null;
            void Fill(object sender, EventArgs e)
            {
                foreach (var old in made)
                {
                    view.RemoveLogicalChild(old);
                }
                made.Clear();
                foreach (var item in view.ItemsSource ?? new object[0])
                {
                    var template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                    if (template?.CreateContent() is Element content)
                    {
                        content.BindingContext = item;
                        made.Add(content);
                        view.AddLogicalChild(content);
                    }
                }
            }
            void Watch()
            {
                if (source != null)
                {
                    source.CollectionChanged -= Fill;
                }
                source = view.ItemsSource as INotifyCollectionChanged;
                if (source != null)
                {
                    source.CollectionChanged += Fill;
                }
                Fill(view, EventArgs.Empty);
            }
            view.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ItemsView.ItemsSource) || e.PropertyName == nameof(ItemsView.ItemTemplate))
                {
                    Watch();
                }
            };
            Watch();
        }

        public static class MainLoop
        {
            private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            private static int pending;
            private static Thread thread;

            public static bool IsMainThread => Thread.CurrentThread == thread;

            // Starts the loop's thread; later calls do nothing.
            public static void Start()
            {
                lock (queue)
                {
                    if (thread != null)
                    {
                        return;
                    }
                    TaskScheduler.UnobservedTaskException += (s, e) =>
                    {
                        Report(e.Exception);
                        e.SetObserved();
                    };
                    thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                    thread.Start();
                }
            }

            private static void Loop()
            {
                SynchronizationContext.SetSynchronizationContext(new LoopContext());
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                    Interlocked.Decrement(ref pending);
                }
            }

            // Queues an action; it never runs inline.
            public static void Post(Action action)
            {
                Interlocked.Increment(ref pending);
                queue.Add(action);
            }

            // Runs on the loop and waits; exceptions go to the caller.
            public static void Run(Action action)
            {
                Invoke(() =>
                {
                    action();
                    return true;
                });
            }

            public static T Invoke<T>(Func<T> func)
            {
                if (IsMainThread)
                {
                    return func();
                }
                var done = new TaskCompletionSource<T>();
                Post(() =>
                {
                    try
                    {
                        done.SetResult(func());
                    }
                    catch (Exception e)
                    {
                        done.SetException(e);
                    }
                });
                return done.Task.GetAwaiter().GetResult();
            }

            // Waits (off the loop) until nothing is queued or running, and has stayed so for
            // quietMs; false if timeoutMs passes first.
            public static bool WaitIdle(int quietMs = 0, int timeoutMs = 10000)
            {
                var total = Stopwatch.StartNew();
                var quiet = Stopwatch.StartNew();
                while (total.ElapsedMilliseconds < timeoutMs)
                {
                    if (Volatile.Read(ref pending) > 0)
                    {
                        quiet.Restart();
                    }
                    else if (quiet.ElapsedMilliseconds >= quietMs)
                    {
                        return true;
                    }
                    Thread.Sleep(5);
                }
                return false;
            }
        }

        private class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                MainLoop.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                MainLoop.Run(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        private class PlatformServices : IPlatformServices
        {
            // Rooted, so running timers are not collected.
            private static readonly List<Timer> timers = new List<Timer>();

            public bool IsInvokeRequired => !MainLoop.IsMainThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// The theme is always Light here, whatever the system theme. The Android platform
            /// follows the device's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                MainLoop.Post(action);
            }

            public Ticker CreateTicker()
            {
                return new InstantTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: return 20;
                    case NamedSize.Title: return 22;
                    case NamedSize.Header: return 24;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every name gives Color.Default here, whereas the Android platform resolves Android's
            /// named system colors.
            /// </summary>
            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            /// <summary>
            /// The cancellation token is not passed on, so a cancelled download still runs to the
            /// end. Xamarin.Forms on Android passes the token to the request.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return new HttpClient().GetStreamAsync(uri);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                return new Storage();
            }

            /// <summary>
            /// This prints the address instead of opening it in a browser as Android does.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
                Console.WriteLine("browser: " + uri);
            }

            // Runs callback on the loop every interval while it returns true.
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => MainLoop.Post(() =>
                {
                    if (callback())
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                        return;
                    }
                    lock (timers)
                    {
                        timers.Remove(timer);
                    }
                    timer.Dispose();
                }));
                lock (timers)
                {
                    timers.Add(timer);
                }
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication()
            {
                Console.WriteLine("quit");
            }

            /// <summary>
            /// Every view measures 100 by 20 here, whatever its content and constraints. The
            /// Android platform measures the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest(new Size(100, 20));
            }
        }

        // The app's private storage (UriImageSource keeps its cache there), in a temp folder.
        private class Storage : IIsolatedStorageFile
        {
            private static readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "calmevan-store")).FullName;

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(root, path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(root, path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(root, path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(root, path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
        }

        // Finishes every animation on its first tick.
        private class InstantTicker : Ticker
        {
            private bool running;

            protected override void EnableTimer()
            {
                running = true;
                MainLoop.Post(Tick);
            }

            protected override void DisableTimer()
            {
                running = false;
            }

            private void Tick()
            {
                if (running)
                {
                    SendSignals(int.MaxValue);
                }
                if (running)
                {
                    Task.Delay(16).ContinueWith(_ => MainLoop.Post(Tick));
                }
            }
        }

        private class ScreenInfo : DeviceInfo
        {
            public ScreenInfo()
            {
                CurrentOrientation = DeviceOrientation.Portrait;
            }

            /// <summary>
            /// The screen is fixed at 1080 by 2400 pixels with a 2.75 scale, about 393 by 873
            /// units, instead of the device's own metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 2400);
            public override Size ScaledScreenSize => new Size(1080 / 2.75, 2400 / 2.75);
            public override double ScalingFactor => 2.75;
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // The dictionary is empty, so the Device.Styles keys resolve to nothing here. The
                // Android provider supplies those styles.
                return new ResourceDictionary();
            }
        }

        // Application.Properties, kept in memory.
        private class PropertyStore : IDeserializer
        {
            private static Dictionary<string, object> saved = new Dictionary<string, object>();

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(saved));
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                saved = new Dictionary<string, object>(properties);
                return Task.CompletedTask;
            }
        }
    }
}
