using System.Collections.Generic;
using AlvaNex.Common.Enum.External;

namespace AlvaNex.Providers
{
    public interface IEnumProvider
    {
        /// <summary>
        /// All members of the enum, in declaration order.
        /// </summary>
        List<T> PopulateList<T>() where T : struct, System.Enum;

        /// <summary>
        /// Unit label shown beside a wizard control; empty when the wizard has none for the unit.
        /// </summary>
        string GetWizardUnitText(ExternalUnitTValue unit);
    }
}
