/*
 * Runs document searches and catalog lookups through the documents web service and turns the
 * results into groupings the UI can bind to. Each public method first checks connectivity and
 * throws NoInternetConnectivityException when offline, before any service call. Search checks the
 * runtime type of the service result, maps it with the inherited Mapper into one of two entity
 * shapes, and passes it to the matching builder. Both builders flatten the results into
 * SearchResultItemEntity rows, group them by upper-cased key, and pair them with filters that
 * GetGroupFilters groups the same way.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Common.Exceptions;
using AlvaNex.DataContracts;
using AlvaNex.DataContracts.Response;
using AlvaNex.Entities.DocumentSearch;
using AlvaNex.Managers.Abstractions;
using AlvaNex.WebServices.Abstractions;
using Plugin.Connectivity.Abstractions;

namespace AlvaNex.Managers
{
    public class DocumentsManager : ManagerBase, IDocumentsManager
    {
        private readonly IDocumentsWebService _documentsWebService;

        public DocumentsManager(IConnectivity connectivity, IServiceEntityMapper mapper, IDocumentsWebService documentsWebService) : base(connectivity, mapper)
        {
            _documentsWebService = documentsWebService;
        }

        /// <summary>
        /// Returns a tuple of result groups and filter groups, or null when the service returns
        /// null or an object of neither expected contract type. The checks compare exact runtime
        /// types, so a subclass of either contract also yields null.
        /// </summary>
        public async Task<Tuple<List<Grouping<string, SearchResultItemEntity>>, List<Grouping<string, SearchFilterEntity>>>> Search(string searchQuery, string filterLang, string lang, string filterCountry)
        {
            if (!Connectivity.IsConnected)
            {
                throw new NoInternetConnectivityException();
            } 

            var result = await _documentsWebService.Search(searchQuery, filterLang, lang, filterCountry);          
            if (result != null)
            {
                if (result.GetType() == typeof(SearchContentByTypeRootContract))
                {
                    var resultEntity = Mapper.Map<SearchContentByTypeRootEntity>(result);
                    return GetDataContentByType(resultEntity);
                }
                else if (result.GetType() == typeof(SearchPagesByCatalogRootContract))
                {
                    var resultEntity = Mapper.Map<SearchPagesByCatalogRootEntity>(result);
                    return GetDataPagesByCatalog(resultEntity);                    
                }
            }

            return null;
        }

        private Tuple<List<Grouping<string, SearchResultItemEntity>>, List<Grouping<string, SearchFilterEntity>>> GetDataContentByType(SearchContentByTypeRootEntity searchRootEntity)
        {
            // Each group supplies its catalog list, and the loop below joins them in group order.
            // A catalog listed in two groups therefore produces two rows.
            var searchCatalogListEntity = searchRootEntity.Groups.Select(x => x.Catalogs).ToList();
            var data = new List<SearchResultItemEntity>();            

            foreach (var catalogEntities in searchCatalogListEntity)
            {
                // Rows are keyed by type name. Each link is the download URL with '&inline=true'
                // appended, which extends an existing query string, e.g. '...?id=5' becomes
                // '...?id=5&inline=true'.
                var searchResultItemEntity = catalogEntities.Select(x => new SearchResultItemEntity() { Key = x.TypeName, Name = x.Name, PreviewImage = x.MediumUrl, DocumentLink = $"{x.DownloadUrl}{"&inline=true"}" });
                data.AddRange(searchResultItemEntity);
            }           

            // The key is upper-cased before grouping, so rows keyed 'Pdf' and 'PDF' share one
            // group whose key is 'PDF'. Groups appear in the order of each key's first row.
            var searchResultItemListEntity = data.GroupBy(item => item.Key.ToUpper().ToString()).Select(itemGroup => new Grouping<string, SearchResultItemEntity>(itemGroup.Key, itemGroup)).ToList();
            var searchFilterListEntity = GetGroupFilters(searchRootEntity.Filters);
            return new Tuple<List<Grouping<string, SearchResultItemEntity>>, List<Grouping<string, SearchFilterEntity>>>(searchResultItemListEntity, searchFilterListEntity);
        }

        private Tuple<List<Grouping<string, SearchResultItemEntity>>, List<Grouping<string, SearchFilterEntity>>> GetDataPagesByCatalog(SearchPagesByCatalogRootEntity searchRootEntity)
        {             
            var searchCatalogListEntity = searchRootEntity.Groups.ToList();
            var data = new List<SearchResultItemEntity>();                       

            foreach (var catalogEntity in searchCatalogListEntity)
            {
                var searchResultItemEntity = new List<SearchResultItemEntity>();                
                // The first row for each catalog stands for the catalog itself: empty Name, no
                // PageNumber, and the catalog's preview image.
                searchResultItemEntity.Add(new SearchResultItemEntity() { Name = string.Empty, Key = catalogEntity.Name, PreviewImage = catalogEntity.MediumUrl, DocumentLink = $"{catalogEntity.DownloadUrl}{"&inline=true"}" });

                foreach(var pageEntity in catalogEntity.Pages)
                {
                    // Page rows use the catalog's Name as key and the catalog's download link. So
                    // each group lists the catalog row followed by its pages, in page order.
                    searchResultItemEntity.Add(new SearchResultItemEntity() { Name = pageEntity.PageName, Key = catalogEntity.Name, PreviewImage = pageEntity.MediumUrl, PageNumber = pageEntity.PagePage, DocumentLink = $"{catalogEntity.DownloadUrl}{"&inline=true"}" });
                }

                data.AddRange(searchResultItemEntity);
            }

            // Catalogs whose names differ only in case merge into one group here.
            var searchResultItemListEntity = data.GroupBy(item => item.Key.ToUpper().ToString()).Select(itemGroup => new Grouping<string, SearchResultItemEntity>(itemGroup.Key, itemGroup)).ToList();
            var searchFilterListEntity = GetGroupFilters(searchRootEntity.Filters);
            return new Tuple<List<Grouping<string, SearchResultItemEntity>>, List<Grouping<string, SearchFilterEntity>>>(searchResultItemListEntity, searchFilterListEntity);
        }

        private List<Grouping<string, SearchFilterEntity>> GetGroupFilters(List<SearchFilterEntity> searchFilterListEntity)
        {
            // Filters are grouped by upper-cased Group, e.g. Group 'lang' and 'Lang' both end up
            // under 'LANG'.
            return searchFilterListEntity.GroupBy(item => item.Group.ToUpper().ToString()).Select(itemGroup => new Grouping<string, SearchFilterEntity>(itemGroup.Key, itemGroup)).ToList();            
        }

        public async Task<string> GetLink(string pdfLink)
        {
            if (!Connectivity.IsConnected)
            {
                throw new NoInternetConnectivityException();
            }

            // Returns the service's string unchanged; this method only adds the connectivity
            // check.
            return await _documentsWebService.GetLink(pdfLink);
        }

        public async Task<CatalogDetailsEntity> GetCatalogDetails(string portal, string catalog)
        {
            if (!Connectivity.IsConnected)
            {
                throw new NoInternetConnectivityException();
            }

            var catalogResult = await _documentsWebService.GetCatalogDetails(portal, catalog);
            var mappedCatalog = Mapper.Map<CatalogDetailsEntity>(catalogResult);           
            return mappedCatalog;
        }
    }
}
