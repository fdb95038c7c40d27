using System.Collections.Generic;
using System.Linq;
using AlvaNex.Common.Enum.Dismessa;
using Google.Protobuf;

namespace AlvaNex.Entities
{
	/// <summary>
	/// One Dismessa request or answer: the MessageWrapper sent to or read from the device.
	/// </summary>
	public class DismessaEntity
	{
		public MessageWrapper MessageWrapper { get; }

		/// <summary>
		/// Parses an answer; an empty payload gives an empty wrapper (no message set).
		/// </summary>
		public DismessaEntity(byte[] payload)
		{
			MessageWrapper = MessageWrapper.Parser.ParseFrom(payload ?? new byte[0]);
		}

		public DismessaEntity(IEnumerable<Record> records)
		{
			MessageWrapper = new MessageWrapper { SetRecord = new SetRecord { Records = { records } } };
		}

		public DismessaEntity(IEnumerable<RecordId> recordIds)
		{
			MessageWrapper = new MessageWrapper { GetRecord = new GetRecord { RecordIds = { recordIds.Select(x => (uint)x) } } };
		}

		public DismessaEntity(LogRequest logRequest)
		{
			MessageWrapper = new MessageWrapper { LogRequest = logRequest };
		}

		public byte[] ToByteArray()
		{
			return MessageWrapper.ToByteArray();
		}
	}
}
