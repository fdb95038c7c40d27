/*
 * Returns the same upper-case two-letter region code that CultureInfoService gives as the country
 * code.
 */
using AlvaNex.Common.Utilities.Abstractions;

namespace AlvaNex.Common.Utilities
{
    public class LocalRegionService : ILocalRegionService
    {
        public string GetLocalRegion()
        {
            return CultureRegion.Current();
        }
    }
}
