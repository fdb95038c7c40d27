/*
 * Caches the first read from a connected BLE device as one tuple: an init-communication entity, a
 * parameter list, a log list and the device itself. GetAndCacheParameters returns the cached tuple
 * if a device is connected and no restart is asked for. Otherwise it may restart the device, then
 * subscribes to the device's read characteristic. It collects notification packets into a locked
 * list until 300 arrive or 8 seconds pass. A copy of that list is then handed to the BLE manager
 * for parsing. Reset clears the cache and disposes the subscriptions, and runs whenever no device
 * is connected.
 */
using Plugin.BluetoothLE;
using AlvaNex.Entities.External;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using AlvaNex.Managers.Abstractions;
using System.Reactive.Linq;

namespace AlvaNex.Managers
{
    public class ParameterDataCacheManager : IParameterDataCacheManager
    {
        readonly IBleManager _bleManager;

        IDisposable _notifyDisposable;
        IDisposable _deviceStatusDisposable;

        /// <summary>
        /// While false, ReadParameters turns each notification into an empty array, so only packets
        /// that arrive during the wait keep their bytes.
        /// </summary>
        bool _shouldAcquireNewData;

        /// <summary>
        /// A tuple whose first three items are null records a device that could not be read;
        /// HasValidInitialData rejects it.
        /// </summary>
        Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice> _initialData;

        public ParameterDataCacheManager(IBleManager bleManager)
        {
            _bleManager = bleManager;
        }

        public InitCommunicationTExternalEntity InitCommunication
        {
            get
            {
                return HasValidInitialData ? _initialData.Item1 : null;
            }
        }

        public bool HasValidInitialData
        {
            get
            {
                // The parameter list must also be non-empty, so a read that yields no parameters
                // counts as invalid.
                return _initialData != null && _initialData.Item1 != null && _initialData.Item2 != null && _initialData.Item2.Count > 0 && _initialData.Item3 != null && _initialData.Item4 != null;
            }
        }

        /// <summary>
        /// Returns null if no device is connected or a restart yields none, and a device-only tuple
        /// if the device isn't connected or has no read characteristic. restartDevice forces a
        /// fresh read even when a result is cached.
        /// </summary>
        public async Task<Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>> GetAndCacheParameters(bool restartDevice = false, Action<Exception> onError = null)
        {
            var device = await _bleManager.GetConnectedDevice();
            if (device == null)
            {
                Reset();

                _initialData = null;
                return _initialData;
            }

            if (!restartDevice && _initialData != null)
            {
                return _initialData;
            }

            // A device that is found but not in the Connected state is restarted even when
            // restartDevice is false.
            if (restartDevice || device.Status != ConnectionStatus.Connected)
            {
                device = await _bleManager.RestartTheDevice(device);
            }

            if (device == null)
            {
                _initialData = null;
                return _initialData;
            }

            if (device.Status != ConnectionStatus.Connected)
            {
                _initialData = new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(null, null, null, device);
                return _initialData;
            }

            var deviceReadCharacteristic = await _bleManager.GetDeviceReadCharacteristic(device);

            if (deviceReadCharacteristic == null)
            {
                _initialData = new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(null, null, null, device);
                return _initialData;
            }

            List<byte[]> bleParameterData = new List<byte[]>();
            // The wrapper lets a null onError pass silently, because the stream's error callback
            // always needs a delegate.
            Action<Exception> onErrorReceive = (ex) =>
            {
                onError?.Invoke(ex);
            };

            Action<CharacteristicGattResult> onDataReceived = (result) =>
            {
                var packet = ReadParameters(result);
                // Notifications can arrive on another thread while WaitForDataFill counts and the
                // final copy is taken, so every access shares this lock.
                lock (bleParameterData)
                {
                    bleParameterData.Add(packet);
                }
            };

            // Only one notification subscription is kept, so the one from an earlier call is
            // disposed before it is replaced.
            _notifyDisposable?.Dispose();
            _notifyDisposable = deviceReadCharacteristic.WhenNotificationReceived().Subscribe(onDataReceived, onErrorReceive);

            // The flag is set before notifications are enabled, so the first packets keep their
            // bytes.
            _shouldAcquireNewData = true;
            await deviceReadCharacteristic.EnableNotifications();

            // A timeout raises no error, so parsing may receive fewer than 300 packets.
            await WaitForDataFill(bleParameterData);

            _shouldAcquireNewData = false;

            // The device is queried again because the connection may have dropped during the wait
            // of up to 8 seconds.
            device = await _bleManager.GetConnectedDevice();
            if (device?.Status != ConnectionStatus.Connected)
            {
                _initialData = new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(null, null, null, device);
                return _initialData;
            }

            _shouldAcquireNewData = false;


            List<byte[]> data;
            lock (bleParameterData)
            {
                // The subscription stays active, so parsing works on a snapshot taken under the
                // lock.
                data = new List<byte[]>(bleParameterData);
            }
            var initialData = _bleManager.GetInitialData(data);

            // The fourth item is the device found again after the wait, not one returned by the
            // parser.
            _initialData = new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(initialData.Item1, initialData.Item2, initialData.Item3, device);
            return _initialData;
        }

        /// <summary>
        /// Waits for data fill.
        /// </summary>
        /// <param name="bleParameterData">The byte[]<see cref="List{byte[]}"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        async Task WaitForDataFill(List<byte[]> bleParameterData)
        {
            double WITHDATAFILL_TIMEOUT_IN_SECONDS = 8.0;
            int PARAMETER_COUNT_THRASHOLD = 300;

            // SpinUntil blocks, so it runs on a thread-pool thread. For example, if 300 packets
            // arrive within 2 s it returns then; if only 120 arrive, it returns at 8 s with 120.
            await Task.Run(() =>
            {
                System.Threading.SpinWait.SpinUntil(() =>
                {
                    lock (bleParameterData)
                    {
                        return bleParameterData.Count >= PARAMETER_COUNT_THRASHOLD;
                    }
                }, TimeSpan.FromSeconds(WITHDATAFILL_TIMEOUT_IN_SECONDS));
            });
        }

        /// <summary>
        /// Reads the parameters.
        /// </summary>
        /// <param name="result">The result<see cref="CharacteristicGattResult"/>.</param>
        /// <returns>The byte[]</returns>
        private byte[] ReadParameters(CharacteristicGattResult result)
        {
            // It returns an empty array rather than null, so the collected list never holds null
            // entries.
            if (result.Data == null || !_shouldAcquireNewData)
            {
                return new List<byte>().ToArray();
            }

            byte[] rawData = result.Data;
            var c = BitConverter.ToString(rawData);

            return rawData;
        }

        /// <summary>
        /// Reset also stops packet collection, so a later GetAndCacheParameters call starts a new
        /// read.
        /// </summary>
        public void Reset()
        {
            _initialData = null;

            _notifyDisposable?.Dispose();
            _notifyDisposable = null;

            _deviceStatusDisposable?.Dispose();
            _deviceStatusDisposable = null;

            _shouldAcquireNewData = false;
        }
    }
}
