// Stand-in for the phone (Android/iOS host): gives Xamarin.Forms its platform services headless.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlvaNex.Phone
{
    /// <summary>The phone's UI thread: one thread that runs queued actions in order.</summary>
    public sealed class MainThreadQueue
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public MainThreadQueue()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "phone-main" };
            _thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        public Action<Exception> OnError { get; set; }

        public void Post(Action action) => _queue.Add(action);

        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { tcs.SetResult(func()); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task;
        }

        public Task InvokeAsync(Action action) => InvokeAsync(() => { action(); return true; });

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new QueueContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                // An exception thrown by a queued action goes to OnError and the loop moves on to
                // the next action, whereas an unhandled exception on a real Android main thread
                // ends the app.
                try { action(); }
                catch (Exception ex) { OnError?.Invoke(ex); }
            }
        }

        private sealed class QueueContext : SynchronizationContext
        {
            private readonly MainThreadQueue _owner;
            public QueueContext(MainThreadQueue owner) => _owner = owner;
            public override void Post(SendOrPostCallback d, object state) => _owner.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (_owner.IsMainThread) d(state); else _owner.InvokeAsync(() => d(state)).Wait();
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    internal sealed class PhonePlatformServices : IPlatformServices
    {
        private static readonly HttpClient Web = new HttpClient();
        private readonly MainThreadQueue _main;

        public PhonePlatformServices(MainThreadQueue main) => _main = main;

        public bool IsInvokeRequired => !_main.IsMainThread;
        /// <summary>
        /// The theme is always Light here, where a phone reports its system setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _main.Post(action);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 22, NamedSize.Title => 24,
            NamedSize.Header => 20, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14,
        };
        /// <summary>
        /// Every native view measures 0 by 0 here, whereas on a phone the platform renderer
        /// measures it.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Web.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneAppStore();
        /// <summary>
        /// Opening a link and quitting both do nothing here, where a phone opens the link in
        /// another app or closes the app.
        /// </summary>
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _main.Post(() =>
            {
                if (!callback()) timer.Dispose();
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        private sealed class PhoneTicker : Ticker
        {
            private Timer _timer;
            protected override void DisableTimer() => _timer?.Dispose();
            protected override void EnableTimer() => _timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
        }
    }

    /// <summary>The app's own store (Xamarin.Forms keeps its picture cache there): a folder under the app's data folder.</summary>
    internal sealed class PhoneAppStore : IIsolatedStorageFile
    {
        private static string Full(string path) => Path.Combine(Xamarin.Essentials.PhoneStandIn.DataFolder, "store", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    internal sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    internal sealed class PhoneSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, so none of the platform's system styles exist here, unlike on the
        /// Android and iOS platforms.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
