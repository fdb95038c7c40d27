using System.Collections.Generic;

namespace AlvaNex.Entities
{
	/// <summary>
	/// The Dismessa log entries loaded so far (newest first) and the device indexes of the newest
	/// and oldest of them.
	/// </summary>
	public class LogJournal
	{
		public List<LogJournalEntity> Logs { get; } = new List<LogJournalEntity>();
		public int LatestLogIndex { get; set; }
		public int OldestLogIndex { get; set; }
	}
}
