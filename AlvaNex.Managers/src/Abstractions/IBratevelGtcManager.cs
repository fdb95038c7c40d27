/*
 * Contract for checking and recording Gtc confirmation and for reading the current Gtc entity.
 */
using AlvaNex.Entities;

namespace AlvaNex.Managers.Abstractions
{
    public interface IBratevelGtcManager
    {
        bool HasGtcConfirmed();

        void ConfirmGtc();   

        BratevelGtcEntity GetCurrentBratevelGtc();       
    }
}
