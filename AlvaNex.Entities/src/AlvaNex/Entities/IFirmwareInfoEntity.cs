/*
 * Pairs a settable Info with read-only file-name views: a sequence, one flattened string, and zip
 * and release-JSON names.
 */
using System.Collections.Generic;

namespace AlvaNex.Entities
{
	public interface IFirmwareInfoEntity
	{
		Info Info { get; set; }
		IEnumerable<string> FileNames { get; }
		string ZipFileName { get; }
		string ReleaseJsonFileName { get; }
		string FlatFileNames { get; }
	}
}
