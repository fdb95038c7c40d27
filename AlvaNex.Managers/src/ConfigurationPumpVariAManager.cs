/*
 * Converts between a pump wizard model and lists of external parameter entities, and formats the
 * wizard's system and contact details as plain text. MapParametersToWizardModel filters incoming
 * parameters, gathers characteristics through the injected manager, and writes converted values
 * into wizard properties marked with PumpVariAParamAttribute. MapWizardModelToParameters goes the
 * other way: GetParameter uses those characteristics to scale numeric values, and the results are
 * split into pairs. The characteristics returned by the first mapping are therefore what the
 * second mapping needs for scaling. GetUnit resolves a localized unit label for one parameter id.
 */
namespace AlvaNex.Managers
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Abstractions;
    using Common.Attributes;
    using Common.Enum.External;
    using Common.PageModels.Configuration.Pump.VariaE;
    using Common.PageModels.External;
    using Entities.External;
    using AlvaNex.Localization.Resources;

    #endregion

    public class ConfigurationPumpVariAManager : ManagerBase, IConfigurationPumpVariAManager
    {
        /// <summary>
        /// Builds characteristic entries from incoming parameters during
        /// MapParametersToWizardModel.
        /// </summary>
        private readonly IVariAeManager _variAeManager;

        public ConfigurationPumpVariAManager(IServiceEntityMapper mapper, IVariAeManager variAeManager)
            : base(mapper)
        {
            _variAeManager = variAeManager;
        }

        /// <summary>
        /// Writes a system block and a contact block, separated by one blank line, with each field
        /// as "Label: value" followed by newLine. A null field value becomes empty text because
        /// string concatenation treats null as empty. The builder is returned rather than a string,
        /// so the caller can keep appending.
        /// </summary>
        public StringBuilder GenerateEmailContent(PumpConfigurationVariAWizardModel wizardModel, string newLine = "\r\n")
        {
            var sb = new StringBuilder();

            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_SystemInformation + newLine);
            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_SystemName + ": " + wizardModel.SystemName + newLine);
            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_GroupName + ": " + wizardModel.GroupName + newLine);
            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_SystemAddress + ": " + wizardModel.SystemAddress + newLine);
            sb.Append(newLine);

            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_ContactInformation + newLine);
            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_Name + ": " + wizardModel.ContactName + newLine);
            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_Phone + ": " + wizardModel.Phone + newLine);
            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_EmailAddress + ": " + wizardModel.EmailAddress + newLine);
            sb.Append(AppResources.PumpConfiguration_SystemDescription_Label_Remarks + ": " + wizardModel.Remarks + newLine);

            return sb;
        }

        public Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToWizardModel(PumpConfigurationVariAWizardModel rootModel, List<ParameterTExternalEntity> parameters)
        {
            // The runtime type is used, so attributed properties declared on a derived model are
            // found as well.
            var wizardModelType = rootModel.GetType();
            var characteristics = new List<ParameterPumpVariACharacteristicExternalEntity>();

            // A null list is treated as empty. Only VariA parameters that carry a value are
            // mapped, so characteristics are not collected from parameters without a value.
            var parametersWithValues = (parameters ?? new List<ParameterTExternalEntity>()).Where(parameter => parameter.IdCase == ExternalIdOneofCaseValue.VariA && parameter.Value != null);
            foreach (var parameter in parametersWithValues)
            {
                // The list built so far is passed in, so the manager can see earlier entries. A
                // characteristic is kept even when no wizard property matches the parameter.
                var characteristic = _variAeManager.MapParameterVariAeCharacteristic(parameter, characteristics);
                if (characteristic != null)
                {
                    characteristics.Add(characteristic);
                }

                // A property matches when the first constructor argument of its
                // PumpVariAParamAttribute equals the parameter id. Properties are re-read by
                // reflection for every parameter.
                var property = wizardModelType.GetProperties().FirstOrDefault(p => p.CustomAttributes.Any(catt => catt.AttributeType == typeof(PumpVariAParamAttribute) && (ExternalPumpVariAParameterIdValue)catt.ConstructorArguments?[0].Value == parameter.VariA));
                if (property == null)
                {
                    continue;
                }

                var customAttribute = (PumpVariAParamAttribute)property.GetCustomAttributes(typeof(PumpVariAParamAttribute)).FirstOrDefault();
                // The id is checked a second time against the attribute instance's own property;
                // on a mismatch the parameter is skipped, although its characteristic has already
                // been added.
                if (customAttribute == null || parameter.VariA != customAttribute.VariaAParameterId)
                {
                    continue;
                }

                // Value and scaling are mapped to external models first because the attribute's
                // GetValue works on those types.
                var valueExternalModel = Mapper.Map<ValueTExternalModel>(parameter.Value);
                var scalingTExternalModel = Mapper.Map<ScalingTExternalModel>(parameter.Scaling);

                var propertyValue = customAttribute.GetValue(parameter.IdCase, valueExternalModel, scalingTExternalModel);
                // A null conversion result leaves the property at its previous value instead of
                // clearing it.
                if (propertyValue != null)
                {
                    property.SetValue(rootModel, propertyValue);
                }
            }

            // The returned model is the same instance that was passed in, now modified in place.
            return new Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>>(rootModel, characteristics);
        }

        /// <summary>
        /// Only properties whose attribute allows writing and whose id equals parameterIdValue are
        /// turned into parameters. The result is chunked into lists of two in property order: for
        /// example, five parameters give [0,1], [2,3], [4]. No matching properties give an empty
        /// outer list.
        /// </summary>
        public List<List<ParameterTExternalEntity>> MapWizardModelToParameters(PumpConfigurationVariAWizardModel rootModel, List<ParameterPumpVariACharacteristicExternalEntity> characteristics, ExternalPumpVariAParameterIdValue parameterIdValue)
        {
            var parameters = rootModel.GetType().GetProperties()
                .Where(p => p.CustomAttributes.Any(catt => catt.AttributeType == typeof(PumpVariAParamAttribute)))
                .Select(property => new
                {
                    property,
                    catt = (PumpVariAParamAttribute)property.GetCustomAttributes(false).FirstOrDefault(),
                })
                .Where(c => c.catt != null)
                .Where(c => c.catt.CanWrite && c.catt.VariaAParameterId == parameterIdValue)
                .Select(c => GetParameter(c.catt.VariaAParameterId, characteristics, c.catt.Type, c.property.GetValue(rootModel)))
                .Where(parameter => parameter != null)
                .ToList();

            // Integer division of the index by 2 puts items 0 and 1 in group 0, items 2 and 3 in
            // group 1, and so on.
            return parameters.Select((str, index) => new
                                          {
                                              str,
                                              index,
                                          })
                                          .GroupBy(x => x.index / 2)
                                          .Select(g => g.Select(x => x.str).ToList())
                                          .ToList();
        }

        /// <summary>
        /// Builds one outgoing parameter. A null value yields a parameter with only the id set and
        /// no Value. Any non-string value also gets no Value when no characteristic exists for the
        /// id.
        /// </summary>
        private ParameterTExternalEntity GetParameter(ExternalPumpVariAParameterIdValue variaA, List<ParameterPumpVariACharacteristicExternalEntity> characteristics, Type type, object value)
        {
            ValueTExternalEntity value2 = null;
            // The first characteristic with this id supplies the scaling for numeric values.
            var characteristic = characteristics.FirstOrDefault(x => x.VariA == variaA);
            if (value == null)
            {
                return new ParameterTExternalEntity
                {
                    IdCase = ExternalIdOneofCaseValue.VariA,
                    VariA = variaA,
                };
            }

            // Strings are sent as text and need no characteristic.
            if (type == typeof(string))
            {
                value2 = new ValueTExternalEntity()
                {
                    Text = value.ToString(),
                    ValueCase = ExternalValueOneofCaseValue.Text,
                };
            }
            else if (characteristic != null)
            {
                // Types other than bool, enum, double and long keep this default, so they are sent
                // as Number 0.
                long parsedValue = 0;
                if (type == typeof(bool) || type.IsEnum)
                {
                    // Booleans become 0 or 1, and enums become their underlying numeric value.
                    parsedValue = Convert.ToInt64(value);
                }
                else if (type == typeof(double))
                {
                    // Without scaling, or with a zero step that would divide by zero, the value is
                    // converted unscaled.
                    if (characteristic.Scaling == null || characteristic.Scaling.Step == 0)
                    {
                        parsedValue = Convert.ToInt64(value);
                    }
                    else
                    {
                        // The value is sent as a count of steps. For example, 12.5 with step 0.5
                        // gives 25. Convert.ToInt64 rounds to the nearest integer, and an exact
                        // half goes to the even neighbour. The step is first rounded to five
                        // decimals.
                        var step = Math.Round(characteristic.Scaling.Step, 5);
                        parsedValue = Convert.ToInt64(Convert.ToDouble(value) / step);
                    }
                }
                else if (type == typeof(long))
                {
                    parsedValue = Convert.ToInt64(value);
                }

                value2 = new ValueTExternalEntity()
                {
                    Number = parsedValue,
                    ValueCase = ExternalValueOneofCaseValue.Number,
                };
            }

            return new ParameterTExternalEntity
            {
                IdCase = ExternalIdOneofCaseValue.VariA,
                VariA = variaA,
                Value = value2,
            };
        }

        /// <summary>
        /// Returns an empty string when the list is null, when no parameter has the id, or when its
        /// unit is not one of the listed cases. Only the first parameter with a matching id is
        /// used.
        /// </summary>
        public string GetUnit(ExternalPumpVariAParameterIdValue parameterId, List<ParameterTExternalEntity> parameters)
        {
            var unit = string.Empty;

            if (parameters != null)
            {
                var parameter = parameters.FirstOrDefault(x => x.VariA == parameterId);

                if (parameter != null)
                {
                    switch (parameter.Unit)
                    {
                        case ExternalUnitTValue.Ampere:
                            unit = AppResources.Label_UnitOfMeasurement_Ampere;
                            break;
                        case ExternalUnitTValue.M3:
                            unit = AppResources.Label_UnitOfMeasurement_CubicMeter;
                            break;
                        case ExternalUnitTValue.Celsius:
                            unit = AppResources.Label_UnitOfMeasurement_Celsius;
                            break;
                        case ExternalUnitTValue.CubicMeterPerHour:
                            unit = AppResources.Label_UnitOfMeasurement_CubicMeterPerHour;
                            break;
                        case ExternalUnitTValue.Days:
                            unit = AppResources.Label_UnitOfMeasurement_Days;
                            break;
                        case ExternalUnitTValue.Hours:
                            unit = AppResources.Label_UnitOfMeasurement_Hours;
                            break;
                        case ExternalUnitTValue.Kwh:
                            unit = AppResources.Label_UnitOfMeasurement_KiloWattHour;
                            break;
                        case ExternalUnitTValue.Meter:
                            unit = AppResources.Label_UnitOfMeasurement_Meter;
                            break;
                        case ExternalUnitTValue.Miliampere:
                            unit = AppResources.Label_UnitOfMeasurement_Milliampere;
                            break;
                        case ExternalUnitTValue.Percent:
                            unit = AppResources.Label_UnitOfMeasurement_Percent;
                            break;
                        case ExternalUnitTValue.Pmin:
                            unit = AppResources.Label_UnitOfMeasurement_PerMinute;
                            break;
                        case ExternalUnitTValue.Seconds:
                            unit = AppResources.Label_UnitOfMeasurement_Seconds;
                            break;
                        case ExternalUnitTValue.Watt:
                            unit = AppResources.Label_UnitOfMeasurement_Watt;
                            break;
                    }
                }
            }

            return unit;
        }
    }
}
