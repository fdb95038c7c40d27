/*
 * Converts between a pump ModulA configuration wizard model and lists of external parameter
 * entities, and also builds a plain-text email summary and localized unit labels. On the read
 * path, incoming ModulA parameters are matched by reflection to wizard properties carrying
 * PumpModulAParamAttribute and decoded into them, while the ModulA manager collects
 * characteristics along the way. On the write path, writable tagged properties for one parameter
 * id are encoded back into parameter entities, using those characteristics for numeric scaling.
 * Non-string values can only be encoded when a characteristic for their id is supplied, which in
 * practice comes from a prior read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.External;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
    public class ConfigurationPumpModulAManager : ManagerBase, IConfigurationPumpModulAManager
    {
        /// <summary>
        /// Holds the timestamp service that ConvertToUnix delegates to.
        /// </summary>
        private readonly IUnixTimestampService _timestampService;
        /// <summary>
        /// Holds the ModulA manager that MapParametersToWizardModel uses to build one
        /// characteristic per parameter.
        /// </summary>
        private readonly IModulAManager _modulAManager;
        public ConfigurationPumpModulAManager(IServiceEntityMapper mapper, IUnixTimestampService timestampService, IModulAManager modulAManager) : base(mapper)
        {
            _timestampService = timestampService;
            _modulAManager = modulAManager;
        }
        
        
        /// <summary>
        /// Builds two sections, system information and contact information, each under its
        /// localized heading, with every line ending in newLine. A null model field leaves just
        /// "Label: " on its line, because concatenating null yields an empty string. Returning the
        /// StringBuilder lets callers append further text.
        /// </summary>
        public StringBuilder GenerateEmailContent(PumpConfigurationModulAWizardModel wizardModel, string newLine = "\r\n")
        {
            var content = new StringBuilder();
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_SystemInformation + newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_SystemName + ": " + wizardModel.SystemName + newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_GroupName + ": " + wizardModel.GroupName + newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_SystemAddress + ": " + wizardModel.SystemAddress + newLine);      
            
            // Inserts an empty line between the system and contact sections.
            content.Append(newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_ContactInformation + newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_Name + ": " + wizardModel.ContactName + newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_Phone + ": " + wizardModel.Phone + newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_EmailAddress + ": " + wizardModel.EmailAddress + newLine);
            content.Append(AppResources.PumpConfiguration_SystemDescription_Label_Remarks + ": " + wizardModel.Remarks + newLine);
            
            return content;
        }
        
        /// <summary>
        /// Pure pass-through to the timestamp service, so no conversion rules live here.
        /// </summary>
        public long ConvertToUnix(DateTime date)
        {
            return _timestampService.ConvertToUnix(date);
        }
        
        /// <summary>
        /// Mutates rootModel in place and returns that same instance, paired with the
        /// characteristics gathered from the parameters.
        /// </summary>
        public Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToWizardModel(PumpConfigurationModulAWizardModel rootModel, List<ParameterTExternalEntity> parameters)
        {
            var type = rootModel.GetType();
            var characteristics = new List<ParameterPumpModulACharacteristicExternalEntity>();
            // A null list is treated as empty, so the model comes back unchanged along with an
            // empty characteristics list.
            parameters = parameters ?? new List<ParameterTExternalEntity>();
            // Only ModulA-case parameters that carry a value are mapped; all others are ignored.
            foreach (var parameter in parameters.Where(parameter => parameter.IdCase == ExternalIdOneofCaseValue.ModulA && parameter.Value != null))
            {
                // The list collected so far is passed in, so the ModulA manager can see earlier
                // characteristics. A null result adds nothing, but the property mapping below
                // still runs.
                var modulACharacteristic = _modulAManager.MapParameterModulACharacteristic(parameter, characteristics);
                if(modulACharacteristic != null)
                {
                    characteristics.Add(modulACharacteristic);
                }
                // Scans every property on each iteration and takes the first one whose attribute's
                // first constructor argument, cast to the parameter id enum, equals this
                // parameter's ModulA id.
                var property = type.GetProperties().FirstOrDefault(p => p.CustomAttributes.Any(catt => catt.AttributeType == typeof(PumpModulAParamAttribute) && (ExternalPumpModulAParameterIdValue)catt.ConstructorArguments?[0].Value == parameter.ModulA));
                if (property == null)
                {
                    continue;
                }
                var attribute = (PumpModulAParamAttribute)property.GetCustomAttributes(typeof(PumpModulAParamAttribute)).FirstOrDefault();
                // Checks again against the attribute's ModulAParameterId property, so a property
                // whose constructor argument matches but whose property does not is skipped.
                if (attribute == null || parameter.ModulA != attribute.ModulAParameterId)
                {
                    continue;
                }
                // Entities are mapped to external models because the attribute's GetValue works on
                // those model types.
                var value = Mapper.Map<ValueTExternalModel>(parameter.Value);
                var scaling = Mapper.Map<ScalingTExternalModel>(parameter.Scaling);
                var attributeValue = attribute.GetValue(parameter.IdCase, value, scaling);
                // A null decoded value leaves the property at whatever it already held.
                if(attributeValue != null)
                {
                    property.SetValue(rootModel, attributeValue);
                }
            }
            return new Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>>(rootModel, characteristics);
        }

        /// <summary>
        /// Selects properties whose attribute allows writing and whose id equals parameterIdValue,
        /// encodes each one through GetParameter, and then splits the results into lists of at most
        /// two by position. For example, five results give the groups [0,1], [2,3] and [4]; no
        /// matching property gives an empty sequence.
        /// </summary>
        public IEnumerable<List<ParameterTExternalEntity>> MapWizardModelToParameters(PumpConfigurationModulAWizardModel rootModel, List<ParameterPumpModulACharacteristicExternalEntity> characteristics, ExternalPumpModulAParameterIdValue parameterIdValue)
        {
            return (from property in rootModel.GetType().GetProperties().Where(p => p.CustomAttributes.Any(catt => catt.AttributeType == typeof(PumpModulAParamAttribute)))
                    let attribute = (PumpModulAParamAttribute)property.GetCustomAttributes(typeof(PumpModulAParamAttribute), false).FirstOrDefault()
                    where attribute != null && attribute.CanWrite && attribute.ModulAParameterId == parameterIdValue
                    select GetParameter(attribute.ModulAParameterId, characteristics, attribute.Type, property.GetValue(rootModel))
                    into parameter
                    where parameter != null
                    select parameter)
                    .Select((str, index) => new { str, index }).GroupBy(x => x.index / 2).Select(g => g.Select(x => x.str).ToList()).ToList();
        }
        
        /// <summary>
        /// Encodes one property value as a ModulA parameter entity. A null value produces an entity
        /// with no Value. A string becomes a Text value. Any other type is encoded only when a
        /// characteristic with the same id exists; otherwise Value stays null.
        /// </summary>
        private ParameterTExternalEntity GetParameter(ExternalPumpModulAParameterIdValue modulA, List<ParameterPumpModulACharacteristicExternalEntity> characteristics, Type type, object value)
        {
            ValueTExternalEntity valueEntity = null;
            var characteristicat = characteristics.FirstOrDefault(x => x.ModulA == modulA);
            if (value == null)
            {
                return new ParameterTExternalEntity
                {
                    IdCase = ExternalIdOneofCaseValue.ModulA,
                    ModulA = modulA
                };
            }
            if (type == typeof(string))
            {
                valueEntity = new ValueTExternalEntity
                {
                    Text = value.ToString(),
                    ValueCase = ExternalValueOneofCaseValue.Text
                };
            }
            else if (characteristicat != null)
            {
                var number = 0L;
                // bool and enum values convert to their integer form, so true becomes 1.
                if (type == typeof(bool) || type.IsEnum)
                {
                    number = Convert.ToInt64(value);
                }
                else if (type == typeof(double))
                {
                    // The step is rounded to five decimal places before it is used as the divisor.
                    var currentDouble = Math.Round(characteristicat.Scaling?.Step ?? 0, 5);
                    // Without scaling, or with a zero step, the double is converted directly, and
                    // Convert.ToInt64 rounds it to the nearest integer, with ties going to even.
                    if (characteristicat.Scaling == null || characteristicat.Scaling.Step == 0)
                    {
                        number = Convert.ToInt64(value);
                    }
                    else
                    {
                        // Stores the value as a count of steps. For example, 2.5 with step 0.1
                        // becomes 25, and 7.3 with step 0.5 becomes 14.6, which rounds to 15.
                        number = Convert.ToInt64(Convert.ToDouble(value) / currentDouble);
                    }
                }
                else if (type == typeof(long))
                {
                    number = Convert.ToInt64(value);
                }
                
                // Types other than bool, enum, double and long keep number at its initial 0.
                valueEntity = new ValueTExternalEntity
                {
                    Number = number,
                    ValueCase = ExternalValueOneofCaseValue.Number
                };
            }
            return new ParameterTExternalEntity
            {
                IdCase = ExternalIdOneofCaseValue.ModulA,
                ModulA = modulA,
                Value = valueEntity
            };
        }

        /// <summary>
        /// Looks up the first parameter with this ModulA id, matching on the id alone without
        /// checking IdCase, and returns the localized label for its unit. The result is an empty
        /// string when the list is null, when no parameter matches, or when the unit is not one of
        /// the listed cases.
        /// </summary>
        public string GetUnit(ExternalPumpModulAParameterIdValue parameterId, List<ParameterTExternalEntity> parameters)
        {
            var unit = string.Empty;
            if (parameters != null)
            {
                var parameter = parameters.FirstOrDefault(x => x.ModulA == parameterId);
                if (parameter != null)
                {
                    switch (parameter.Unit)
                    {
                        // Ampere 
                        case ExternalUnitTValue.Ampere:
                            unit = AppResources.Label_UnitOfMeasurement_Ampere;
                            break;

                        // Cubic meter
                        case ExternalUnitTValue.M3:
                            unit = AppResources.Label_UnitOfMeasurement_CubicMeter;
                            break;

                        // Degrees celsius
                        case ExternalUnitTValue.Celsius:
                            unit = AppResources.Label_UnitOfMeasurement_Celsius;
                            break;

                        // Cubic meter per hour
                        case ExternalUnitTValue.CubicMeterPerHour:
                            unit = AppResources.Label_UnitOfMeasurement_CubicMeterPerHour;
                            break;

                        // Days
                        case ExternalUnitTValue.Days:
                            unit = AppResources.Label_UnitOfMeasurement_Days;
                            break;

                        // Hours
                        case ExternalUnitTValue.Hours:
                            unit = AppResources.Label_UnitOfMeasurement_Hours;
                            break;

                        // Kilowatthours
                        case ExternalUnitTValue.Kwh:
                            unit = AppResources.Label_UnitOfMeasurement_KiloWattHour;
                            break;

                        // Meters
                        case ExternalUnitTValue.Meter:
                            unit = AppResources.Label_UnitOfMeasurement_Meter;
                            break;

                        // Milliampere
                        case ExternalUnitTValue.Miliampere:
                            unit = AppResources.Label_UnitOfMeasurement_Milliampere;
                            break;

                        // Percent
                        case ExternalUnitTValue.Percent:
                            unit = AppResources.Label_UnitOfMeasurement_Percent;
                            break;

                        // Per minute
                        case ExternalUnitTValue.Pmin:
                            unit = AppResources.Label_UnitOfMeasurement_PerMinute;
                            break;

                        // Seconds
                        case ExternalUnitTValue.Seconds:
                            unit = AppResources.Label_UnitOfMeasurement_Seconds;
                            break;

                        // Watt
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
