// Stand-in for Plugin.BluetoothLE (the phone's Bluetooth radio): a simulated adapter holding the peripherals the host adds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.BluetoothLE.Simulation
{
    /// <summary>
    /// The phone's radio. Every event reaches the app on one background queue, in order (see Run).
    /// </summary>
    public class SimulatedAdapter : IAdapter
    {
        /// <summary>
        /// Every simulated connection takes this fixed delay and every advertising round this fixed
        /// interval, whereas a real radio's timing varies with the devices and the surroundings.
        /// </summary>
        internal static readonly TimeSpan ConnectTime = TimeSpan.FromMilliseconds(100);
        private static readonly TimeSpan AdvertisingInterval = TimeSpan.FromMilliseconds(250);

        private readonly object _gate = new object();
        private readonly object _queueGate = new object();
        private readonly List<SimulatedPeripheral> _peripherals = new List<SimulatedPeripheral>();
        private readonly BehaviorSubject<AdapterStatus> _statusSubject;
        private readonly Subject<IScanResult> _scanResults = new Subject<IScanResult>();
        private Task _queue = Task.CompletedTask;
        private Timer _advertisingTimer;
        private int _scanSubscribers;
        private volatile AdapterStatus _status;
        private volatile bool _isScanning;

        public SimulatedAdapter(bool poweredOn = true)
        {
            _status = poweredOn ? AdapterStatus.PoweredOn : AdapterStatus.PoweredOff;
            _statusSubject = new BehaviorSubject<AdapterStatus>(_status);
        }

        public IReadOnlyList<SimulatedPeripheral> Peripherals
        {
            get
            {
                lock (_gate)
                {
                    return _peripherals.ToList();
                }
            }
        }

        public AdapterStatus Status => _status;

        public bool IsScanning => _isScanning;

        public void Add(SimulatedPeripheral peripheral)
        {
            peripheral.Attach(this);
            lock (_gate)
            {
                _peripherals.Add(peripheral);
            }
        }

        /// <summary>Hot: scanning runs while anyone is subscribed, until StopScan.</summary>
        public IObservable<IScanResult> Scan(ScanConfig config = null) => Observable.Create<IScanResult>(observer =>
        {
            var subscription = _scanResults.Subscribe(observer);
            lock (_gate)
            {
                _scanSubscribers++;
                if (!_isScanning)
                {
                    _isScanning = true;
                    _advertisingTimer = new Timer(_ => Advertise(), null, TimeSpan.Zero, AdvertisingInterval);
                }
            }

            return Disposable.Create(() =>
            {
                subscription.Dispose();
                lock (_gate)
                {
                    if (--_scanSubscribers == 0)
                    {
                        StopScanLocked();
                    }
                }
            });
        });

        public void StopScan()
        {
            lock (_gate)
            {
                StopScanLocked();
            }
        }

        public IObservable<AdapterStatus> WhenStatusChanged() => _statusSubject.AsObservable();

        /// <summary>The app may switch the radio on itself (Android).</summary>
        public bool CanControlAdapterState() => true;

        /// <summary>Also the host's radio switch: off drops every link, on lets auto-connects resume.</summary>
        public void SetAdapterState(bool enable)
        {
            var status = enable ? AdapterStatus.PoweredOn : AdapterStatus.PoweredOff;
            lock (_gate)
            {
                if (_status == status)
                {
                    return;
                }
                _status = status;
            }

            Run(() => _statusSubject.OnNext(status));
            foreach (var peripheral in Peripherals)
            {
                peripheral.RadioChanged();
            }
        }

        public IObservable<IEnumerable<IDevice>> GetConnectedDevices(Guid? serviceUuid = null) => Observable.Defer(() =>
            Observable.Return<IEnumerable<IDevice>>(Peripherals
                .Where(p => p.Status == ConnectionStatus.Connected && (serviceUuid == null || p.Services.Any(s => s.Uuid == serviceUuid)))
                .ToList()));

        public IObservable<IDevice> GetKnownDevice(Guid deviceId) => Observable.Defer(() =>
            Observable.Return<IDevice>(Peripherals.FirstOrDefault(p => p.Uuid == deviceId)));

        internal bool IsPoweredOn => _status == AdapterStatus.PoweredOn;

        /// <summary>Queues an action on the radio's queue; actions run one at a time, in order, off the caller's thread.</summary>
        internal void Run(Action action)
        {
            lock (_queueGate)
            {
                _queue = _queue.ContinueWith(_ =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"[BLE stand-in] {ex}");
                    }
                }, TaskScheduler.Default);
            }
        }

        private void StopScanLocked()
        {
            _isScanning = false;
            _advertisingTimer?.Dispose();
            _advertisingTimer = null;
        }

        private void Advertise()
        {
            if (!_isScanning || !IsPoweredOn)
            {
                return;
            }

            foreach (var peripheral in Peripherals.Where(p => p.IsAdvertising))
            {
                IScanResult result = new ScanResult(peripheral);
                Run(() =>
                {
                    if (_isScanning)
                    {
                        _scanResults.OnNext(result);
                    }
                });
            }
        }

        /// <summary>
        /// Carries only the device and its manufacturer data: there is no signal strength, and the
        /// advertisement has no local name or service UUIDs, unlike the scan results of
        /// Plugin.BluetoothLE.
        /// </summary>
        private sealed class ScanResult : IScanResult, IAdvertisementData
        {
            public ScanResult(SimulatedPeripheral peripheral)
            {
                Device = peripheral;
                ManufacturerData = peripheral.ManufacturerData;
            }

            public IDevice Device { get; }

            public IAdvertisementData AdvertisementData => this;

            public byte[] ManufacturerData { get; }
        }
    }
}
