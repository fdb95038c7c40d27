/*
 * Builds and reads the stored pump-replacement data. A market's file or downloaded contract
 * becomes rows, and categories, comments and connectors are filled from contract lists. All
 * pump-replacement rows can also be deleted.
 */
using System.Collections.Generic;
using AlvaNex.DataContracts.Response;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface IMasterPumpReplacementManager
    {
        List<MasterPumpReplacementEntity> GetList();

        void PopulateMasterPumpReplacementData();

        void PopulatePumpReplacementFile(string marketKey);

        void PopulatePumpReplacement(string marketKey, PumpReplacementRootContract pumpReplacementRootContract);

        void PopulatePumpAdditionalInformation();

        void DeleteAllPumpReplacement();

        void PopulateCategories(List<ProductCategoryContract> categories);

        void PopulateComments(List<ProductCommentContract> comments);

        void PopulateConnectors(List<ProductConnectorContract> connectors);
    }
}
