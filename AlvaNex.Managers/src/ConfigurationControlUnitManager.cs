/*
 * Converts between the initial startup wizard model and lists of control-unit parameter entities,
 * and renders part of the wizard as plain text. MapParametersToWizardModel reads control-unit
 * parameters into the model: it gathers a characteristic per parameter and writes each value into
 * the property whose ControlUnitParamAttribute carries the same parameter id.
 * MapWizardModelToParameters goes the other way: it reads each attributed property through
 * GetParameter and splits the results into pairs. GetParameter relies on the characteristics
 * gathered in the reading direction to encode numbers, so callers should keep that list and pass
 * it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Entities.External;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Localization.Resources;
using Humanizer;
using ScalingTExternalModel = AlvaNex.Common.PageModels.External.ScalingTExternalModel;
using ValueTExternalModel = AlvaNex.Common.PageModels.External.ValueTExternalModel;

namespace AlvaNex.Managers
{
	public class ConfigurationControlUnitManager : ManagerBase, IConfigurationControlUnitManager
	{
		private readonly IControlUnitManager _controlUnitManager;

		public ConfigurationControlUnitManager(IServiceEntityMapper mapper, IControlUnitManager controlUnitManager) : base(
			mapper)
		{
			_controlUnitManager = controlUnitManager;
		}

		/// <summary>
		/// Writes one "label: value" line per field, taking labels from localized resources, with
		/// the customer section first and the system section second. Each line ends with newLine,
		/// which defaults to CRLF. The builder itself is returned, so the caller can append to it
		/// or convert it.
		/// </summary>
		public StringBuilder GenerateEmailContent(InitialStartupWizardModel wizardModel, string newLine = "\r\n")
		{
			var ms = new StringBuilder();

			ms.Append(AppResources.InitialStartupForm1_CustomerInfoPage_Title + newLine);
			ms.Append(AppResources.InitialStartupForm1_CustomerInfoPage_ControlTitle_Name + ": " +
			          wizardModel.CustomerInformationName + newLine);
			ms.Append(AppResources.InitialStartupForm1_CustomerInfoPage_ControlTitle_Phone + ": " +
			          wizardModel.CustomerInformationPhone + newLine);
			ms.Append(AppResources.InitialStartupForm1_CustomerInfoPage_ControlTitle_Street + ": " +
			          wizardModel.CustomerInformationStreet + newLine);
			ms.Append(AppResources.InitialStartupForm1_CustomerInfoPage_ControlTitle_City + ": " +
			          wizardModel.CustomerInformationCity + newLine);
			ms.Append(AppResources.InitialStartupForm1_CustomerInfoPage_ControlTitle_ZipCode + ": " +
			          wizardModel.CustomerInformationZipCode + newLine);
			ms.Append(AppResources.InitialStartupForm1_CustomerInfoPage_ControlTitle_Country + ": " +
			          wizardModel.CustomerInformationCountry + newLine);
			// An empty line separates the customer section from the system section.
			ms.Append(newLine);
			ms.Append(AppResources.InitialStartupForm2_SystemDataConfigurationPage_Title + newLine);
			ms.Append(AppResources.InitialStartupForm2_SystemDataConfigurationPage_ControlTitle_SystemName + ": " +
			          wizardModel.SystemDataConfigurationSystemName + newLine);
			ms.Append(AppResources.InitialStartupForm2_SystemDataConfigurationPage_ControlTitle_Motor1Name + ": " +
			          wizardModel.SystemDataConfigurationMotor1Name + newLine);
			ms.Append(AppResources.InitialStartupForm2_SystemDataConfigurationPage_ControlTitle_Motor2Name + ": " +
			          wizardModel.SystemDataConfigurationMotor2Name + newLine);
			ms.Append(AppResources.InitialStartupForm2_SystemDataConfigurationPage_ControlTitle_SystemType + ": " +
			          wizardModel.SystemDataConfigurationSystemType.Humanize() + newLine);
			return ms;
		}

		/// <summary>
		/// Writes values into rootModel itself and returns that same instance in the tuple,
		/// together with every characteristic collected along the way.
		/// </summary>
		public Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToWizardModel(
			InitialStartupWizardModel rootModel, List<ParameterTExternalEntity> parameters)
		{
			var type = rootModel.GetType();
			var characteristics = new List<ParameterControlUnitCharacteristicExternalEntity>();

			// A null list is treated as empty, giving back the unchanged model and an empty
			// characteristics list.
			parameters = parameters ?? new List<ParameterTExternalEntity>();

			foreach (var parameter in parameters.Where(parameter =>
				parameter.IdCase == ExternalIdOneofCaseValue.ControlUnit && parameter.Value != null))
			{
				// The list gathered so far is passed in. A non-null characteristic is kept whether
				// or not any model property matches the parameter.
				var characteristic = _controlUnitManager.MapParameterControlUnitCharacteristic(parameter, characteristics);
				if (characteristic != null)
				{
					characteristics.Add(characteristic);
				}

				// A property matches when the first constructor argument of its
				// ControlUnitParamAttribute, cast to the parameter id enum, equals this
				// parameter's id. Parameters with no matching property are skipped after their
				// characteristic is recorded.
				var property = type.GetProperties().FirstOrDefault(p => p.CustomAttributes.Any(catt =>
				{
					if (catt.AttributeType == typeof(ControlUnitParamAttribute))
					{
						var attributeValue = catt.ConstructorArguments?[0].Value;
						return (ExternalControlUnitParameterIdValue) attributeValue == parameter.ControlUnit;
					}

					return false;
				}));

				if (property == null)
				{
					continue;
				}

				var attribute = (ControlUnitParamAttribute) property
					.GetCustomAttributes(typeof(ControlUnitParamAttribute)).FirstOrDefault();
				if (attribute != null && parameter.ControlUnit == attribute.ControlUnitParameterId)
				{
					var value = Mapper.Map<ValueTExternalModel>(parameter.Value);
					var scaling = Mapper.Map<ScalingTExternalModel>(parameter.Scaling);
					// The attribute converts the value using the mapped scaling. A null result
					// leaves the property's current value in place.
					var parameterValue = attribute.GetValue(parameter.IdCase, value, scaling);
					if (parameterValue != null)
					{
						property.SetValue(rootModel, parameterValue);
					}
				}
			}

			return new Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>>(rootModel,
				characteristics);
		}

		/// <summary>
		/// Each attributed property yields one parameter, in the order reflection returns the
		/// properties. The list is then cut into groups of at most two; for example, five
		/// properties give groups of 2, 2 and 1.
		/// </summary>
		public List<List<ParameterTExternalEntity>> MapWizardModelToParameters(InitialStartupWizardModel rootModel,
			List<ParameterControlUnitCharacteristicExternalEntity> characteristics)
		{
			#region Process

			// GetParameter returns a new entity on every path, so the null filter at the end drops
			// nothing.
			var properties = rootModel.GetType().GetProperties().Where(p => p.CustomAttributes.Any(catt =>
			{
				if (catt.AttributeType == typeof(ControlUnitParamAttribute))
				{
					return true;
				}

				return false;
			})).Select(property =>
				new
				{
					property,
					catt = (ControlUnitParamAttribute) property.GetCustomAttributes(typeof(ControlUnitParamAttribute))
						.FirstOrDefault()
				}).Where(c => c.catt != null).Select(c =>
				GetParameter(c.catt.ControlUnitParameterId, characteristics, c.catt.Type,
					c.property.GetValue(rootModel))).Where(parameter => parameter != null).ToList();

			#endregion

			#region Split to chunks

			var chunkSize = 2;

			var chunks = properties.ToList();
			// Integer division of the position by chunkSize picks the group: positions 0 and 1 go
			// to group 0, 2 and 3 to group 1, and 4 to group 2.
			var chunksList = chunks.Select((str, index) => new { str, index })
				.GroupBy(x => x.index / chunkSize)
				.Select(g => g.Select(x => x.str).ToList())
				.ToList();

			#endregion

			#region Finish

			return chunksList;

			#endregion
		}

		/// <summary>
		/// A null value gives a parameter with only its id and no Value. Strings become Text
		/// values. Any other type becomes a Number only when a characteristic exists for this id;
		/// otherwise Value stays null.
		/// </summary>
		private ParameterTExternalEntity GetParameter(ExternalControlUnitParameterIdValue controlUnit,
			List<ParameterControlUnitCharacteristicExternalEntity> characteristics, Type type, object value)
		{
			ValueTExternalEntity valueEntity = null;

			var characteristic = characteristics.FirstOrDefault(x => x.ControlUnit == controlUnit);

			if (value == null)
			{
				return new ParameterTExternalEntity
				{
					IdCase = ExternalIdOneofCaseValue.ControlUnit,
					ControlUnit = controlUnit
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
			else if (characteristic != null)
			{
				var valueNumber = 0L;
				// A bool becomes 0 or 1, and an enum becomes its numeric value.
				if (type == typeof(bool) || type.IsEnum)
				{
					valueNumber = Convert.ToInt64(value);
				}
				else if (type == typeof(double))
				{
					// Without scaling, or with a zero step, the double is converted directly;
					// Convert.ToInt64 rounds it to the nearest integer.
					if (characteristic.Scaling == null || characteristic.Scaling.Step == 0)
					{
						valueNumber = Convert.ToInt64(value);
					}
					else
					{
						// The value is stored as a count of steps. With a step of 0.1 and a value
						// of 2.5, the result is 2.5 / 0.1 = 25.
						var stepRounded = Math.Round(characteristic.Scaling.Step, 5);
						valueNumber = Convert.ToInt64(Convert.ToDouble(value) / stepRounded);
					}
				}
				else if (type == typeof(Int32))
				{
					// Types not handled by these branches keep a Number of 0.
					valueNumber = Convert.ToInt64(value);
				}

				valueEntity = new ValueTExternalEntity
				{
					Number = valueNumber,
					ValueCase = ExternalValueOneofCaseValue.Number
				};
			}

			return new ParameterTExternalEntity
			{
				IdCase = ExternalIdOneofCaseValue.ControlUnit,
				ControlUnit = controlUnit,
				Value = valueEntity
			};
		}
	}
}
