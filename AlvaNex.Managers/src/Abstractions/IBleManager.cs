/*
 * Contract for a Bluetooth LE workflow. It scans for devices, finds a known or connected device
 * and resolves its read and write characteristics. It can also connect or restart the device, read
 * raw byte packets and decode them into init-communication, parameter and log-entry entities, and
 * write parameter commands.
 */
using AlvaNex.Common.Enum.External;
using AlvaNex.Entities;
using AlvaNex.Entities.External;
using Plugin.BluetoothLE;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using AlvaNex.Common.Enum;

namespace AlvaNex.Managers.Abstractions
{
    public interface IBleManager
    {
        Task<IEnumerable<DeviceInfo>> ScanForDevices();

        List<BleServiceEntity> GetAvailableServices();

        Task<IDevice> GetKnownDevice(Guid deviceId);

        Task<IDevice> GetConnectedDevice();

        Task<IGattCharacteristic> GetDeviceReadCharacteristic(IDevice connectedDevice);

        Task<IGattCharacteristic> GetDeviceWriteCharacteristic(IDevice connectedDevice);

        IDevice ConnectToDevice(IDevice device);

        Task<IDevice> RestartTheDevice(IDevice device);

        /// <summary>
        /// The tuple pairs the received byte arrays with an IDisposable that the caller holds
        /// alongside them.
        /// </summary>
        Task<Tuple<List<byte[]>, IDisposable>> TriggerRead(IDevice connectedDevice);

        InitCommunicationTExternalEntity GetInitCommunication(byte[] data);

        List<ParameterTExternalEntity> GetInitializeParameters(byte[] data);

        List<LogEntryTExternalEntity> GetLogEntries(byte[] data);


        Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>> GetInitialData(List<byte[]> bleParameterData);

        Task<bool> WriteCommand(ParametersTExternalEntity parametersEntity, IGattCharacteristic characteristic, ExternalIdOneofCaseValue idCase);
    }
}
