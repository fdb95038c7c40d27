using System.Collections.Generic;

namespace AlvaNex.Entities
{
	/// <summary>
	/// Cloud firmware description (info.json). Info.File is the base name of the release: the
	/// firmware zip is "{File}.zip" and its release description "{File}.json".
	/// </summary>
	public class FirmwareInfoEntity : IFirmwareInfoEntity, IFirmwareInfoEntityFactory
	{
		public Info Info { get; set; }
		public string ZipFileName => $"{Info?.File}.zip";
		public string ReleaseJsonFileName => $"{Info?.File}.json";
		public IEnumerable<string> FileNames => new[] { ZipFileName, ReleaseJsonFileName };
		public string FlatFileNames => string.Join(", ", FileNames);

		public IFirmwareInfoEntity Factory()
		{
			return new FirmwareInfoEntity();
		}
	}
}
