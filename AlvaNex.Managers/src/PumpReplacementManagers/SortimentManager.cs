/*
 * Manages the pump replacement sortiment. It reads the sortiment from a JSON resource bundled in
 * the assembly, copies it into the local database and reads it back, keeps a pump replacement
 * last-modified time in settings, and asks the web service whether a newer sortiment exists. The
 * database holds a single SortimentDataObject whose MarketContent is the market list serialized as
 * JSON. SaveSortimentsToDB writes that JSON and GetSortimentsFromDB deserializes it back into the
 * same entity type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.DataContracts.Response;
using Newtonsoft.Json;
using System.Threading.Tasks;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.LocalData.Models;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Common.Exceptions;
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.Repositories.Abstractions;
using AlvaNex.WebServices.Abstractions;
using Plugin.Connectivity.Abstractions;

namespace AlvaNex.Managers.PumpReplacementManagers
{
    public class SortimentManager : ManagerBase, ISortimentManager
    {
        private readonly IAssemblyResourceManager _assemblyResourceManager;
        private readonly ISortimentRepository _sortimentRepository;
        private readonly ISortimentWebService _sortimentWebService;
        private readonly ISettingsService _settingsService;

        public SortimentManager(IConnectivity connectivity, IServiceEntityMapper mapper, IAssemblyResourceManager assemblyResourceManager, ISortimentRepository sortimentRepository,
            ISortimentWebService sortimentWebService, ISettingsService settingsService) : base(connectivity, mapper)
        {
            _assemblyResourceManager = assemblyResourceManager;
            _sortimentRepository = sortimentRepository;
            _sortimentWebService = sortimentWebService;
            _settingsService = settingsService;
        }
        /// <summary>
        /// To retrieve Sortiment data out of the Json asset file
        /// </summary>
        /// <returns>pump replacement sortiment entity</returns>
        public SortimentEntity GetSortimentFromAssemblyResource()
        {
            // The resource is read and deserialized again on every call, with no caching between
            // methods.
            var json = _assemblyResourceManager.GetResourceAsString("AlvaNex.LocalData.Files.sortiment.json");

            var data = JsonConvert.DeserializeObject<SortimentLocalData>(json);

            return Mapper.Map<SortimentEntity>(data);
        }
        /// <summary>
        /// To retrieve Sortiment version out of the Json asset file
        /// </summary>
        /// <returns>sortiment version number</returns>
        public int GetSortimentVersionFromAssemblyResource()
        {
            var json = _assemblyResourceManager.GetResourceAsString("AlvaNex.LocalData.Files.sortiment.json");

            var data = JsonConvert.DeserializeObject<SortimentLocalData>(json);

            // The whole document is parsed even though only the version is returned.
            return data.Version;
        }
        /// <summary>
        /// To retrieve Sortiment version out of the local db
        /// </summary>
        /// <returns>sortiment version number; -1 if nothing is stored</returns>
        public int GetSortimentVersionFromDB()
        {
            var data = _sortimentRepository.FirstOrDefault();
            
            return data?.Version ?? -1;
        }

        /// <summary>
        /// To save Sortiment data from the Json asset file to the local db, replacing any stored data
        /// </summary>
        public void SaveSortimentsToDB()
        {
            var json = _assemblyResourceManager.GetResourceAsString("AlvaNex.LocalData.Files.sortiment.json");

            var data = JsonConvert.DeserializeObject<SortimentLocalData>(json);

            // Markets are mapped to entities before being serialized, so the stored JSON has the
            // SortimentMarketEntity shape that GetSortimentsFromDB deserializes.
            var marketContent=JsonConvert.SerializeObject(Mapper.Map<List<SortimentMarketEntity>>(data.Markets));
            var entity = new SortimentDataObject
            {
                Version = data.Version,
                MarketContent = marketContent
            };

            // Deleting first keeps exactly one stored row, which is the one FirstOrDefault reads
            // in the getters.
            _sortimentRepository.DeleteAll();

            _sortimentRepository.Save(entity);
        }

        public SortimentEntity GetSortimentsFromDB()
        {
            var data = _sortimentRepository.FirstOrDefault();
            if (data != null)
            {
                return new SortimentEntity
                {
                    Version = data.Version,
                    Markets = JsonConvert.DeserializeObject<List<SortimentMarketEntity>>(data.MarketContent)
                };
            }

            return null;
        }

        public SortimentMarketEntity GetSortimentMarketsFromDB(string marketKey)
        {
            var sortiments = GetSortimentsFromDB();
            // Keys are compared exactly, so the case of marketKey must match the stored key. A
            // null result means either nothing is stored or the market is absent.
            return sortiments?.Markets.FirstOrDefault(x => x.Key == marketKey);
        }

        public DateTimeOffset? GetPumpReplacementLastModified()
        {
            string value=_settingsService.GetValue("PumpReplacementLastModified");

            // A missing or unparseable setting yields null, which makes HasUpdate report an
            // update.
            return DateTimeOffset.TryParse(value, out DateTimeOffset result) ? result : (DateTimeOffset?)null;
        }

        public void SetPumpReplacementLastModified(DateTimeOffset lastModified)
        {
            // ToString() and TryParse both use the current culture's format, and that format
            // carries no fractional seconds. A time of 10:00:00.5 therefore reads back as
            // 10:00:00.
            _settingsService.SetValue("PumpReplacementLastModified", lastModified.ToString());
        }

        public async Task<bool> HasUpdate(DateTimeOffset? lastModified)
        {
            // Throws NoInternetConnectivityException before any request, rather than returning
            // false, when offline.
            if(!Connectivity.IsConnected)
                 throw new NoInternetConnectivityException("No Internet Connectivity");

            var data=await _sortimentWebService.GetSortiment();

            if (data != null)
            {
                // Reports an update only when the service returned data and its LastModified is
                // strictly later. A stored 10:00 against a server 10:05 gives true, and equal
                // times give false. A null lastModified means nothing was recorded, so any
                // returned sortiment counts as an update.
                if (lastModified != null && data.LastModified > lastModified)
                    return true;
                if (lastModified == null)
                    return true;
            }
            return false;
        }
    }
    }
