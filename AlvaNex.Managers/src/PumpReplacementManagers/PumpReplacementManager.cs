/*
 * Reads pump replacement records for the current market from the repository and maps them to
 * entities. It also builds a plain-text email body describing a replacement product next to the
 * old pump, and ranks search results by the words they contain. The market key is taken from Item1
 * of the market manager's tuple on every call, so a market change applies to the next call without
 * rebuilding the manager.
 */
using AlvaNex.Entities;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Repositories.Abstractions;
using Plugin.Connectivity.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AlvaNex.Managers.PumpReplacementManagers
{
    public class PumpReplacementManager : ManagerBase, IPumpReplacementManager
    {
        private readonly IPumpReplacementRepository _pumpReplacementRepository;
        private readonly IMarketManager _marketManager;

        public PumpReplacementManager(IServiceEntityMapper mapper, IPumpReplacementRepository pumpReplacementRepository,
            IMarketManager marketManager, IConnectivity connectivity) : base(connectivity, mapper)
        {
            _pumpReplacementRepository = pumpReplacementRepository;
            _marketManager = marketManager;
        }

        public PumpReplacementEntity GetOldPumpDetails(string pumpType)
        {
            var marketKey = _marketManager.GetMarketLanguage().Item1;
            // The first record matching both the market and the pump type is mapped. When no
            // record matches, databaseResult is null and that null is what gets mapped.
            var databaseResult = _pumpReplacementRepository.GetAll().FirstOrDefault(x=>x.MarketKey==marketKey && x.Type==pumpType);
            return Mapper.Map<PumpReplacementEntity>(databaseResult);
        }

        public List<PumpReplacementEntity> GetOldPumps()
        {
            var marketKey = _marketManager.GetMarketLanguage().Item1;
            // Returns every record of the current market, of any type, mapped as a list.
            var databaseResult = _pumpReplacementRepository.Where(x=>x.MarketKey==marketKey);
            return Mapper.Map<List<PumpReplacementEntity>>(databaseResult);
        }

        /// <summary>
        /// The body has five sections in this order: new product details, adapter text, old pump,
        /// links, and contact. A blank line separates the sections. newLine is supplied by the
        /// caller, so the same text works with whatever line separator the target needs. Null field
        /// values concatenate as empty text, giving lines such as "Motor: ".
        /// </summary>
        public StringBuilder GenerateEmail(string newLine, BratevelProductEntity bratevelProduct, BratevelContactEntity bratevelContact, MasterPumpReplacementEntity selectedReplacementPump, string adapterText)
        {
            StringBuilder str = new StringBuilder();

            str.Append(AppResources.Pump_Replacement_Detail_Page_Details + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Type + ": " + bratevelProduct.Type + newLine);
            str.Append($"{AppResources.Pump_Replacement_Detail_Page_Item_Number}: {bratevelProduct.ProductId}{newLine}");
            str.Append(AppResources.Pump_Replacement_Detail_Page_Nominal_Diameter + ": " + bratevelProduct.Diameter + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Nominal_Pressure + ": " + bratevelProduct.Pressure + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Installed_Length + ": " + bratevelProduct.Length + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Motor + ": " + bratevelProduct.Engine + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Remarks + ": " + bratevelProduct.Remarks + newLine);
            str.Append(newLine);
            // The adapter heading and adapterText each sit on their own line rather than forming a
            // "label: value" pair.
            str.Append(AppResources.Pump_Replacement_Detail_Page_Adapter + newLine + adapterText + newLine);
            str.Append(newLine);

            str.Append(AppResources.Pump_Replacement_Detail_Page_OldPump + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Type + ": " + selectedReplacementPump.Type + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Nominal_Diameter + ": " + selectedReplacementPump.Diameter + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Nominal_Pressure + ": " + selectedReplacementPump.Pressure + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Installed_Length + ": " + selectedReplacementPump.Length + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Motor + ": " + selectedReplacementPump.Engine + newLine);
            str.Append(newLine);

            str.Append(AppResources.Pump_Replacement_Detail_Page_MoreInformation + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Datasheet + ": " + bratevelProduct.DataSheetLink + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Operating_Instructions + ": " + bratevelProduct.OperatingInstructionsLink + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Other_Information + ": " + bratevelProduct.OtherInformationLink + newLine);
            str.Append(newLine);

            str.Append(AppResources.Pump_Replacement_Detail_Page_Contact_Information + newLine);
            // Address1 and Address2 are joined by one space on a single line. If Address2 is null,
            // a trailing space remains.
            str.Append(AppResources.Pump_Replacement_Detail_Page_Address + ": " + bratevelContact.Address1 + " " + bratevelContact.Address2 + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Contact_Number + ": " + bratevelContact.ContactNumber + newLine);
            str.Append(AppResources.Pump_Replacement_Detail_Page_Email_Address + ": " + bratevelContact.EmailAddress + newLine);

            return str;
        }

        /// <summary>
        /// Pairs each result with the words it contains, compared case-insensitively through
        /// ToLower, then sorts by the total length of the matched words, highest first. For
        /// example, with words ["pump","abc"], "Pump ABC 40" scores 4+3=7 and "Pump XY" scores 4,
        /// so "Pump ABC 40" comes first. Results matching nothing score 0 and stay in the list at
        /// the end. OrderByDescending is stable, so ties keep their input order.
        /// </summary>
        public List<System.Tuple<string, List<string>>> FilterResults(IEnumerable<string> results, List<string> words)
        {
            return results.Select(x => new System.Tuple<string, List<string>>(x, words.Where(y => x.ToLower()
                .Contains(y.ToLower())).ToList())).OrderByDescending(x => x.Item2.Select(y => y.Length).Sum())
                .ToList();
        }
    }
}
