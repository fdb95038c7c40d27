/*
 * Holds the currently selected Dismessa Bluetooth device and forwards record and log requests to
 * the Dismessa manager. SetDismessaDeviceAsync accepts a device only after it passes a name check
 * and then a service check, and signals acceptance through DismessaIsConnectedSubject. Record
 * reads unwrap the manager's response down to its record list, and BLE errors on record writes
 * become alert dialogs.
 */
namespace AlvaNex.ViewModels.Dismessa
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Common.Enum.Dismessa;
    using Managers.Extensions;
    using Google.Protobuf.Collections;
    using Managers.Abstractions;
    using Plugin.BluetoothLE;
    using Prism.Mvvm;
    using RecordId = Common.Enum.Dismessa.RecordId;

    public class DismessaDeviceModel : BindableBase, IDismessaDeviceModel
    {
        private readonly IUserDialogs _dialogs;
        private readonly IDismessaManager _dismessaManager;
        private readonly IBleBratevelCustomServiceManager _bleBratevelCustomServiceManager;

        /// <summary>
        /// Receives true each time a device passes both checks in SetDismessaDeviceAsync; nothing
        /// here publishes false.
        /// </summary>
        public virtual ISubject<bool> DismessaIsConnectedSubject { get; set; } = new Subject<bool>();

        public DismessaDeviceModel(IUserDialogs dialogs, IDismessaManager dismessaManager, IBleBratevelCustomServiceManager bleBratevelCustomServiceManager)
        {
            _dialogs = dialogs;
            _dismessaManager = dismessaManager;
            _bleBratevelCustomServiceManager = bleBratevelCustomServiceManager;
        }

        public virtual void CancelConnection()
        {
            // Disconnect also runs for the other devices; with no Dismessa set there is nothing to cancel.
            if (_dismessaManager.DismessaDevice != null)
            {
                _dismessaManager.CancelConnection();
            }
        }

        public virtual async Task SendDummyDataAsync(IEnumerable<Record> records)
        {
            try
            {
                await _dismessaManager.SetRecord(records);
            }
            catch (Plugin.BluetoothLE.BleException)
            {
                _dialogs.Alert("Data is not sent.");
            }
        }

        public virtual async Task<RepeatedField<Record>> ReadDummyDataAsync(IEnumerable<RecordId> recordIds)
        {
            var result = await _dismessaManager.GetRecord(recordIds);

            // Unwraps the response so callers get only the record list, not the message wrapper.
            return result.MessageWrapper.RecordResponse.Records;
        }

        public virtual IDevice DismessaDevice { get; set; }

        public virtual async Task SetDismessaDeviceAsync(IDevice device)
        {
            try
            {
                // Cleared first, so a device that fails either check or throws leaves no previous
                // device selected.
                DismessaDevice = null;
                bool isDismessaDevice = device.IsDismessaDeviceByNameIdentifier();

                // The asynchronous service lookup runs only once the name check has passed.
                if (isDismessaDevice)
                {
                    isDismessaDevice = await device.IsDismessaDeviceByKnownServiceAsync(_bleBratevelCustomServiceManager.GetServiceId());
                }

                if (isDismessaDevice)
                {
                    DismessaDevice = device;
                    DismessaIsConnectedSubject.OnNext(true);
                }
            }
            catch (Exception)
            {
                _dialogs.Alert("Dismessa is not set.");
            }
        }

        public virtual async Task<LogResponse> GetLogsAtIndex(LogRequest.Types.Command command, int index = -1)
        {
            // The default index of -1 is forwarded unchanged to the manager.
            return await _dismessaManager.GetLogsAtIndex(command, index);
        }
    }
}
