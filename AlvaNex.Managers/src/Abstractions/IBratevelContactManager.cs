/*
 * Contract that gives the current and the default contact entity.
 */
using AlvaNex.Entities;

namespace AlvaNex.Managers.Abstractions
{
    public interface IBratevelContactManager
    {
        BratevelContactEntity GetCurrentBratevelContact();

        BratevelContactEntity GetDefaultBratevelContact();
    }
}
