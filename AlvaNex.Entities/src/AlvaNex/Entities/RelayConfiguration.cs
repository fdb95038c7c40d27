namespace AlvaNex.Entities
{
	/// <summary>
	/// One function a Dismessa relay can be given; Value is the code stored in the relay's record.
	/// </summary>
	public class RelayConfiguration
	{
		public string Name { get; set; }
		public uint Value { get; set; }
	}
}
