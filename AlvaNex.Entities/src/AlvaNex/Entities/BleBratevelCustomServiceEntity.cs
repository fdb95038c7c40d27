namespace AlvaNex.Entities
{
	/// <summary>
	/// The custom service of the Dismessa / eControl devices.
	/// </summary>
	public class BleBratevelCustomServiceEntity : BleServiceEntity
	{
	}
}
