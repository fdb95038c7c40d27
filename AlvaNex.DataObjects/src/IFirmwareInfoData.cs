/*
 * Splits access to firmware Info from creating instances, so callers can depend on either
 * interface alone.
 */
using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects
{
    public interface IFirmwareInfoData
    {
        InfoValue Info { get; set; }

    }

    public interface IFirmwareInfoDataFactory
    {
        IFirmwareInfoData Factory();
    }
}
