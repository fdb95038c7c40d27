// Stand-in for Plugin.BluetoothLE (the phone's Bluetooth radio): base class of the simulated devices the radio talks to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Plugin.BluetoothLE.Simulation
{
    /// <summary>
    /// A simulated peripheral, seen by the app as an IDevice. To build a device: subclass it; in the constructor call
    /// AddService(uuid) and, on the service, Add(uuid, properties) for each characteristic (put a service's notifying
    /// characteristic last: the app compares the last one discovered); override the hooks; then adapter.Add(device).
    /// Hooks run on the radio's queue, one at a time: OnConnected(); OnNotificationsEnabled(c) once the app has switched
    /// notifications on (send the first frames from there); OnWrite(c, data) returns a reply or null - a reply becomes the
    /// value of the service's first notifying characteristic and is sent as a notification on it; OnRead(c) returns the
    /// bytes read (default: the characteristic's Value). Notify(c, data) may be called from any thread (e.g. a timer);
    /// frames reach the app's subscribers in order, only while connected and notifying. SwitchOff() drops the link
    /// (status Disconnected).
    /// </summary>
    public class SimulatedPeripheral : IDevice
    {
        private readonly object _gate = new object();
        private readonly BehaviorSubject<ConnectionStatus> _statusSubject = new BehaviorSubject<ConnectionStatus>(ConnectionStatus.Disconnected);
        private readonly List<SimulatedService> _services = new List<SimulatedService>();
        private SimulatedAdapter _adapter;
        private volatile ConnectionStatus _status;
        private bool _wantsConnection;
        private bool _autoConnect;
        private int _attempt;

        public SimulatedPeripheral(string name, Guid uuid, byte[] manufacturerData = null)
        {
            Name = name;
            Uuid = uuid;
            ManufacturerData = manufacturerData ?? new byte[0];
        }

        public string Name { get; }

        public Guid Uuid { get; }

        public byte[] ManufacturerData { get; }

        /// <summary>The largest MTU this device accepts.</summary>
        public int MaxMtu { get; set; } = 517;

        public int Mtu { get; private set; } = 23;

        public bool IsOn { get; private set; } = true;

        public IReadOnlyList<SimulatedService> Services => _services;

        public ConnectionStatus Status => _status;

        public bool IsConnected => _status == ConnectionStatus.Connected;

        internal bool IsAdvertising => IsOn && _status == ConnectionStatus.Disconnected;

        public void SwitchOff()
        {
            IsOn = false;
            LoseLink();
        }

        /// <summary>Sends a frame to the app's subscribers of a notifying characteristic; it also becomes its Value.</summary>
        public void Notify(SimulatedCharacteristic characteristic, byte[] data)
        {
            characteristic.Value = data;
            Run(() =>
            {
                if (IsConnected && characteristic.IsNotifying)
                {
                    characteristic.Deliver(data);
                }
            });
        }

        protected SimulatedService AddService(Guid uuid)
        {
            var service = new SimulatedService(this, uuid);
            _services.Add(service);
            return service;
        }

        protected internal virtual void OnConnected()
        {
        }

        protected internal virtual void OnNotificationsEnabled(SimulatedCharacteristic characteristic)
        {
        }

        protected internal virtual byte[] OnWrite(SimulatedCharacteristic characteristic, byte[] data) => null;

        protected internal virtual byte[] OnRead(SimulatedCharacteristic characteristic) => characteristic.Value;

        #region IDevice

        public void Connect(ConnectionConfig config = null)
        {
            lock (_gate)
            {
                _wantsConnection = true;
                _autoConnect = config?.AutoConnect ?? true;
            }
            TryConnect();
        }

        public void CancelConnection()
        {
            lock (_gate)
            {
                _wantsConnection = false;
                _attempt++;
                if (_status != ConnectionStatus.Disconnected)
                {
                    SetStatus(ConnectionStatus.Disconnecting);
                    StopNotifications();
                    SetStatus(ConnectionStatus.Disconnected);
                }
            }
        }

        public IObservable<ConnectionStatus> WhenStatusChanged() => _statusSubject.AsObservable();

        public IObservable<IGattService> GetKnownService(Guid serviceUuid) => Observable.Defer(() =>
            !_wantsConnection && !IsConnected
                ? Observable.Throw<IGattService>(new BleException($"{Name} is not connected"))
                : _statusSubject.Where(s => s == ConnectionStatus.Connected).Take(1)
                    .Select(_ => (IGattService)_services.FirstOrDefault(s => s.Uuid == serviceUuid)));

        public IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicIds) =>
            GetKnownService(serviceUuid)
                .SelectMany(s => s == null ? Observable.Empty<IGattCharacteristic>() : s.DiscoverCharacteristics())
                .Where(c => characteristicIds.Contains(c.Uuid));

        public IObservable<int> RequestMtu(int size) => Gatt(() => Mtu = Math.Min(size, MaxMtu));

        #endregion

        internal void Attach(SimulatedAdapter adapter) => _adapter = adapter;

        internal void Run(Action action) => _adapter.Run(action);

        internal void RadioChanged()
        {
            if (_adapter.IsPoweredOn)
            {
                TryConnect();
            }
            else
            {
                LoseLink();
            }
        }

        /// <summary>A GATT operation: runs on the radio's queue when subscribed, fails with BleException while not connected.</summary>
        internal IObservable<T> Gatt<T>(Func<T> operation) => Observable.Create<T>(observer =>
        {
            Run(() =>
            {
                T result;
                try
                {
                    if (!IsConnected)
                    {
                        throw new BleException($"{Name} is not connected");
                    }
                    result = operation();
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                observer.OnNext(result);
                observer.OnCompleted();
            });
            return Disposable.Empty;
        });

        internal void Reply(SimulatedService service, byte[] reply)
        {
            var target = service.Characteristics.FirstOrDefault(c => c.Properties.HasFlag(CharacteristicProperties.Notify));
            if (target != null)
            {
                Notify(target, reply);
            }
        }

        private void TryConnect()
        {
            int attempt;
            lock (_gate)
            {
                if (!_wantsConnection || _status == ConnectionStatus.Connected)
                {
                    return;
                }
                attempt = ++_attempt;
                if (_status != ConnectionStatus.Connecting)
                {
                    SetStatus(ConnectionStatus.Connecting);
                }
                if (!IsOn || !_adapter.IsPoweredOn)
                {
                    return;
                }
            }

            // The status itself changes off the queue, so code blocking the queue cannot stall a connection.
            Task.Delay(SimulatedAdapter.ConnectTime).ContinueWith(_ =>
            {
                lock (_gate)
                {
                    if (attempt != _attempt || !IsOn || !_adapter.IsPoweredOn || _status != ConnectionStatus.Connecting)
                    {
                        return;
                    }
                    SetStatus(ConnectionStatus.Connected);
                }
                Run(OnConnected);
            });
        }

        /// <summary>Link lost (device or radio off): Disconnected; without AutoConnect the app must connect again.</summary>
        private void LoseLink()
        {
            lock (_gate)
            {
                _attempt++;
                if (_status != ConnectionStatus.Connected)
                {
                    return;
                }
                _wantsConnection = _autoConnect;
                StopNotifications();
                SetStatus(ConnectionStatus.Disconnected);
            }
        }

        private void StopNotifications()
        {
            foreach (var characteristic in _services.SelectMany(s => s.Characteristics))
            {
                characteristic.IsNotifying = false;
            }
        }

        private void SetStatus(ConnectionStatus status)
        {
            _status = status;
            Run(() => _statusSubject.OnNext(status));
        }
    }

    [Flags]
    public enum CharacteristicProperties
    {
        Read = 1,
        Write = 2,
        Notify = 4
    }

    public class SimulatedService : IGattService
    {
        private readonly List<SimulatedCharacteristic> _characteristics = new List<SimulatedCharacteristic>();

        internal SimulatedService(SimulatedPeripheral peripheral, Guid uuid)
        {
            Peripheral = peripheral;
            Uuid = uuid;
        }

        public SimulatedPeripheral Peripheral { get; }

        public Guid Uuid { get; }

        public IReadOnlyList<SimulatedCharacteristic> Characteristics => _characteristics;

        public SimulatedCharacteristic Add(Guid uuid, CharacteristicProperties properties)
        {
            var characteristic = new SimulatedCharacteristic(this, uuid, properties);
            _characteristics.Add(characteristic);
            return characteristic;
        }

        public IObservable<IGattCharacteristic> DiscoverCharacteristics() =>
            Peripheral.Gatt(() => _characteristics.Cast<IGattCharacteristic>().ToList()).SelectMany(list => list);
    }

    public class SimulatedCharacteristic : IGattCharacteristic
    {
        private readonly Subject<CharacteristicGattResult> _notifications = new Subject<CharacteristicGattResult>();

        internal SimulatedCharacteristic(SimulatedService service, Guid uuid, CharacteristicProperties properties)
        {
            Service = service;
            Uuid = uuid;
            Properties = properties;
        }

        public SimulatedService Service { get; }

        public Guid Uuid { get; }

        public CharacteristicProperties Properties { get; }

        /// <summary>The stored value, returned by reads unless OnRead answers otherwise.</summary>
        public byte[] Value { get; set; }

        public bool IsNotifying { get; internal set; }

        private SimulatedPeripheral Peripheral => Service.Peripheral;

        public IObservable<CharacteristicGattResult> EnableNotifications(bool useIndicationIfAvailable = false) => Peripheral.Gatt(() =>
        {
            Require(CharacteristicProperties.Notify);
            IsNotifying = true;
            Peripheral.Run(() => Peripheral.OnNotificationsEnabled(this));
            return new CharacteristicGattResult(null);
        });

        public IObservable<CharacteristicGattResult> DisableNotifications() => Peripheral.Gatt(() =>
        {
            Require(CharacteristicProperties.Notify);
            IsNotifying = false;
            return new CharacteristicGattResult(null);
        });

        public IObservable<CharacteristicGattResult> WhenNotificationReceived() => _notifications.AsObservable();

        /// <summary>The write's response comes after the frames the device sent while handling it.</summary>
        public IObservable<CharacteristicGattResult> Write(byte[] value) => Peripheral.Gatt(() =>
        {
            Require(CharacteristicProperties.Write);
            var reply = Peripheral.OnWrite(this, value);
            if (reply != null)
            {
                Peripheral.Reply(Service, reply);
            }
            return new CharacteristicGattResult(value);
        }).SelectMany(result => Peripheral.Gatt(() => result));

        public IObservable<CharacteristicGattResult> Read() => Peripheral.Gatt(() =>
        {
            Require(CharacteristicProperties.Read);
            return new CharacteristicGattResult(Peripheral.OnRead(this));
        });

        internal void Deliver(byte[] data) => _notifications.OnNext(new CharacteristicGattResult(data));

        private void Require(CharacteristicProperties property)
        {
            if (!Properties.HasFlag(property))
            {
                throw new BleException($"Characteristic {Uuid} cannot {property}");
            }
        }
    }
}
