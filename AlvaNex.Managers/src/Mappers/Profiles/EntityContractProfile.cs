/*
 * AutoMapper profile that converts protocol-buffer device contracts (init communication,
 * parameters, values, scaling, log entries), document search answers and OCR answers into
 * entities. Enum pairs go through ByValue, and every other pair maps by member name. Nested
 * members use the maps registered here.
 */
using System;
using AutoMapper;
using AlvaNex.Common.Enum.External;
using AlvaNex.DataContracts.Enums;
using AlvaNex.DataContracts.External;
using AlvaNex.DataContracts.Response;
using AlvaNex.Entities.DocumentSearch;
using AlvaNex.Entities.External;
using AlvaNex.Entities.Ocr;

namespace AlvaNex.Managers.Mappers.Profiles
{
    /// <summary>
    /// Device frames and web-service answers -> entities. Device enums are converted by number,
    /// the value that travels on the wire, whatever the members are called on either side.
    /// </summary>
    public class EntityContractProfile : Profile
    {
        public EntityContractProfile()
        {
            ByValue<ExternalComProfileEnumContract, ExternalComProfileValue>();
            ByValue<ExternalIdOneofCaseEnumContract, ExternalIdOneofCaseValue>();
            ByValue<ExternalControlUnitParameterIdEnumContract, ExternalControlUnitParameterIdValue>();
            ByValue<ExternalPumpModulAParameterIdEnumContract, ExternalPumpModulAParameterIdValue>();
            ByValue<ExternalPumpVariAParameterIdEnumContract, ExternalPumpVariAParameterIdValue>();
            ByValue<ExternalValueOneofCaseEnumContract, ExternalValueOneofCaseValue>();
            ByValue<ExternalUnitTEnumContract, ExternalUnitTValue>();
            ByValue<ExternalAccessLevelEnumContract, ExternalAccessLevelValue>();
            ByValue<ExternalLogTypeEnumContract, ExternalLogTypeValue>();

            // Device frame maps; any enum members inside them use the ByValue converters
            // registered above.
            CreateMap<InitCommunicationTExternalContract, InitCommunicationTExternalEntity>();
            CreateMap<ParametersTExternalContract, ParametersTExternalEntity>();
            // Single parameter. The mapped entity is what the control-unit, Modul A and Vari A
            // managers turn into characteristics.
            CreateMap<ParameterTExternalContract, ParameterTExternalEntity>();
            CreateMap<ValueTExternalContract, ValueTExternalEntity>();
            CreateMap<ScalingTExternalContract, ScalingTExternalEntity>();
            CreateMap<LogEntriesTExternalContract, LogEntriesTExternalEntity>();
            CreateMap<LogEntryTExternalContract, LogEntryTExternalEntity>();

            // Document search answers, mapped by member name.
            CreateMap<SearchContentByTypeRootContract, SearchContentByTypeRootEntity>();
            CreateMap<SearchContentByTypeGroupContract, SearchContentByTypeGroupEntity>();
            CreateMap<SearchCatalogContract, SearchCatalogEntity>();
            CreateMap<SearchPagesByCatalogRootContract, SearchPagesByCatalogRootEntity>();
            CreateMap<SearchPagesByCatalogGroupContract, SearchPagesByCatalogGroupEntity>();
            CreateMap<SearchPageContract, SearchPageEntity>();
            CreateMap<SearchFilterContract, SearchFilterEntity>();
            CreateMap<CatalogDetailsContract, CatalogDetailsEntity>();

            // OCR answer hierarchy: root, regions, lines and words.
            CreateMap<OcrObjectRootResponseContract, OcrObjectRootEntity>();
            CreateMap<OcrRegionContract, OcrRegionEntity>();
            CreateMap<OcrLineContract, OcrLineEntity>();
            CreateMap<OcrWordContract, OcrWordEntity>();
        }

        /// <summary>
        /// The constraint limits both type arguments to enums, so the conversion below only ever
        /// receives enum values.
        /// </summary>
        private void ByValue<TSource, TDestination>() where TSource : struct, Enum where TDestination : struct, Enum
        {
            // Enum.ToObject takes the source's underlying number, so a wire value with no named
            // member still converts. For example, a source value of 3 becomes the destination
            // member whose value is 3, or the bare value 3 if no member has it.
            CreateMap<TSource, TDestination>().ConvertUsing(s => (TDestination)Enum.ToObject(typeof(TDestination), s));
        }
    }
}
