/*
 * Connects to one BLE device and exchanges request/response messages with it.
 * SetDismessaDeviceAsync must run first. It accepts the device only when both the name check and
 * the known-service check pass, then negotiates the MTU, finds the write and read characteristics,
 * and hooks notifications. Each request method serializes a DismessaEntity and writes it to the
 * request characteristic. It then waits up to five seconds for a notification to release the
 * shared semaphore, and finally reads the response characteristic and parses the bytes.
 * CancelConnection ends the link and publishes false on the connection subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Common.Enum.Dismessa;
using AlvaNex.Common.Exceptions;
using AlvaNex.Entities;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Managers.Extensions;
using AlvaNex.ProtocolServices;
using Plugin.BluetoothLE;

namespace AlvaNex.Managers
{
    public class DismessaManager : IDismessaManager
    {
        #region Fields

        private readonly IBleBratevelCustomServiceManager _bleBratevelCustomServiceManager;
        /// <summary>
        /// Holds the MTU the device granted in SetDismessaDeviceAsync, which may be smaller than
        /// the 256 requested; SetRecord limits payloads to this value minus RequestMtuOverheadB.
        /// </summary>
        private int _requestMtuSize;

        private IGattCharacteristic _requestCharacteristic;
        private IGattCharacteristic _responseCharacteristic;

        /// <summary>
        /// Replaced with a new instance by every request method and released by the notification
        /// subscription, so a notification only wakes the request whose semaphore is currently
        /// stored.
        /// </summary>
        private SemaphoreSlim _notificationReceived;

        private const int RequestMtuSizeB = 256;
        /// <summary>
        /// Bytes of each write taken by the BLE ATT header, so a granted MTU of 256 leaves 253
        /// bytes for the payload.
        /// </summary>
        private const int RequestMtuOverheadB = 3;
        private const int ResponseTimeoutMs = 5000;

        #endregion

        #region Accessors

        /// <summary>
        /// Emits true once setup in SetDismessaDeviceAsync completes and false from
        /// CancelConnection.
        /// </summary>
        public virtual ISubject<bool> DismessaIsConnectedSubject { get; set; } = new Subject<bool>();

        #endregion

        #region Constructors

        public DismessaManager(
            IBleBratevelCustomServiceManager bleBratevelCustomServiceManager)
        {
            _bleBratevelCustomServiceManager = bleBratevelCustomServiceManager;
        }

        #endregion

        #region Public methods

        public virtual IDevice DismessaDevice { get; set; }

        public virtual async Task SetDismessaDeviceAsync(IDevice device)
        {
            try
            {
                // Cleared first so that a device failing either check leaves DismessaDevice null,
                // and the request methods then throw InvalidOperationException.
                DismessaDevice = null;
                // The && short-circuits, so the asynchronous service lookup only runs for devices
                // whose name already matches.
                if (device.IsDismessaDeviceByNameIdentifier() &&
                await device.IsDismessaDeviceByKnownServiceAsync(_bleBratevelCustomServiceManager.GetServiceId()))
                {
                    DismessaDevice = device;

                    _requestMtuSize = await DismessaDevice.RequestMtu(RequestMtuSizeB);

                    var availableServices = _bleBratevelCustomServiceManager.GetAvailableServices();
                    // Both lookups use the same service list; the write characteristic must be
                    // found before the read one.
                    _requestCharacteristic = await GetWriteCharacteristic(availableServices);
                    _responseCharacteristic = await GetReadCharacteristic(availableServices);

                    await _responseCharacteristic?.EnableNotifications(false);
                    _responseCharacteristic?.WhenNotificationReceived()
                    .Subscribe(result =>
                    {
                        try
                        {
                            // The semaphore has a maximum count of 1, so a second notification
                            // before the waiter consumes the first makes Release throw, and the
                            // catch drops it; the null check covers notifications arriving before
                            // any request.
                            _notificationReceived?.Release();
                        }
                        catch (Exception)
                        {
                        }
                    });

                    // Connection is reported once the channels are found and notifications are on,
                    // so subscribers can send requests as soon as they see true.
                    DismessaIsConnectedSubject.OnNext(true);
                }
            }
            catch (Exception e)
            {
                // Every setup failure, including a malformed UUID from Guid.Parse, reaches the
                // caller as DismessaDeviceException carrying only the original message.
                throw new DismessaDeviceException(e.Message);
            }
        }
        #endregion

        #region protected methods
        protected virtual async Task<IGattCharacteristic> GetReadCharacteristic(IEnumerable<BleBratevelCustomServiceEntity> availableServices)
        {
            IGattCharacteristic characteristic = null;
            // Result is overwritten on each pass, so with several services the characteristic from
            // the last one is returned.
            foreach (BleServiceEntity service in availableServices)
            {
                Guid serviceUuid = Guid.Parse(service.Uuid);
                // Keeps only characteristics whose Role is exactly "Read"; Guid.Parse throws on a
                // malformed UUID string.
                Guid[] characteristicsUuids = service.Characteristics
                .Where(x => x.Role == "Read")
                .Select(x => Guid.Parse(x.Uuid))
                .ToArray();
                characteristic = await DismessaDevice.TryGetCharacteristicAsync(serviceUuid, characteristicsUuids);
            }

            return characteristic;
        }

        protected virtual async Task<IGattCharacteristic> GetWriteCharacteristic(IEnumerable<BleBratevelCustomServiceEntity> availableServices)
        {
            IGattCharacteristic characteristic = null;
            foreach (BleServiceEntity service in availableServices)
            {
                Guid serviceUuid = Guid.Parse(service.Uuid);
                // Same as GetReadCharacteristic, but selects characteristics whose Role is exactly
                // "Write".
                Guid[] characteristicsUuids = service.Characteristics
                .Where(x => x.Role == "Write")
                .Select(x => Guid.Parse(x.Uuid))
                .ToArray();
                characteristic = await DismessaDevice.TryGetCharacteristicAsync(serviceUuid, characteristicsUuids);
            }

            return characteristic;
        }

        private async Task<byte[]> GetPayLoad()
        {
            // The response is fetched by an explicit read after the notification, not taken from
            // the notification's own data.
            var response = await this._responseCharacteristic?.Read();
            return response.Data;
        }

        private async Task<DismessaEntity> GetDismessaEntity()
        {
            var response = await GetPayLoad();

            return new DismessaEntity(response);
        }
        #endregion

        #region Public methods

        public virtual async Task<DismessaEntity> SetRecord(IEnumerable<Record> records)
        {
            // The check sits outside the try block, so a missing or disconnected device throws to
            // the caller instead of returning the empty entity.
            if (DismessaDevice == null || DismessaDevice.Status != ConnectionStatus.Connected)
            {
                throw new InvalidOperationException("Device not connected nor set.");
            }
            try
            {
                var payload = new DismessaEntity(records).ToByteArray();
                // A fresh semaphore with count 0 and max 1 is created per request, so the wait
                // below blocks until the next notification releases it or the timeout ends; a
                // second notification before the wait throws inside the handler and is swallowed
                // there.
                _notificationReceived = new SemaphoreSlim(0, 1);
                // For example, a granted MTU of 185 allows 182 bytes; a 200-byte payload throws
                // here and falls to the catch, which returns the empty entity.
                if (payload.Length > _requestMtuSize - RequestMtuOverheadB)
                {
                    throw new Exception($"The Request Data Length ({payload.Length}) is bigger than the supported MTU size ({_requestMtuSize - RequestMtuOverheadB})");
                }
                await _requestCharacteristic?.Write(payload);
                // A device that sends no notification within the timeout fails the request.
                if (!await _notificationReceived.WaitAsync(ResponseTimeoutMs))
                {
                    throw new TimeoutException("The device did not answer the request.");
                }
                return await GetDismessaEntity();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // Write, size, timeout and parse failures all come back as an entity built from
                // zero bytes rather than as an exception.
                return new DismessaEntity(new byte[0]);
            }
        }

        public async Task<DismessaEntity> GetRecord(IEnumerable<RecordId> recordIds)
        {
            if (DismessaDevice == null || DismessaDevice.Status != ConnectionStatus.Connected)
            {
                throw new InvalidOperationException("Device not connected nor set.");
            }

            try
            {
                var payload = new DismessaEntity(recordIds).ToByteArray();
                // Unlike SetRecord, this method does not compare the payload length with the MTU
                // before writing.
                _notificationReceived = new SemaphoreSlim(0, 1);
                await _requestCharacteristic?.Write(payload);
                if (!await _notificationReceived.WaitAsync(ResponseTimeoutMs))
                {
                    throw new TimeoutException("The device did not answer the request.");
                }
                return await GetDismessaEntity();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return new DismessaEntity(new byte[0]);
            }
        }

        /// <summary>
        /// The default logIndex of -1 means no index is sent with the command.
        /// </summary>
        public async Task<LogResponse> GetLogsAtIndex(LogRequest.Types.Command command, int logIndex = -1)
        {
            if (DismessaDevice == null || DismessaDevice.Status != ConnectionStatus.Connected)
            {
                throw new InvalidOperationException("Device not connected nor set.");
            }

            try
            {
                var request = new LogRequest
                {
                    Command = command,
                };
                // Only non-negative values are copied: 5 becomes LogIndex 5u, while -1 leaves
                // LogIndex at its default.
                if (logIndex >= 0)
                {
                    request.LogIndex = (uint)logIndex;   
                }
                var payload = new DismessaEntity(request).ToByteArray();
                _notificationReceived = new SemaphoreSlim(0, 1);
                await _requestCharacteristic?.Write(payload);
                if (!await _notificationReceived.WaitAsync(ResponseTimeoutMs))
                {
                    throw new TimeoutException("The device did not answer the request.");
                }
                // Only the LogResponse part of the parsed message wrapper is returned.
                return (await GetDismessaEntity()).MessageWrapper.LogResponse;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // The failure result is the LogResponse of an entity parsed from zero bytes, which
                // mirrors the empty-entity result of the other requests.
                return new DismessaEntity(new byte[0]).MessageWrapper.LogResponse;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Throws when no device was ever accepted; otherwise it cancels the connection and
        /// publishes false whatever the current status.
        /// </summary>
        public virtual void CancelConnection()
        {
            if (DismessaDevice == null)
            {
                throw new DismessaDeviceException("Dismessa device is not set.");
            }

            DismessaDevice.CancelConnection();
            DismessaIsConnectedSubject.OnNext(false);
        }

        #endregion
    }
}
