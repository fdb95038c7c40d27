/*
 * Turns a VariA/E pump's status model into a plain-text report, fills that model from a list of
 * external parameters, and converts it to a configuration wizard model. MapParametersToModel walks
 * the parameters. It passes each VariA one that has a value to the injected VariA/E manager, which
 * may return a characteristic entity to collect. It then writes the decoded value into the model
 * property whose PumpVariAParamAttribute carries the same parameter id. GenerateEmailContent reads
 * the model back out as labelled lines in info, status, settings and alarm sections, and
 * MapToConfigurationModel hands the model to the shared mapper. The methods keep no state of their
 * own between calls, only the injected services.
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
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.External;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using Humanizer;

namespace AlvaNex.Managers
{
    public class CockpitPumpsVariAeManager : ManagerBase, ICockpitPumpsVariAeManager
    {
        #region Fields


        /// <summary>
        /// Used only by GenerateEmailContent, to turn the model's Time value into a local DateTime
        /// for the report line.
        /// </summary>
        private readonly IUnixTimestampService _unixTimestampService;

        /// <summary>
        /// Used only by MapParametersToModel, to build characteristic entities from single VariA
        /// parameters.
        /// </summary>
        private readonly IVariAeManager _variAeManager;


        #endregion

        #region Constructors


        /// <summary>
        /// The mapper goes to ManagerBase and is read back through its Mapper property by both
        /// mapping methods.
        /// </summary>
        public CockpitPumpsVariAeManager(IServiceEntityMapper mapper,
            IUnixTimestampService unixTimestampService,
            IVariAeManager variAeManager) : base(mapper)
        {
            _unixTimestampService = unixTimestampService;
            _variAeManager = variAeManager;
        }


        #endregion


        #region Methods

        /// <summary>
        /// Returns the open builder, not a string. Each line ends with newLine, which defaults to
        /// CRLF, and an extra newLine leaves a blank line between the four sections.
        /// </summary>
        public StringBuilder GenerateEmailContent(CockpitPumpsVariAERootModel rootModel,
            string newLine = "\r\n")
        {
            // The humanized name is the default; the check below replaces it when the value is not
            // a known module.
            var additionalModuleValue = rootModel.AdditionalModule.Humanize();
            // The value is converted to its integer so it can be tested against
            // PumpAdditionalModuleValue. If no member of that enum has this number, say 99, the
            // line shows the localized unknown-module text instead of the humanized value.
            var intAdditionalModuleValue = System.Convert.ToInt32(rootModel.AdditionalModule);
            if (!System.Enum.IsDefined(typeof(PumpAdditionalModuleValue), intAdditionalModuleValue))
            {
                additionalModuleValue = AppResources.Pump_AdditionalModule_UnknownModule;
            }

            var builder = new StringBuilder();
            builder.Append(AppResources.CockpitPumps_Section_Title_Info + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PumpType +
                           $": {rootModel.PumpType}" + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_SWVersion +
                           $": {rootModel.SwVersion}" + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_SerialNumber +
                           $": {rootModel.SerialNumber}" + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_ManufacturingDate +
                           $": {rootModel.ManufactureDate}" + newLine);
            // The formatted time uses InvariantCulture and a date part with no separators, so
            // 14:07 on day 5 of month 3 prints as the four-digit year followed by 0305 14:07,
            // whatever the user's culture.
            var lastConnectedDate = _unixTimestampService.ConvertToLocalTime(rootModel.Time);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_Time +
                           $": {lastConnectedDate.ToString("yyyyMMdd HH:mm", CultureInfo.InvariantCulture)}" +
                           newLine);
            builder.Append(newLine);
            builder.Append(AppResources.CockpitPumps_Section_Title_Status + newLine);
            // Measured values are written as label, value and localized unit; the value itself
            // uses the current culture's default formatting, since the interpolation passes no
            // culture.
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_FlowRate}: {rootModel.FlowRate} {AppResources.CockpitPumps_UnitOfMeasure_FlowRate}{newLine}");
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_FlowHeight}: {rootModel.FlowHeight} {AppResources.CockpitPumps_UnitOfMeasure_Height}{newLine}");
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PowerOutput}: {rootModel.PowerOutput} {AppResources.CockpitPumps_UnitOfMeasure_PowerOutput}{newLine}");
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_Speed}: {rootModel.Speed} {AppResources.CockpitPumps_UnitOfMeasure_Speed}{newLine}");
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_OperatingHours}: {rootModel.OperatingHours} {AppResources.CockpitPumps_UnitOfMeasure_Hours}{newLine}");
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_ElectricalEnergy}: {rootModel.ElectricalEnergy} {AppResources.CockpitPumps_UnitOfMeasure_Energy}{newLine}");
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_AdditionalModule +
                           $": {additionalModuleValue}" + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_SignalOrigin +
                           $": {rootModel.SignalOrigin.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_Relay1 +
                           $": {rootModel.Relay1.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_Relay2 +
                           $": {rootModel.Relay2.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_DigitalIn1011 +
                           $": {rootModel.DigIn1011.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_DigitalIn1015 +
                           $": {rootModel.DigIn1015.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_DigitalIn1016 +
                           $": {rootModel.DigIn1016.Humanize()}" + newLine);
            builder.Append(newLine);
            builder.Append(AppResources.CockpitPumps_Section_Title_Settings + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_TypeOfOperation +
                           $": {rootModel.TypeOfOperation.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_ControlType +
                           $": {rootModel.ControlType.Humanize()}" + $" {newLine}");
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_NominalValue}: {rootModel.NominalValue} {AppResources.CockpitPumps_UnitOfMeasure_NominalValue}{newLine}");
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_KeyLock +
                           $": {rootModel.KeyLock.Humanize()}" + newLine);
            builder.Append(
                $"{AppResources.CockpitPumpModulAStatusPage_Label_Parameter_PumpNumber}: {rootModel.PumpNumber}{newLine}");
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_Switch1 +
                           $": {rootModel.Switch1.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_Switch2 +
                           $": {rootModel.Switch2.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_Switch3 +
                           $": {rootModel.Switch3.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpVariAEStatusPage_Label_Parameter_Switch4 +
                           $": {rootModel.Switch4.Humanize()}" + newLine);
            builder.Append(newLine);
            builder.Append(AppResources.CockpitPumps_Section_Title_Alarms + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_CurrentAlarm +
                           $": {rootModel.CurrentAlarm.Humanize()}" + newLine);
            builder.Append(AppResources.CockpitPumpModulAStatusPage_Label_Parameter_CurrentWarning +
                           $": {rootModel.CurrentWarning.Humanize()}" + newLine);

            return builder;
        }

        /// <summary>
        /// Changes the given rootModel in place and returns that same instance, paired with the
        /// characteristic entities gathered along the way. A null parameter list is treated as
        /// empty, which yields the untouched model and an empty list.
        /// </summary>
        public Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>>
            MapParametersToModel(CockpitPumpsVariAERootModel rootModel, List<ParameterTExternalEntity> parameters)
        {
            var variACharacteristics = new List<ParameterPumpVariACharacteristicExternalEntity>();
            parameters = parameters ?? new List<ParameterTExternalEntity>();

            foreach (var parameter in parameters)
            {
                var rootModelType = rootModel.GetType();

                // Only VariA parameters that carry a value are used; every other parameter is
                // skipped before any characteristic or property work.
                if (parameter.IdCase != ExternalIdOneofCaseValue.VariA ||
                    parameter.Value == null)
                    continue;

                // The list collected so far is passed in with each call, and a null result adds
                // nothing. This runs before the property lookup, so a parameter can still add a
                // characteristic when no model property matches it.
                var variaCharacteristicExternalEntity =
                    _variAeManager.MapParameterVariAeCharacteristic(parameter, variACharacteristics);
                if (variaCharacteristicExternalEntity != null)
                {
                    variACharacteristics.Add(variaCharacteristicExternalEntity);
                }

                // Picks the first public property that has a PumpVariAParamAttribute whose first
                // constructor argument, read as a parameter id, equals this parameter's VariA. A
                // property tagged with id X only ever receives parameters whose VariA is X, and
                // parameters with no tagged property are ignored.
                var myPropInfo = rootModelType.GetProperties().FirstOrDefault(p =>
                    p.CustomAttributes.Any(catt =>
                        catt.AttributeType == typeof(PumpVariAParamAttribute) &&
                        (ExternalPumpVariAParameterIdValue) catt.ConstructorArguments?[0].Value ==
                        parameter.VariA));

                if (myPropInfo == null)
                    continue;

                // The attribute instance is needed for its GetValue. Its VariaAParameterId is
                // checked against the parameter once more before any value is written.
                var customAttribute =
                    (PumpVariAParamAttribute) myPropInfo
                        .GetCustomAttributes(typeof(PumpVariAParamAttribute), true).FirstOrDefault();

                if (customAttribute == null || parameter.VariA != customAttribute.VariaAParameterId)
                {
                    continue;
                }

                // The raw value and its scaling are first mapped to external models, and the
                // attribute then decodes them, together with the id case, into the object stored
                // on the property.
                var value = Mapper.Map<ValueTExternalModel>(parameter.Value);
                var scaling = Mapper.Map<ScalingTExternalModel>(parameter.Scaling);

                var fieldProperty = customAttribute.GetValue(parameter.IdCase, value, scaling);

                // A null decode leaves the property as it was, so a value set earlier, or by the
                // caller, is kept.
                if (fieldProperty != null)
                {
                    // Reflection's SetValue throws if the decoded object cannot be assigned to the
                    // property's type.
                    myPropInfo.SetValue(rootModel, fieldProperty);
                }
            }


            return new Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>>(
                rootModel, variACharacteristics);
        }

        /// <summary>
        /// Does a single conversion through the shared mapper, so which fields carry over is set by
        /// the mapper's configuration for these two types.
        /// </summary>
        public PumpConfigurationVariAWizardModel MapToConfigurationModel(CockpitPumpsVariAERootModel rootModel)
        {
            return Mapper.Map<PumpConfigurationVariAWizardModel>(rootModel);
        }

        #endregion
    }
}
