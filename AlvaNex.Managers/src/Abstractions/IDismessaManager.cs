/*
 * Contract for talking to a connected Dismessa device over Bluetooth LE. It sets the device,
 * publishes its connection state, writes and reads records by id, fetches log entries and cancels
 * the connection.
 */
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using AlvaNex.Entities;
using Plugin.BluetoothLE;

namespace AlvaNex.Managers.Abstractions
{
    public interface IDismessaManager
    {
        ISubject<bool> DismessaIsConnectedSubject { get; set; }

        IDevice DismessaDevice { get; }

        Task SetDismessaDeviceAsync(IDevice device);

        Task<DismessaEntity> SetRecord(IEnumerable<Record> records);

        Task<DismessaEntity> GetRecord(IEnumerable<AlvaNex.Common.Enum.Dismessa.RecordId> recordIds);

        Task<LogResponse> GetLogsAtIndex(LogRequest.Types.Command command, int logIndex = -1);

        void CancelConnection();
    }
}
