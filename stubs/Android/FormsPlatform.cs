// Stand-in for Xamarin.Forms.Platform.Android, which needs the Android workload. There is no
// screen: Forms.Init installs the platform services (platform "Android", main-thread calls run
// inline, timers, named sizes, the property store), and the pages the app shows are made
// platform-enabled and get OnAppearing as on the phone. DisplayAlert is printed, kept in
// Screen.Alerts and answered with its accept button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            // On the phone the app's personal folder always exists; here it is made if missing.
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            Device.PlatformServices = new PlatformServices();
            // Always Phone here; Xamarin.Forms on Android picks Tablet when the smallest screen
            // width is 600 dp or more.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertyStore>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Screen.Alerts, Page.AlertSignalName, (page, args) =>
            {
                string text = args.Title + ": " + args.Message;
                lock (Screen.Alerts)
                    Screen.Alerts.Add(text);
                Console.WriteLine("[alert] " + text + " [" + (args.Accept ?? args.Cancel) + "]");
                args.SetResult(true);
            });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Screen.Follow(application, nameof(Application.MainPage), () => application.MainPage);
            Screen.Show(application.MainPage);
        }
    }

    /// <summary>
    /// What the phone's screen would hold: the pages shown and the alerts answered.
    /// </summary>
    public static class Screen
    {
        public static List<string> Alerts { get; } = new List<string>();

        /// <summary>
        /// Shows a page as the platform does: it and the pages inside it become platform-enabled,
        /// pages pushed or swapped in later are shown in turn, and the page appears.
        /// </summary>
        public static void Show(Page page)
        {
            if (page == null)
                return;
            Enable(page);
            ((IPageController)page).SendAppearing();
        }

        /// <summary>
        /// Only navigation and master-detail pages pass this on: tabbed and carousel children and
        /// modal pages are never enabled or sent OnAppearing here, unlike on Android.
        /// </summary>
        static void Enable(Page page)
        {
            if (page.IsPlatformEnabled)
                return;
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
            {
                Enable(navigation.CurrentPage);
                Page current = navigation.CurrentPage;
                EventHandler<NavigationEventArgs> swap = (s, e) =>
                {
                    ((IPageController)current).SendDisappearing();
                    current = navigation.CurrentPage;
                    Show(current);
                };
                navigation.Pushed += swap;
                navigation.Popped += swap;
            }
            else if (page is MasterDetailPage masterDetail)
            {
                Enable(masterDetail.Master);
                Enable(masterDetail.Detail);
                Follow(masterDetail, nameof(MasterDetailPage.Detail), () => masterDetail.Detail);
            }
        }

        /// <summary>
        /// When the owner's page property changes, the old page disappears and the new one is shown.
        /// </summary>
        internal static void Follow(BindableObject owner, string property, Func<Page> page)
        {
            owner.PropertyChanging += (s, e) =>
            {
                if (e.PropertyName == property && page() != null)
                    ((IPageController)page()).SendDisappearing();
            };
            owner.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == property)
                    Show(page());
            };
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        /// <summary>
        /// Always Light, unlike Android, which reports Dark when the system's night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            action();
        }

        public Ticker CreateTicker()
        {
            return new TimerTicker();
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
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        /// <summary>
        /// The sizes Android gives the named sizes, in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Caption: return 12;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                return await response.Content.ReadAsStreamAsync();
            }
        }

        /// <summary>
        /// Throws here, while Android's platform services hand out the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotSupportedException("No isolated storage on the Android stand-in.");
        }

        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine("[open] " + uri);
        }

        /// <summary>
        /// The callback runs on a thread-pool thread here; Android posts it to the main thread.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(state =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Every view measures as zero here; Android measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }
    }

    class TimerTicker : Ticker
    {
        Timer timer;

        /// <summary>
        /// Signals come from a 16 ms thread-pool timer, not from Android's animation frames, so
        /// animations tick off the main thread.
        /// </summary>
        protected override void EnableTimer()
        {
            timer = new Timer(state => SendSignals(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary here, so the built-in styles that Android supplies, such as the
        /// title and body label styles, are missing.
        /// </summary>
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }

    /// <summary>
    /// Keeps Application.Properties in PropertyStore.forms in the personal folder.
    /// </summary>
    class PropertyStore : IDeserializer
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PropertyStore.forms");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath))
                return Task.FromResult<IDictionary<string, object>>(null);
            using (var stream = File.OpenRead(FilePath))
                return Task.FromResult((IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }
}
