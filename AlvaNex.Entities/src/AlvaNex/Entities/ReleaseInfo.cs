namespace AlvaNex.Entities
{
	public class ReleaseInfo
	{
		/// <summary>
		/// Hex SHA-256 of the firmware zip.
		/// </summary>
		public string Sha256 { get; set; }
	}
}
