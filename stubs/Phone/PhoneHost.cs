// Stand-in for the phone (Android/iOS host): hands the app the phone's parts, creates the real App and
// reports the screen it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.BluetoothLE;
using Plugin.BluetoothLE.Simulation;
using AlvaNex.Phone.Devices;
using Prism.Ioc;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlvaNex.Phone
{
    public sealed class PhoneHost
    {
        private static MainThreadQueue _mainThread;
        private string _lastScreen;

        public MainThreadQueue MainThread => _mainThread;
        public App App { get; private set; }
        public UserDialogsStandIn Dialogs { get; } = new UserDialogsStandIn();
        /// <summary>
        /// The radio starts powered on, as if Bluetooth were already switched on on the phone.
        /// </summary>
        public SimulatedAdapter Adapter { get; } = new SimulatedAdapter(poweredOn: true);
        public Plugin.Messaging.MessagingImplementation Messaging { get; } = new Plugin.Messaging.MessagingImplementation();
        public List<Exception> Errors { get; } = new List<Exception>();
        public IReadOnlyList<SimulatedPeripheral> Devices { get; } = SimulatedDevices.CreateAll();
        public Action<string> Output { get; set; } = Console.WriteLine;

        /// <summary>Sets up the phone (data folder, language/region, version) and starts the app on it.</summary>
        public static PhoneHost Start(string dataFolder, string region = "de-CH", string baseUrl = null, Action<PhoneHost> beforeStart = null)
        {
            if (_mainThread == null)
            {
                _mainThread = new MainThreadQueue();
                Device.PlatformServices = new PhonePlatformServices(_mainThread);
                Device.Info = new PhoneDeviceInfo();
                DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            }

            PhoneStandIn.DataFolder = dataFolder;
            // The app version is fixed at 1.0.0 and the network is marked available, rather than
            // read from a phone.
            PhoneStandIn.AppVersion = "1.0.0";
            PhoneStandIn.NetworkAvailable = true;
            PhoneStandIn.Region = region;
            AlvaNex.Common.Constants.WebServiceSettings.BaseUrlOverride = baseUrl;

            var host = new PhoneHost();
            foreach (var device in host.Devices)
            {
                host.Adapter.Add(device);
            }
            _mainThread.OnError = ex => { lock (host.Errors) host.Errors.Add(ex); host.Output($"[error] {ex}"); };
            beforeStart?.Invoke(host);
            _mainThread.InvokeAsync(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(false);
                }
                PhoneStandIn.Region = region;
                host.App = new App(host.RegisterPhoneParts);
            }).Wait();
            return host;
        }

        private void RegisterPhoneParts(IContainerRegistry registry)
        {
            registry.RegisterInstance<IUserDialogs>(Dialogs);
            registry.RegisterInstance<IPopupNavigation>(PopupNavigation.Instance);
            registry.RegisterInstance<IAdapter>(Adapter);
            registry.RegisterInstance<Plugin.Messaging.IMessaging>(Messaging);
            registry.RegisterInstance<Plugin.Media.Abstractions.IMedia>(new Plugin.Media.MediaImplementation());
            registry.RegisterInstance<Plugin.Connectivity.Abstractions.IConnectivity>(Plugin.Connectivity.CrossConnectivity.Current);
            registry.RegisterInstance<Xamarin.Essentials.Interfaces.IConnectivity>(new Xamarin.Essentials.Implementation.ConnectivityImplementation());
            registry.RegisterInstance<Xamarin.Essentials.Interfaces.IMainThread>(new Xamarin.Essentials.Implementation.MainThreadImplementation());
            registry.RegisterInstance<Xamarin.Essentials.Interfaces.IFileSystem>(new Xamarin.Essentials.Implementation.FileSystemImplementation());
            registry.RegisterInstance<AlvaNex.Common.Utilities.Abstractions.IKeyboardHelper>(new Keyboard());
            registry.RegisterInstance<AlvaNex.Services.IOperatingSystemInformationService>(new OperatingSystem());
        }

        /// <summary>The phone's OS version: the API level of a current Android phone.</summary>
        private sealed class OperatingSystem : AlvaNex.Services.IOperatingSystemInformationService
        {
            public string GetOsVersion() => "33";
        }

        /// <summary>The phone's soft keyboard: none shows here, so hiding it does nothing.</summary>
        private sealed class Keyboard : AlvaNex.Common.Utilities.Abstractions.IKeyboardHelper
        {
            public void HideKeyboard()
            {
            }
        }

        public Task<T> OnMain<T>(Func<T> func) => _mainThread.InvokeAsync(func);

        public Task OnMain(Action action) => _mainThread.InvokeAsync(action);

        /// <summary>Waits until the condition, read on the main thread, holds.</summary>
        public async Task<bool> WaitFor(Func<bool> condition, int timeoutMs = 20000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (DateTime.UtcNow < end)
            {
                if (await OnMain(condition))
                {
                    return true;
                }
                await Task.Delay(50);
            }
            return false;
        }

        /// <summary>The page the user sees: the top modal page, else the current page of the main page's navigation.</summary>
        public Page CurrentPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                if (main == null)
                {
                    return null;
                }
                var modal = main.Navigation.ModalStack.LastOrDefault();
                return Visible(modal ?? main);
            }
        }

        public Rg.Plugins.Popup.Pages.PopupPage CurrentPopup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        private static Page Visible(Page page) => page switch
        {
            MasterDetailPage md => Visible(md.Detail),
            NavigationPage nav => Visible(nav.CurrentPage),
            TabbedPage tabs => Visible(tabs.CurrentPage),
            _ => page,
        };

        /// <summary>A text picture of the screen: navigation stack, modal pages, popups and loading text.</summary>
        public string DescribeScreen()
        {
            var main = Application.Current?.MainPage;
            var sb = new StringBuilder();
            sb.Append("stack: ").Append(Describe(main));
            foreach (var modal in main?.Navigation.ModalStack ?? Array.Empty<Page>())
            {
                sb.Append(" | modal: ").Append(Describe(modal));
            }
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                var text = popup.GetType().GetProperty("ContentText")?.GetValue(popup) as string;
                sb.Append(" | popup: ").Append(popup.GetType().Name).Append($" \"{popup.Title}\"").Append(string.IsNullOrEmpty(text) ? "" : $" ({text})");
            }
            if (Dialogs.LoadingText != null)
            {
                sb.Append(" | loading: ").Append(Dialogs.LoadingText);
            }
            var page = CurrentPage;
            sb.Append(" => shown: ").Append(page?.GetType().Name).Append(string.IsNullOrEmpty(page?.Title) ? "" : $" \"{page.Title}\"");
            return sb.ToString();
        }

        private static string Describe(Page page) => page switch
        {
            null => "(none)",
            MasterDetailPage md => $"{md.GetType().Name}[{Describe(md.Detail)}]",
            NavigationPage nav => $"{nav.GetType().Name}[{string.Join(" > ", nav.Navigation.NavigationStack.Select(p => p.GetType().Name))}]",
            _ => page.GetType().Name,
        };

        /// <summary>Prints the screen whenever it changes.</summary>
        public void PrintScreenChanges()
        {
            Dialogs.Shown += (_, dialog) => Output($"[dialog] {dialog}");
            Device.StartTimer(TimeSpan.FromMilliseconds(200), () =>
            {
                var screen = DescribeScreen();
                if (screen != _lastScreen)
                {
                    _lastScreen = screen;
                    Output($"[screen] {screen}");
                }
                return true;
            });
        }
    }
}
