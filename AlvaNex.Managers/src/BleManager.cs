/*
 * Wraps a Bluetooth LE adapter to find, connect to and exchange protocol-buffer frames with pump
 * devices. Scanning and connection lookups go through the adapter and adapter service. The service
 * and characteristic UUIDs come from an embedded JSON resource, which is re-read on every lookup.
 * A read restarts the connection, subscribes to the notification characteristic and collects raw
 * frames; GetInitialData then decodes them into the init message, parameters and log entries.
 * Writes go the other way: parameter entities are turned into a write contract for one id kind,
 * serialized and sent one at a time through a shared semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Common.Enum.External;
using AlvaNex.DataContracts.External;
using AlvaNex.Entities;
using AlvaNex.Entities.External;
using AlvaNex.LocalData.Models;
using AlvaNex.Managers.Abstractions;
using AlvaNex.ProtocolServices.Abstractions;
using AlvaNex.Repositories.Abstractions;
using Plugin.BluetoothLE;

namespace AlvaNex.Managers
{
    public class BleManager : IBleManager
    {
        #region Fields

        /// <summary>
        /// Used for scanning; the other device lookups go through _adapterService.
        /// </summary>
        private readonly IAdapter _adapter;
        private readonly IBleAdapterService _adapterService;
        private readonly IAssemblyResourceManager _assemblyResourceManager;
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IProtocolBufferService _protocolBufferService;
        private readonly IJsonService _jsonService;
        /// <summary>
        /// Initial and maximum count of 1, so only one WriteCommand at a time can build and send a
        /// payload; the others wait in WaitAsync.
        /// </summary>
        private readonly SemaphoreSlim _writeCommandThrottle = new SemaphoreSlim(1, 1);

        #endregion

        #region Ctors

        public BleManager(IAdapter adapter, IBleAdapterService adapterService, IServiceEntityMapper serviceEntityMapper,
            IAssemblyResourceManager assemblyResourceManager, IProtocolBufferService protocolBufferService, IJsonService jsonService)
        {
            _adapter = adapter;
            _adapterService = adapterService;
            _serviceEntityMapper = serviceEntityMapper;
            _assemblyResourceManager = assemblyResourceManager;
            _protocolBufferService = protocolBufferService;
            _jsonService = jsonService;
        }

        #endregion

        /// <summary>
        /// Collects named devices seen during a fixed 3-second scan window and returns one
        /// DeviceInfo per device UUID.
        /// </summary>
        public async Task<IEnumerable<DeviceInfo>> ScanForDevices()
        {
            var scannedDevicesByUuid = new Dictionary<Guid, DeviceInfo>();
            var scanSubscriptionHandle = _adapter.Scan().Subscribe(scanResult =>
            {
                var device = scanResult.Device;
                // Checks Device for null as well as the name, so a result without a device is
                // dropped before device.Uuid is read.
                if (string.IsNullOrWhiteSpace(scanResult.Device?.Name))
                {
                    // do not add if the name is not set
                    return;
                }

                // The scan reports the same device repeatedly, so only the first sighting of each
                // UUID is kept.
                if (scannedDevicesByUuid.ContainsKey(device.Uuid))
                {
                    // already added, do nothing
                    return;
                }

                scannedDevicesByUuid.Add(device.Uuid, new DeviceInfoImpl(device));
            });

            await Task.Delay(3000);

            // The subscription is disposed before StopScan, so no callback adds to the dictionary
            // after the method starts returning its values.
            scanSubscriptionHandle.Dispose();
            _adapter.StopScan();
            return scannedDevicesByUuid.Values;
        }

        public async Task<IDevice> GetKnownDevice(Guid deviceId)
        {
            return await _adapterService.GetKnownDeviceAsync(deviceId);
        }

        /// <summary>
        /// Re-reads and deserializes the embedded bleService.json on every call, so callers get a
        /// fresh mapped list each time. The resource name must match the embedded file exactly or
        /// the lookup has nothing to parse.
        /// </summary>
        public List<BleServiceEntity> GetAvailableServices()
        {
            var json = _assemblyResourceManager.GetResourceAsString("AlvaNex.LocalData.Files.bleService.json");
            var localModel = _jsonService.DeserializeObject<BleServiceRootLocalData>(json);
            var result = _serviceEntityMapper.Map<List<BleServiceEntity>>(localModel.BleServices);
            return result;
        }

        /// <summary>
        /// Asks the adapter service for devices already connected on each configured service and
        /// returns the first one whose upper-cased name contains any listed fragment, or null if no
        /// service yields a match.
        /// </summary>
        public async Task<IDevice> GetConnectedDevice()
        {
            var services = GetAvailableServices();
            var deviceNames = new List<string>() { "BRATEVEL", "MODULA", "MODULA-D", "VARIA", "VARIA-E", "VIVARA", "DISMESSA", "RASPBERRYPI" };

            foreach (var service in services)
            {
                var connectedDevices = await _adapterService.GetConnectedDevices(Guid.Parse(service.Uuid));
                var lookupDevice = connectedDevices.FirstOrDefault(x =>
                {
                    // A device with no name becomes an empty string, which contains none of the
                    // fragments and so is never picked.
                    var name = x.Name ?? string.Empty;
                    name = name.ToUpper();
                    // Contains is a substring test, so "modula-d 2" upper-cased to "MODULA-D 2"
                    // matches both "MODULA" and "MODULA-D"; any match is enough.
                    return deviceNames.Any(y => name.Contains(y));
                });
                if (lookupDevice != null)
                {
                    return lookupDevice;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null at once for a null device. Otherwise it checks every configured service. A
        /// later matching service replaces an earlier result, and an exception on any service
        /// resets the result to null.
        /// </summary>
        public async Task<IGattCharacteristic> GetDeviceReadCharacteristic(IDevice connectedDevice)
        {
            IGattCharacteristic characteristics = null;
            if (connectedDevice == null)
            {
                return null;
            }

            var services = GetAvailableServices();

            foreach (var service in services)
            {
                var serviceUuid = Guid.Parse(service.Uuid);

                try
                {
                    // Awaiting the Rx observable waits for it to complete and yields its last
                    // value.
                    var lookupService = await connectedDevice.GetKnownService(serviceUuid).GetAwaiter();
                    if (lookupService != null)
                    {
                        // Only characteristics whose role in the JSON is exactly "Notification"
                        // are requested; Guid.Parse throws on a malformed UUID, which the catch
                        // below absorbs.
                        var characteristicUuids = service.Characteristics.Where(x => x.Role == "Notification").Select(x => Guid.Parse(x.Uuid)).ToArray();
                        var lookupCharacteristics = await connectedDevice.GetKnownCharacteristics(serviceUuid, characteristicUuids).GetAwaiter();
                        if (lookupCharacteristics != null)
                        {
                            characteristics = lookupCharacteristics;
                        }
                    }
                }
                catch
                {
                    characteristics = null;
                }
            }

            return characteristics;
        }

        /// <summary>
        /// Same lookup as GetDeviceReadCharacteristic, except it picks characteristics with the
        /// "Write" role. The last matching service wins, and an exception resets the result to
        /// null.
        /// </summary>
        public async Task<IGattCharacteristic> GetDeviceWriteCharacteristic(IDevice connectedDevice)
        {
            IGattCharacteristic characteristics = null;
            if (connectedDevice == null)
            {
                return null;
            }

            var services = GetAvailableServices();

            foreach (var service in services)
            {
                var serviceUuid = Guid.Parse(service.Uuid);
                try
                {
                    var lookupService = await connectedDevice.GetKnownService(serviceUuid).GetAwaiter();
                    if (lookupService != null)
                    {
                        var characteristicUuids = service.Characteristics.Where(x => x.Role == "Write").Select(x => Guid.Parse(x.Uuid)).ToArray();
                        var lookupCharacteristics = await connectedDevice.GetKnownCharacteristics(serviceUuid, characteristicUuids).GetAwaiter();
                        if (lookupCharacteristics != null)
                        {
                            characteristics = lookupCharacteristics;
                        }
                    }
                }
                catch
                {
                    characteristics = null;
                }
            }

            return characteristics;
        }

        /// <summary>
        /// Returns the collected frames together with the notification subscription. The caller
        /// owns that subscription and must dispose it to stop more frames being appended to the
        /// returned list.
        /// </summary>
        public async Task<Tuple<List<byte[]>, IDisposable>> TriggerRead(IDevice connectedDevice)
        {
            // This trick is used only for the android device, because the characteristics instead to begin read every time, read only after some attempts.
            // For this will be used the method restart device and get the connected device and the dispose to block the subscribe notification result.
            await Task.Delay(2000);
            // The restart can return null after its polling limits, in which case nothing is
            // subscribed and an empty list with a null subscription is returned.
            var restartConnectedDevice = await RestartTheDevice(connectedDevice);
            IDisposable resultSubscribe = null;
            if (restartConnectedDevice != null)
            {
                var readCharacteristic = await GetDeviceReadCharacteristic(restartConnectedDevice);
                if (readCharacteristic != null)
                {
                    var bleParameterData = new List<byte[]>();

                    // The subscription is made before notifications are enabled so that early
                    // frames are not missed. Null payloads are dropped, and errors on the stream
                    // are swallowed by the empty handler.
                    resultSubscribe = readCharacteristic.WhenNotificationReceived()
                        .Subscribe(result =>
                        {
                            if (result.Data == null)
                            {
                                return;
                            }
                            var rowData = result.Data;
                            bleParameterData.Add(rowData);
                        }, ex => { });

                    await readCharacteristic.EnableNotifications().GetAwaiter();
                    var count = 0;
                    // Polls every 100 ms and leaves once at least 70 notification frames have
                    // arrived or the device is no longer connected. Frames past 70 that arrive
                    // before the loop notices are kept too.
                    while (count < 70)
                    {
                        // A disconnect ends the wait early with whatever frames have arrived so
                        // far.
                        if (restartConnectedDevice.Status != ConnectionStatus.Connected)
                        {
                            break;
                        }

                        count = bleParameterData.Count;
                        await Task.Delay(100);
                    }

                    // After collecting, the frames are only returned if some listed device still
                    // shows up as connected. Otherwise the list is replaced by an empty one, while
                    // the live subscription is still handed back.
                    var updateConnectedDevice = await GetConnectedDevice();
                    if (updateConnectedDevice != null)
                    {
                        return new Tuple<List<byte[]>, IDisposable>(bleParameterData, resultSubscribe);
                    }
                }
            }

            return new Tuple<List<byte[]>, IDisposable>(new List<byte[]>(), resultSubscribe);
        }

        /// <summary>
        /// Cancels any current connection and starts a new one with auto-connect and high Android
        /// priority. It returns the same device without waiting for the status to become Connected.
        /// </summary>
        public IDevice ConnectToDevice(IDevice device)
        {
            device.CancelConnection();
            device.Connect(new ConnectionConfig() { AndroidConnectionPriority = ConnectionPriority.High, AutoConnect = true });
            return device;
        }

        /// <summary>
        /// Runs on the thread pool: it cancels the connection, waits for Disconnected, pauses 2
        /// seconds, fetches the device again by UUID and waits for Connected. A null device, or
        /// hitting the poll limit in either phase, returns null.
        /// </summary>
        public async Task<IDevice> RestartTheDevice(IDevice device)
        {
            if (device != null)
            {
                var connectedDevice = await Task.Run(async () =>
                {
                    device.CancelConnection();
                    var currentConnectionCount = 0;
                    // Each phase polls every 200 ms, so 5000 polls allow about 5000 × 200 ms =
                    // 1,000 s, roughly 16.7 minutes, before giving up.
                    var maxConnectionCount = 5000;
                    while (device.Status != ConnectionStatus.Disconnected)
                    {
                        if (currentConnectionCount == maxConnectionCount)
                        {
                            return null;
                        }

                        await Task.Delay(200);
                        currentConnectionCount++;
                    }

                    await Task.Delay(2000);
                    // The counter is reset so the connect phase gets its own full 5000-poll
                    // allowance.
                    currentConnectionCount = 0;
                    // A fresh device object is fetched by the old UUID instead of reconnecting the
                    // cancelled instance, and that new instance is what the caller receives.
                    var newDevice = await _adapterService.GetKnownDeviceAsync(device.Uuid);
                    newDevice.Connect(new ConnectionConfig() { AndroidConnectionPriority = ConnectionPriority.High, AutoConnect = true });
                    while (newDevice.Status != ConnectionStatus.Connected)
                    {
                        if (currentConnectionCount == maxConnectionCount)
                        {
                            return null;
                        }

                        await Task.Delay(200);
                        currentConnectionCount++;
                    }
                    return newDevice;
                });
                return connectedDevice;
            }
            return null;
        }

        /// <summary>
        /// Decodes one frame as the init-communication message and maps it to its entity.
        /// </summary>
        public InitCommunicationTExternalEntity GetInitCommunication(byte[] data)
        {
            var contract = _protocolBufferService.Deserialize<InitCommunicationTExternalContract>(data);
            var result = _serviceEntityMapper.Map<InitCommunicationTExternalEntity>(contract);
            return result;
        }

        /// <summary>
        /// Decodes one frame as a parameter list. If mapping yields null it returns an empty list,
        /// so callers can always AddRange the result.
        /// </summary>
        public List<ParameterTExternalEntity> GetInitializeParameters(byte[] data)
        {
            var contract = _protocolBufferService.Deserialize<ParametersTExternalContract>(data);
            var entity = _serviceEntityMapper.Map<ParametersTExternalEntity>(contract);
            if (entity == null)
            {
                return new List<ParameterTExternalEntity>();
            }

            foreach (var scaling in entity.Parameters.Select(parameter => parameter.Scaling))
            {
                if (scaling != null)
                {
                    // Math.Round with its default midpoint rule trims float noise in the step,
                    // e.g. 0.100000001490116 becomes 0.1.
                    scaling.Step = Math.Round(scaling.Step, 5);
                }
            }

            return entity.Parameters;
        }

        /// <summary>
        /// Decodes one frame as log entries. A null mapped entity gives an empty list rather than
        /// null.
        /// </summary>
        public List<LogEntryTExternalEntity> GetLogEntries(byte[] data)
        {
            var contract = _protocolBufferService.Deserialize<LogEntriesTExternalContract>(data);
            var entity = _serviceEntityMapper.Map<LogEntriesTExternalEntity>(contract);
            if (entity == null)
            {
                return new List<LogEntryTExternalEntity>();
            }

            return entity.LogEntries;
        }

        /// <summary>
        /// Treats the first non-null frame as the init message and decodes every later frame both
        /// as parameters and as log entries. It then merges repeated parameters and keeps only
        /// those with known read and write access levels.
        /// </summary>
        public Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>> GetInitialData(List<byte[]> bleParameterData)
        {
            InitCommunicationTExternalEntity communication = null;
            var parametersResult = new List<ParameterTExternalEntity>();
            var logResult = new List<LogEntryTExternalEntity>();
            // A null input is treated as no frames, so the result is a null init message with two
            // empty lists.
            bleParameterData = bleParameterData ?? new List<byte[]>();

            foreach (var rowData in bleParameterData.Where(rowData => rowData != null))
            {
                if (communication == null)
                {
                    communication = GetInitCommunication(rowData);
                    continue;
                }

                var parameters = GetInitializeParameters(rowData);
                parametersResult.AddRange(parameters);

                var logs = GetLogEntries(rowData);
                if (logs != null)
                {
                    logResult.AddRange(logs);
                }
            }

            // Entries with an unknown read or write level are excluded from the result, but they
            // still feed their values into matching kept entries in the loop below.
            var parametersToUpdate = parametersResult.Where(x => x.Read != ExternalAccessLevelValue.UnknownLevel && x.Write != ExternalAccessLevelValue.UnknownLevel).ToList();
            foreach (var currentParameter in parametersResult)
            {
                // Entries match on all three ids together. Each entry in the full list, in frame
                // order, overwrites the first kept match. So the last entry with a given id triple
                // decides the value, and the unit and scaling too when those are set.
                var outdatedParameter = parametersToUpdate.FirstOrDefault(x => x.ControlUnit == currentParameter.ControlUnit && x.ModulA == currentParameter.ModulA && x.VariA == currentParameter.VariA);
                if (outdatedParameter == null)
                {
                    continue;
                }

                outdatedParameter.Value = currentParameter.Value;
                // A later entry with UnknownUnit keeps the unit already known instead of blanking it.
                if (currentParameter.Unit != ExternalUnitTValue.UnknownUnit)
                {
                    outdatedParameter.Unit = currentParameter.Unit;
                }

                // A null scaling in a later entry leaves the earlier scaling in place, like the
                // unit rule above.
                if (currentParameter.Scaling != null)
                {
                    outdatedParameter.Scaling = currentParameter.Scaling;
                }
            }

            return new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>>(communication, parametersToUpdate, logResult);
        }

        #region Write Commands

        /// <summary>
        /// Builds a single write-parameter contract for the given id kind. The parameter's id is
        /// converted to the matching contract enum through its integer value. Only the Number or
        /// Text branch of the value is copied, and an unrecognised id kind returns null.
        /// </summary>
        private object CreateParameterExternalContract(ExternalIdOneofCaseValue idCase, ParameterTExternalEntity parameter)
        {
            switch (idCase)
            {
                case ExternalIdOneofCaseValue.ControlUnit:
                    var controlUnit = new WriteParameterControlUnitExternalContract()
                    {
                        ControlUnit = (DataContracts.Enums.ExternalControlUnitParameterIdEnumContract)Convert.ToInt32(parameter.ControlUnit)
                    };

                    // Values whose case is neither Number nor Text are left unset on the contract.
                    if (parameter.Value.ValueCase == ExternalValueOneofCaseValue.Number)
                    {
                        controlUnit.Value.Number = parameter.Value.Number;
                    }
                    else if (parameter.Value.ValueCase == ExternalValueOneofCaseValue.Text)
                    {
                        controlUnit.Value.Text = parameter.Value.Text;
                    }

                    return controlUnit;
                case ExternalIdOneofCaseValue.VariA:
                    var pump = new WriteParameterPumpVariAExternalContract()
                    {
                        VariA = (DataContracts.Enums.ExternalPumpVariAParameterIdEnumContract)Convert.ToInt32(parameter.VariA)
                    };

                    if (parameter.Value.ValueCase == ExternalValueOneofCaseValue.Number)
                    {
                        pump.Value.Number = parameter.Value.Number;
                    }
                    else if (parameter.Value.ValueCase == ExternalValueOneofCaseValue.Text)
                    {
                        pump.Value.Text = parameter.Value.Text;
                    }

                    return pump;
                case ExternalIdOneofCaseValue.ModulA:
                    var pumpModul = new WriteParameterPumpModulAExternalContract()
                    {
                        ModulA = (DataContracts.Enums.ExternalPumpModulAParameterIdEnumContract)Convert.ToInt32(parameter.ModulA)
                    };

                    if (parameter.Value.ValueCase == ExternalValueOneofCaseValue.Number)
                    {
                        pumpModul.Value.Number = parameter.Value.Number;
                    }
                    else if (parameter.Value.ValueCase == ExternalValueOneofCaseValue.Text)
                    {
                        pumpModul.Value.Text = parameter.Value.Text;
                    }

                    return pumpModul;
            }

            return null;
        }

        /// <summary>
        /// Creates all three container contracts but fills and returns only the one chosen by
        /// idCase. Parameters with a null value are skipped.
        /// </summary>
        private object CreateWriteParametersControlUnitExternalContract(ParametersTExternalEntity parametersEntity, ExternalIdOneofCaseValue idCase)
        {
            var contractControlUnit = new WriteParametersControlUnitExternalContract();
            var contractPumpVariA = new WriteParametersPumpVariAExternalContract();
            var contractPumpModulA = new WriteParametersPumpModulAExternalContract();
            foreach (var parameter in parametersEntity.Parameters)
            {
                if (parameter.Value == null)
                {
                    continue;
                }

                // The same idCase is passed here and to the switch below, so the returned object's
                // type matches the cast used when it is added.
                var parameterContract = CreateParameterExternalContract(idCase, parameter);

                switch (idCase)
                {
                    case ExternalIdOneofCaseValue.ControlUnit:
                        contractControlUnit.Parameters.Add((WriteParameterControlUnitExternalContract)parameterContract);
                        break;
                    case ExternalIdOneofCaseValue.VariA:
                        contractPumpVariA.Parameters.Add((WriteParameterPumpVariAExternalContract)parameterContract);
                        break;
                    case ExternalIdOneofCaseValue.ModulA:
                        {
                            contractPumpModulA.Parameters.Add((WriteParameterPumpModulAExternalContract)parameterContract);
                            break;
                        }
                }
            }

            switch (idCase)
            {
                case ExternalIdOneofCaseValue.ControlUnit:
                    return contractControlUnit;
                case ExternalIdOneofCaseValue.VariA:
                    return contractPumpVariA;
                case ExternalIdOneofCaseValue.ModulA:
                    return contractPumpModulA;
            }

            return null;
        }

        /// <summary>
        /// Waits on the shared semaphore, builds the container for idCase, serializes it and writes
        /// it to the characteristic. It returns true only when the write completes with a non-null
        /// result; a write exception is swallowed and reported as false.
        /// </summary>
        public async Task<bool> WriteCommand(ParametersTExternalEntity parametersEntity, IGattCharacteristic characteristic, ExternalIdOneofCaseValue idCase)
        {
            try
            {
                await _writeCommandThrottle.WaitAsync();

                var contract = CreateWriteParametersControlUnitExternalContract(parametersEntity, idCase);
                switch (idCase)
                {
                    case ExternalIdOneofCaseValue.ControlUnit:
                        {
                            // Each cast only checks that the built contract has the type expected
                            // for idCase; the variable stays typed as object.
                            contract = (WriteParametersControlUnitExternalContract)contract;
                            break;
                        }
                    case ExternalIdOneofCaseValue.VariA:
                        contract = (WriteParametersPumpVariAExternalContract)contract;
                        break;
                    case ExternalIdOneofCaseValue.ModulA:
                        contract = (WriteParametersPumpModulAExternalContract)contract;
                        break;
                }

                // Serialization is done through the object type argument, so the serializer works
                // from the runtime contract type.
                var serialized = _protocolBufferService.Serialize<object>(contract).ToList();
                try
                {
                    var eventResult = await characteristic.Write(serialized.ToArray()).GetAwaiter();
                    return eventResult != null;
                }
                catch (Exception)
                {
                    // ignored
                }
                return false;
            }
            finally
            {
                // The release sits in finally, so an exception while building or serializing still
                // lets the next waiting write proceed.
                _writeCommandThrottle.Release();
            }
        }

        #endregion

        /// <summary>
        /// Adapts a scanned device to DeviceInfo and reads name and UUID from the device on each
        /// access rather than copying them. A null device throws at construction.
        /// </summary>
        private sealed class DeviceInfoImpl : DeviceInfo
        {
            private readonly IDevice _device;

            public DeviceInfoImpl(IDevice device)
            {
                _device = device ?? throw new ArgumentNullException(nameof(device));
            }

            public override string Name => _device.Name;

            public override Guid UUID => _device.Uuid;
        }
    }
}
