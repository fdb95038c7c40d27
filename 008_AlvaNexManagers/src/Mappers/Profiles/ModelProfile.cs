using AutoMapper;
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
    /// and its configuration wizard (members of the same name are copied).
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
            CreateMap<CockpitControlUnitRootModel, InitialStartupWizardModel>();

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
    }
}
