/*
 * Pump replacement lookups: old pump types by type name or as a list, an email body built from the
 * chosen product, contact, replacement and adapter text, and filtering of result strings by words.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlvaNex.Entities;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface IPumpReplacementManager
    {
        PumpReplacementEntity GetOldPumpDetails(string pumpType);

        List<PumpReplacementEntity> GetOldPumps();

        StringBuilder GenerateEmail(string newLine, BratevelProductEntity bratevelProduct, BratevelContactEntity bratevelContact, MasterPumpReplacementEntity selectedReplacementPump, string adapterText);

        List<Tuple<string, List<string>>> FilterResults(IEnumerable<string> results, List<string> words);
    }
}
