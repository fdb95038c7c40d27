/*
 * File and Version of one firmware release, both strings; FirmwareInfoEntity builds its zip and
 * JSON file names from File.
 */
namespace AlvaNex.Entities
{
	public class Info
	{
		public string File { get; set; }
		public string Version { get; set; }
	}
}
