/*
 * Produces a plain-text status report for a ModulA pump and fills a ModulA root model from
 * external parameters. Mapping uses reflection: each root-model property tagged with
 * PumpModulAParamAttribute is matched to an incoming parameter by its ModulA id, and the attribute
 * converts the value. Alongside, IModulAManager turns each usable parameter into a characteristic
 * entity, which is collected into a list returned with the model. The mapper from ManagerBase
 * converts values and scaling into page-model types and maps the root model to a configuration
 * wizard model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.External;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using Humanizer;

namespace AlvaNex.Managers
{
    public class CockpitPumpsModulAManager : ManagerBase, ICockpitPumpsModulAManager
    {
        /// <summary>
        /// Converts the model's unix timestamp into local time for the report.
        /// </summary>
        private readonly IUnixTimestampService _unixTimestampService;
        /// <summary>
        /// Builds the characteristic entities collected during parameter mapping.
        /// </summary>
        private readonly IModulAManager _modulAManager;

        public CockpitPumpsModulAManager(
            IServiceEntityMapper mapper,
            IUnixTimestampService unixTimestampService,
            IModulAManager modulAManager
        ) : base(mapper)
        {
            _unixTimestampService = unixTimestampService;
            _modulAManager = modulAManager;
        }

        /// <summary>
        /// The report has Info, Status, Settings and Alarms sections, each headed by a localized
        /// title and followed by a blank line except the last; every entry is a localized label, a
        /// colon and the value, with a unit where one applies.
        /// </summary>
        public StringBuilder GenerateEmailContent(CockpitPumpsModulARootModel rootModel,string newLine = "\r\n")
        {
            // Used with the invariant culture so the time text is the same regardless of the
            // device locale.
            const string datetimeFormat = "yyyyMMdd HH:mm";
            var additionalModule = rootModel.AdditionalModule.Humanize();
            // The additional-module value is checked as an integer against
            // PumpAdditionalModuleValue; if it is not a defined member, the humanized name is
            // replaced by the localized unknown-module text.
            int pumpTypeId = Convert.ToInt32(rootModel.AdditionalModule);
            if (!Enum.IsDefined(typeof(PumpAdditionalModuleValue), pumpTypeId))
            {
                additionalModule = AppResources.Pump_AdditionalModule_UnknownModule;
            }

            var cockpitModulAStatus = new StringBuilder();

            // Info
            cockpitModulAStatus.Append(AppResources.CockpitPumps_Section_Title_Info + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PumpType + ": " + rootModel.PumpType + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PumpVersionType + ": " + rootModel.PumpVersionType + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_SWVersion + ": " + rootModel.SwVersion + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_SerialNumber + ": " + rootModel.SerialNumber + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_ManufacturingDate + ": " + rootModel.ManufactureDate + newLine);
            // The stored time is a unix timestamp, so it is converted before formatting.
            var time = _unixTimestampService.ConvertToLocalTime(rootModel.Time);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_Time + ": " + time.ToString(datetimeFormat, CultureInfo.InvariantCulture) + newLine);
            cockpitModulAStatus.Append(newLine);

            // Status
            cockpitModulAStatus.Append(AppResources.CockpitPumps_Section_Title_Status + newLine);
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_FlowRate}: {rootModel.FlowRate} {AppResources.CockpitPumps_UnitOfMeasure_FlowRate}{newLine}");
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_FlowHeight}: {rootModel.FlowHeight} {AppResources.CockpitPumps_UnitOfMeasure_Height}{newLine}");
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_MediaTemperature}: {rootModel.MediaTemperature} {AppResources.Label_UnitOfMeasurement_Celsius}{newLine}");
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PowerOutput}: {rootModel.PowerOutput} {AppResources.CockpitPumps_UnitOfMeasure_PowerOutput}{newLine}");
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_Speed}: {rootModel.Speed} {AppResources.CockpitPumps_UnitOfMeasure_Speed}{newLine}");
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_OperatingHours}: {rootModel.OperatingHours} {AppResources.CockpitPumps_UnitOfMeasure_Hours}{newLine}");
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_ElectricalEnergy}: {rootModel.ElectricalEnergy} {AppResources.CockpitPumps_UnitOfMeasure_Energy}{newLine}");
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_AdditionalModule + ": " + additionalModule + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_SignalOrigin + ": " + rootModel.SignalOrigin.Humanize() + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PowerLimit + ": " + rootModel.PowerLimit.Humanize() + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_RelayFunction + ": " + rootModel.RelayFunction.Humanize() + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_DigitalIn1011 + ": " + rootModel.DigIn1011.Humanize() + newLine);
            cockpitModulAStatus.Append(newLine);

            // Settings
            cockpitModulAStatus.Append(AppResources.CockpitPumps_Section_Title_Settings + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_TypeOfOperation + ": " + rootModel.TypeOfOperation.Humanize() + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_ControlType + ": " + rootModel.ControlType.Humanize() + " " + newLine);
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_NominalValue}: {rootModel.NominalValue} {AppResources.CockpitPumps_UnitOfMeasure_NominalValue}{newLine}");
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_KeyLock + ": " + rootModel.KeyLock.Humanize() + newLine);
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PumpNumber}: {rootModel.PumpNumber}{newLine}");
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_Switch1 + ": " + rootModel.Switch1.Humanize() + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_Switch2 + ": " + rootModel.Switch2.Humanize() + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_Switch3 + ": " + rootModel.Switch3.Humanize() + newLine);
            cockpitModulAStatus.Append($"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PowerLimitMax}: {rootModel.PowerLimitMax} {AppResources.CockpitPumps_UnitOfMeasure_FlowRate}{newLine}");
            cockpitModulAStatus.Append(newLine);

            // Alarms
            cockpitModulAStatus.Append(AppResources.CockpitPumps_Section_Title_Alarms + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_CurrentAlarm + ": " + rootModel.CurrentAlarm.Humanize() + newLine);
            cockpitModulAStatus.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_CurrentWarning + ": " + rootModel.CurrentWarning.Humanize() + newLine);

            // The builder is returned rather than a string, so the caller decides when to finish
            // it.
            return cockpitModulAStatus;
        }

        public Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToModel(
           CockpitPumpsModulARootModel rootModel,
           List<ParameterTExternalEntity> parameters)
        {
            var characteristicPumpModulAList = new List<ParameterPumpModulACharacteristicExternalEntity>();
            // A null list is treated as empty, so the model comes back unchanged with an empty
            // characteristic list.
            parameters = parameters ?? new List<ParameterTExternalEntity>();

            foreach (var parameter in parameters)
            {
                var modelType = rootModel.GetType();

                // Only ModulA parameters that carry a value take part; all others are skipped
                // before any characteristic or property mapping.
                if (parameter.IdCase != ExternalIdOneofCaseValue.ModulA || parameter.Value == null)
                {
                    continue;
                }

                // The list built so far is passed in, and a null result is simply not added.
                ParameterPumpModulACharacteristicExternalEntity characteristicPumpModulA = _modulAManager.MapParameterModulACharacteristic(parameter, characteristicPumpModulAList);
                if (characteristicPumpModulA != null)
                {
                    characteristicPumpModulAList.Add(characteristicPumpModulA);
                }

                // Picks the first public property whose PumpModulAParamAttribute has its first
                // constructor argument equal to this parameter's ModulA id; parameters with no
                // such property still contribute a characteristic but set nothing.
                var property = modelType.GetProperties().FirstOrDefault(p => p.CustomAttributes
                    .Any(catt => catt.AttributeType == typeof(PumpModulAParamAttribute)
                                 && (ExternalPumpModulAParameterIdValue)catt.ConstructorArguments?[0].Value == parameter.ModulA));

                if (property == null)
                {
                    continue;
                }

                // The attribute instance is read and its ModulAParameterId is compared again
                // before it is used for conversion.
                var paramAttribute = (PumpModulAParamAttribute)property.GetCustomAttributes(typeof(PumpModulAParamAttribute), true).FirstOrDefault();
                if (paramAttribute == null || parameter.ModulA != paramAttribute.ModulAParameterId)
                {
                    continue;
                }

                // Value and scaling are mapped into page-model types because the attribute's
                // GetValue works on those types.
                ValueTExternalModel valueTExternalModel = Mapper.Map<ValueTExternalModel>(parameter.Value);
                ScalingTExternalModel scaling = Mapper.Map<ScalingTExternalModel>(parameter.Scaling);
                var value = paramAttribute.GetValue(parameter.IdCase, valueTExternalModel, scaling);
                // A null conversion leaves the property unchanged; if several parameters share an
                // id, the last non-null value wins.
                if (value != null)
                {
                    property.SetValue(rootModel, value);
                }
            }

            // The returned model is the same instance that was passed in, now mutated.
            return new Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>>(rootModel, characteristicPumpModulAList);
        }

        /// <summary>
        /// Turns the filled cockpit model into the ModulA configuration wizard model via the
        /// mapper.
        /// </summary>
        public PumpConfigurationModulAWizardModel MapToConfigurationModel(CockpitPumpsModulARootModel rootModel) => Mapper.Map<PumpConfigurationModulAWizardModel>(rootModel);
    }
}
