/*
 * The Dismessa device link: a subject that publishes the connection state, cancelling the
 * connection, sending records, reading records by RecordId as a protobuf repeated field, and
 * fetching log entries by command and index, where the index defaults to -1.
 */
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Google.Protobuf.Collections;
using RecordId = AlvaNex.Common.Enum.Dismessa.RecordId;

namespace AlvaNex.ViewModels.Dismessa
{
    public interface IDismessaDeviceModel
    {
        ISubject<bool> DismessaIsConnectedSubject { get; set; }

        void CancelConnection();

        Task SendDummyDataAsync(IEnumerable<Record> records);

        Task<RepeatedField<Record>> ReadDummyDataAsync(IEnumerable<RecordId> recordIds);

        Task<LogResponse> GetLogsAtIndex(LogRequest.Types.Command command, int index = -1);
    }
}
