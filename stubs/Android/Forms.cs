// Stands in for Xamarin.Forms.Platform.Android (FormsAppCompatActivity, Forms.Init): a headless Forms platform
// on the phone's main loop that makes pages appear and disappear and hands alerts to the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Garderio.Stubs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, Bundle bundle)
        {
            if (MainLoop.Current != null) MainLoop.Current.AfterWork = HeadlessForms.Update;
            if (IsInitialized) return;
            IsInitialized = true;
            Device.PlatformServices = new HeadlessServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResources>();
            DependencyService.Register<IDeserializer, HeadlessDeserializer>();
            // Alerts are queued in HeadlessForms.Alerts instead of being shown, and the display
            // alert answers true only when its accept button is picked.
            MessagingCenter.Subscribe<Page, AlertArguments>(HeadlessForms.Alerts, Page.AlertSignalName, (page, args) =>
                HeadlessForms.Alerts.Add(new PendingAlert(args.Title, args.Message, new[] { args.Accept, args.Cancel },
                    answer => args.SetResult(answer != null && answer == args.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(HeadlessForms.Alerts, Page.ActionSheetSignalName, (page, args) =>
                HeadlessForms.Alerts.Add(new PendingAlert(args.Title, null, args.Buttons.Concat(new[] { args.Destruction, args.Cancel }), args.SetResult)));
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Application application;
        bool started;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            HeadlessForms.Update();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started) application?.SendStart();
            started = true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused) application?.SendResume();
            paused = false;
        }

        bool paused;
        protected override void OnStop()
        {
            base.OnStop();
            paused = true;
            application?.SendSleep();
        }

        /// <summary>Back goes to Forms first; only when it does not take it does the activity finish.</summary>
        public override void OnBackPressed()
        {
            var page = application?.MainPage;
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            if (modal != null) { if (!modal.SendBackButtonPressed()) page.Navigation.PopModalAsync(); return; }
            if (page == null || !page.SendBackButtonPressed()) base.OnBackPressed();
        }
    }
}

namespace Garderio.Stubs
{
    /// <summary>An alert or action sheet waiting for the user; Answer takes one of its buttons.</summary>
    public class PendingAlert
    {
        public PendingAlert(string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            Title = title; Message = message; Buttons = buttons.Where(b => b != null).ToList();
            this.answer = answer;
        }
        readonly Action<string> answer;
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        public void Answer(string button)
        {
            HeadlessForms.Alerts.Remove(this);
            answer(button);
        }
    }

    /// <summary>What the headless platform shows: the visible pages (outermost first) and the alerts.</summary>
    public static class HeadlessForms
    {
        public static readonly List<PendingAlert> Alerts = new List<PendingAlert>();
        public static IReadOnlyList<Page> VisiblePages { get; private set; } = new List<Page>();

        /// <summary>Sends appearing to pages that became visible and disappearing to those that went.</summary>
        public static void Update()
        {
            var now = new List<Page>();
            void Add(Page page)
            {
                if (page == null) return;
                now.Add(page);
                if (page is MasterDetailPage md) { Add(md.Master); Add(md.Detail); }
                else if (page is NavigationPage nav) Add(nav.CurrentPage);
                else if (page is MultiPage<Page> multi) Add(multi.CurrentPage);
            }
            var main = Application.Current?.MainPage;
            Add(main?.Navigation.ModalStack.LastOrDefault() ?? main);
            var before = VisiblePages;
            VisiblePages = now;
            foreach (var page in before.Reverse().Where(p => !now.Contains(p))) page.SendDisappearing();
            foreach (var page in now)
            {
                page.IsPlatformEnabled = true;
                if (!before.Contains(page)) page.SendAppearing();
            }
        }
    }

    class HeadlessServices : IPlatformServices
    {
        public bool IsInvokeRequired => MainLoop.Current?.IsMainThread == false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Run(action);
        public Ticker CreateTicker() => new HeadlessTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies()
            .Concat(new[] { typeof(Xamarin.Forms.Xaml.Extensions).Assembly }).Distinct().ToArray();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) =>
            string.Concat(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 22, NamedSize.Title => 24, NamedSize.Header => 96, _ => 14 };
        public Color GetNamedColor(string name) => Color.Default;
        public void OpenUriAction(Uri uri) => Host.Say("launched " + uri);
        /// <summary>
        /// Returns a null stream without fetching the URI, unlike Forms on Android, which downloads
        /// it.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
        /// <summary>
        /// Throws, while Forms on Android returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void QuitApplication() => Host.Kill();
        /// <summary>
        /// Every view measures 100 by 20 whatever its content and constraints, unlike Android,
        /// which measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => MainLoop.Run(() => { if (!callback()) timer.Dispose(); else timer.Change(interval, Timeout.InfiniteTimeSpan); }));
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    class HeadlessTicker : Ticker
    {
        Timer timer;
        protected override void EnableTimer() => timer = new Timer(_ => MainLoop.Run(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    class HeadlessDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Screen size and scale are fixed at 360 by 640 points with a factor of 3.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class HeadlessResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty, so the platform's built-in styles (Device.Styles) are not defined here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class HeadlessDeserializer : IDeserializer
    {
        /// <summary>
        /// Nothing is read or kept, so Application.Properties start empty on each run and anything
        /// saved is lost, unlike Forms on Android, which stores them.
        /// </summary>
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
        public Task SerializePropertiesAsync(IDictionary<string, object> properties) => Task.CompletedTask;
    }
}
