/*
 * Holds a firmware file name and version; the class also acts as its own factory, creating new,
 * empty instances.
 */
using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects
{
    public class FirmwareInfoData : IFirmwareInfoData, IFirmwareInfoDataFactory
    {
        public InfoValue Info { get; set; }

        /// <summary>
        /// The new instance has Info left null.
        /// </summary>
        public IFirmwareInfoData Factory()
        {
            return new FirmwareInfoData();
        }
    }

    public class InfoValue
    {
        public string File { get; set; }

        public string Version { get; set; }
    }
}
