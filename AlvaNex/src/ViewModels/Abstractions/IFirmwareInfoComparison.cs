/*
 * Compares a stored firmware entity with firmware data and returns one
 * FirmwareComparisonResultType case asynchronously.
 */
using System.Threading.Tasks;
using AlvaNex.DataObjects;
using AlvaNex.Entities;

namespace AlvaNex.ViewModels.Abstractions
{
    public interface IFirmwareInfoComparison
    {
        Task<FirmwareComparisonResultType> CompareFirmwareInfosAsync(IFirmwareInfoEntity entity, IFirmwareInfoData firmwareInfoData);
    }
}
