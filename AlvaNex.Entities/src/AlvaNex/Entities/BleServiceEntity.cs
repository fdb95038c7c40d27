using System.Collections.Generic;

namespace AlvaNex.Entities
{
	/// <summary>
	/// A GATT service the app talks to and its characteristics.
	/// </summary>
	public class BleServiceEntity
	{
		public string Uuid { get; set; }
		public List<BleCharacteristicEntity> Characteristics { get; set; }
	}

	/// <summary>
	/// Role is "Read", "Write" or "Notification".
	/// </summary>
	public class BleCharacteristicEntity
	{
		public string Uuid { get; set; }
		public string Role { get; set; }
	}
}
