/*
 * Lists the replacement products stored for one old pump type.
 */
using System.Collections.Generic;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface IPumpReplacementProductManager
    {
        List<PumpReplacementProductEntity> GetRelatedProducts(string pumpType);
    }
}
