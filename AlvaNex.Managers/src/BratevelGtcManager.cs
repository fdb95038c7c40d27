/*
 * Records whether the user has accepted the general terms and selects the terms entry for the
 * current market and language. Acceptance lives under the "HasGtcConfirmed" settings key:
 * ConfirmGtc writes the current time there, and HasGtcConfirmed reports true once any non-empty
 * value is stored. The terms list is read from an embedded JSON resource on every call and matched
 * on country code and language, with an "EU" fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities;
using AlvaNex.Managers.Abstractions;
using AlvaNex.ProtocolServices.Abstractions;
using Humanizer;

namespace AlvaNex.Managers
{
    public class BratevelGtcManager : IBratevelGtcManager
    {
        private readonly IAssemblyResourceManager _fileManager;
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IJsonService _jsonService;
        private readonly IMarketManager _marketManager;
        private readonly ISettingsService _settingsService;

        public BratevelGtcManager(IServiceEntityMapper serviceEntityMapper,
                               IAssemblyResourceManager fileManager,
                               IJsonService jsonService,
                               IMarketManager marketManager,
                               ISettingsService settingsService)
        {
            _fileManager = fileManager;
            _serviceEntityMapper = serviceEntityMapper;
            _jsonService = jsonService;
            _marketManager = marketManager;
            _settingsService = settingsService;
        }

        public bool HasGtcConfirmed()
        {
            // Only the presence of a value matters. The stored timestamp is never parsed, so any
            // non-empty string counts as confirmed.
            var gtc = !string.IsNullOrEmpty(_settingsService.GetValue("HasGtcConfirmed"));

            return gtc;
        }

        public void ConfirmGtc()
        {
            // InvariantCulture keeps the stored text independent of the device locale. Calling
            // this again overwrites the earlier time.
            _settingsService.SetValue("HasGtcConfirmed", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        public List<BratevelGtcEntity> GetBratevelGtcs()
        {
            var fileContents = _fileManager.GetResourceAsString("AlvaNex.LocalData.Files.bratevelGTCs.json");
            // The file is deserialized straight into entities, so the Map call below goes from
            // List<BratevelGtcEntity> to the same type.
            var result = _jsonService.DeserializeObject<List<BratevelGtcEntity>>(fileContents);

            return _serviceEntityMapper.Map<List<BratevelGtcEntity>>(result);
        }

        public BratevelGtcEntity GetCurrentBratevelGtc()
        {
            var marketLanguage = _marketManager.GetMarketLanguage();
            var gtcs = GetBratevelGtcs();
            // Item1 is compared with CountryCode and Item2 with Language. For example, ("CH",
            // "de") picks the first entry with exactly those two values.
            var gtc = gtcs.FirstOrDefault(c => c.CountryCode == marketLanguage.Item1 && c.Language == marketLanguage.Item2);

            // With no exact match, the first entry whose CountryCode is "EU" is used regardless of
            // language. If none exists, the result is null.
            if (gtc == null)
            {
                var market = "EU";
                gtc = gtcs.FirstOrDefault(c => c.CountryCode == market);
            }

            return gtc;
        }
    }
}
