/*
 * Registers AutoMapper maps that turn device parameter values into page models and split each
 * device's root cockpit model into the models of its pages, logs and configuration wizard. Most
 * maps copy members by name only. The control-unit wizard map adds a reflection pass that runs
 * after the name-based copy and matches members by their ControlUnitParam parameter id.
 */
using System.Linq;
using System.Reflection;
using AutoMapper;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.Cockpit.Pump;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.External;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Mappers.Profiles
{
    /// <summary>
    /// Parameter values -> page models, and each device's root model -> the models of its pages
    /// and its configuration wizard (members of the same name are copied; the control unit's wizard
    /// takes each member from the root member with the same parameter id).
    /// </summary>
    public class ModelProfile : Profile
    {
        public ModelProfile()
        {
            CreateMap<ValueTExternalEntity, ValueTExternalModel>();
            CreateMap<ScalingTExternalEntity, ScalingTExternalModel>();

            CreateMap<CockpitControlUnitRootModel, CockpitControlUnitOverviewModel>();
            CreateMap<CockpitControlUnitRootModel, CockpitControlUnitSettingsModel>();
            CreateMap<CockpitControlUnitRootModel, CockpitControlUnitStatusModel>();
            // AfterMap runs once the same-name copy is done, so a member matched by parameter id
            // overwrites whatever the name-based copy put there.
            CreateMap<CockpitControlUnitRootModel, InitialStartupWizardModel>()
                .AfterMap((rootModel, wizardModel) => CopySameControlUnitParameters(rootModel, wizardModel));

            CreateMap<CockpitPumpsModulARootModel, CockpitPumpsModulAOverviewModel>();
            CreateMap<CockpitPumpsModulARootModel, CockpitPumpsModulASettingsModel>();
            CreateMap<CockpitPumpsModulARootModel, CockpitPumpsModulAStatusModel>();
            CreateMap<CockpitPumpsModulARootModel, PumpConfigurationModulAWizardModel>();

            CreateMap<CockpitPumpsVariAERootModel, CockpitPumpRootModel>();
            CreateMap<CockpitPumpsVariAERootModel, CockpitPumpsVariAESettingsModel>();
            CreateMap<CockpitPumpsVariAERootModel, CockpitPumpsVariAEStatusModel>();
            CreateMap<CockpitPumpsVariAERootModel, PumpConfigurationVariAWizardModel>();

            CreateMap<PumpLogRootModel, PumpLogAlertModel>();
            CreateMap<PumpLogRootModel, PumpLogWarningModel>();
            CreateMap<ControlUnitLogRootModel, ControlUnitLogEventModel>();
        }

        /// <summary>
        /// Sets each ControlUnitParam member of the target to the source member with the same id;
        /// a bool goes into an enum member as 0 or 1.
        /// </summary>
        private static void CopySameControlUnitParameters(object source, object target)
        {
            // Indexes the source members by parameter id. When several source properties carry the
            // same id, GroupBy plus First keeps the first one GetProperties returns, so duplicate
            // ids never make ToDictionary throw.
            var sourceMembers = source.GetType().GetProperties()
                .Where(p => p.GetCustomAttribute<ControlUnitParamAttribute>() != null)
                .GroupBy(p => p.GetCustomAttribute<ControlUnitParamAttribute>().ControlUnitParameterId)
                .ToDictionary(g => g.Key, g => g.First());

            // Read-only target members are skipped because SetValue could not write them.
            foreach (var member in target.GetType().GetProperties().Where(p => p.CanWrite))
            {
                var attribute = member.GetCustomAttribute<ControlUnitParamAttribute>();
                // Target members without the attribute, or whose id has no source member, keep the
                // value from the name-based map.
                if (attribute == null || !sourceMembers.TryGetValue(attribute.ControlUnitParameterId, out var sourceMember))
                {
                    continue;
                }

                var value = sourceMember.GetValue(source);
                // A bool source written into an enum member becomes that enum's 1 or 0, e.g. true
                // becomes the enum value 1. Any other value is set unchanged, so it must already
                // match the target member's type.
                member.SetValue(target, value is bool flag && member.PropertyType.IsEnum
                    ? System.Enum.ToObject(member.PropertyType, flag ? 1 : 0)
                    : value);
            }
        }
    }
}
