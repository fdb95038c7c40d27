/*
 * Supplies contact entries read from an embedded JSON resource and picks one of them for the user.
 * GetCurrentBratevelContact asks the market manager for a market and language pair, matches both
 * fields, and falls back to the first "EU" entry when nothing matches. Each lookup reads and maps
 * the whole file again.
 */
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Entities;
using AlvaNex.LocalData.Models;
using AlvaNex.Managers.Abstractions;
using AlvaNex.ProtocolServices.Abstractions;

namespace AlvaNex.Managers
{
    public class BratevelContactManager : IBratevelContactManager
    {
        private readonly IAssemblyResourceManager _fileManager;
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IJsonService _jsonService;
        private readonly IMarketManager _marketManager;

        public BratevelContactManager(IServiceEntityMapper serviceEntityMapper,
                                   IAssemblyResourceManager fileManager,
                                   IJsonService jsonService,
                                   IMarketManager marketManager)
        {
            _fileManager = fileManager;
            _serviceEntityMapper = serviceEntityMapper;
            _jsonService = jsonService;
            _marketManager = marketManager;
        }

        public List<BratevelContactEntity> GetBratevelContacts()
        {
            var fileContents = _fileManager.GetResourceAsString("AlvaNex.LocalData.Files.bratevelContacts.json");
            BratevelContactRootLocalData result = _jsonService.DeserializeObject<BratevelContactRootLocalData>(fileContents);

            // Only the Contacts list of the deserialized root is mapped. A file without that list
            // leaves nothing for the lookups below to search.
            return _serviceEntityMapper.Map<List<BratevelContactEntity>>(result.Contacts);
        }

        public BratevelContactEntity GetCurrentBratevelContact()
        {
            var marketLanguage = _marketManager.GetMarketLanguage();
            var contacts = GetBratevelContacts();
            // Item1 is compared with Market and Item2 with LanguageCode, both by exact string
            // equality. For example, ("DE", "fr") matches only an entry with Market "DE" and
            // LanguageCode "fr", and the first one in file order wins.
            var contact = contacts.FirstOrDefault(c => c.Market == marketLanguage.Item1 && c.LanguageCode == marketLanguage.Item2);

            // With no exact match, the language is ignored and the first entry whose Market is
            // "EU" is taken. If there is no such entry either, null is returned.
            if (contact == null)
            {
                string market = "EU";
                contact = contacts.FirstOrDefault(c => c.Market == market);
            }

            return contact;
        }

        /// <summary>
        /// Unlike GetCurrentBratevelContact, this ignores the user's market and language and always
        /// looks for the "CH" entry. It returns null if that entry is absent.
        /// </summary>
        public BratevelContactEntity GetDefaultBratevelContact()
        {
            return GetBratevelContacts().FirstOrDefault(c => c.Market == "CH");
        }
    }
}
