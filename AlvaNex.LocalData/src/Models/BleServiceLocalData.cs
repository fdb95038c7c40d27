/*
 * Shape of the bundled BLE service file: a root list of services, each with its UUID and the
 * characteristics it offers.
 */
using System.Collections.Generic;

namespace AlvaNex.LocalData.Models
{
    public class BleServiceRootLocalData
    {
        public List<BleServiceLocalData> BleServices { get; set; }
    }

    public class BleServiceLocalData
    {
        public string Uuid { get; set; }

        public List<BleCharacteristicLocalData> Characteristics { get; set; }
    }

    /// <summary>
    /// Role is "Notification", "Write" or "Read".
    /// </summary>
    public class BleCharacteristicLocalData
    {
        public string Uuid { get; set; }

        /// <summary>
        /// Kept as plain text, not an enum.
        /// </summary>
        public string Role { get; set; }
    }
}
