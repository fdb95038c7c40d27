// Stand-in for Plugin.BluetoothLE (the phone's Bluetooth radio): the API the app calls; Simulation/ holds the radio.
using System;
using System.Collections.Generic;

namespace Plugin.BluetoothLE
{
    public enum AdapterStatus
    {
        PoweredOff,
        PoweredOn
    }

    public enum ConnectionStatus
    {
        Disconnected,
        Disconnecting,
        Connected,
        Connecting
    }

    public enum ConnectionPriority
    {
        Normal,
        High
    }

    public class ConnectionConfig
    {
        /// <summary>Reconnect by itself when the link is lost (until CancelConnection).</summary>
        public bool AutoConnect { get; set; } = true;

        public ConnectionPriority AndroidConnectionPriority { get; set; }
    }

    /// <summary>No scan options are used by the app.</summary>
    public class ScanConfig
    {
    }

    public class CharacteristicGattResult
    {
        public CharacteristicGattResult(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }

    public class BleException : Exception
    {
        public BleException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// One-shot observables (GetConnectedDevices, GetKnownDevice, GetKnownService, GetKnownCharacteristics, RequestMtu,
    /// DiscoverCharacteristics, EnableNotifications, DisableNotifications, Write, Read) run when subscribed and complete;
    /// Scan, WhenStatusChanged and WhenNotificationReceived are hot and never complete. WhenStatusChanged starts with the
    /// current status.
    /// </summary>
    public interface IAdapter
    {
        AdapterStatus Status { get; }

        bool IsScanning { get; }

        IObservable<IScanResult> Scan(ScanConfig config = null);

        void StopScan();

        IObservable<AdapterStatus> WhenStatusChanged();

        bool CanControlAdapterState();

        void SetAdapterState(bool enable);

        IObservable<IEnumerable<IDevice>> GetConnectedDevices(Guid? serviceUuid = null);

        /// <summary>Null when the radio knows no device with this id.</summary>
        IObservable<IDevice> GetKnownDevice(Guid deviceId);
    }

    public interface IScanResult
    {
        IDevice Device { get; }

        IAdvertisementData AdvertisementData { get; }
    }

    public interface IAdvertisementData
    {
        byte[] ManufacturerData { get; }
    }

    public interface IDevice
    {
        string Name { get; }

        Guid Uuid { get; }

        ConnectionStatus Status { get; }

        /// <summary>Starts connecting at once; watch Status or WhenStatusChanged.</summary>
        void Connect(ConnectionConfig config = null);

        void CancelConnection();

        IObservable<ConnectionStatus> WhenStatusChanged();

        /// <summary>Waits for the connection, then yields the service or null if the device has none with this id.</summary>
        IObservable<IGattService> GetKnownService(Guid serviceUuid);

        /// <summary>One characteristic per id found; empty (an InvalidOperationException when awaited) if none.</summary>
        IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicIds);

        /// <summary>Yields the agreed MTU (at most the device's own limit).</summary>
        IObservable<int> RequestMtu(int size);
    }

    public interface IGattService
    {
        IObservable<IGattCharacteristic> DiscoverCharacteristics();
    }

    public interface IGattCharacteristic
    {
        Guid Uuid { get; }

        bool IsNotifying { get; }

        IObservable<CharacteristicGattResult> EnableNotifications(bool useIndicationIfAvailable = false);

        IObservable<CharacteristicGattResult> DisableNotifications();

        IObservable<CharacteristicGattResult> WhenNotificationReceived();

        IObservable<CharacteristicGattResult> Write(byte[] value);

        IObservable<CharacteristicGattResult> Read();
    }
}
