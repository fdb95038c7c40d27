/*
 * Gives callers one entry point for mapping raw parameter lists onto three wizard models: the
 * ModulA pump model, the VariA pump model and the initial startup model. Each method hands its
 * arguments unchanged to the injected manager for that model and returns its tuple as is. The
 * class keeps no state apart from those three managers.
 */
using System;
using System.Collections.Generic;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Entities.External;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
	/// <summary>
	/// Only the parameter-to-model direction is exposed here.
	/// </summary>
	public class ConfigurationManager : IConfigurationManager
	{
		private readonly IConfigurationControlUnitManager _configurationControlUnitManager;
		private readonly IConfigurationPumpModulAManager _configurationPumpModulAManager;
		private readonly IConfigurationPumpVariAManager _configurationPumpVariAManager;

		public ConfigurationManager(IConfigurationControlUnitManager configurationControlUnitManager,
			IConfigurationPumpModulAManager configurationPumpModulAManager,
			IConfigurationPumpVariAManager configurationPumpVariAManager)
		{
			_configurationControlUnitManager = configurationControlUnitManager;
			_configurationPumpModulAManager = configurationPumpModulAManager;
			_configurationPumpVariAManager = configurationPumpVariAManager;
		}

		/// <summary>
		/// Both the model and the characteristics come from the ModulA manager.
		/// </summary>
		public Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>>
			MapParametersToPumpConfigurationModulAWizardModel(PumpConfigurationModulAWizardModel rootModel,
				List<ParameterTExternalEntity> parameters)
		{
			return _configurationPumpModulAManager.MapParametersToWizardModel(rootModel, parameters);
		}

		/// <summary>
		/// Both the model and the characteristics come from the VariA manager.
		/// </summary>
		public Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>>
			MapParametersToPumpConfigurationVariAWizardModel(PumpConfigurationVariAWizardModel rootModel,
				List<ParameterTExternalEntity> parameters)
		{
			return _configurationPumpVariAManager.MapParametersToWizardModel(rootModel, parameters);
		}

		/// <summary>
		/// Handled by the control-unit manager, which fills rootModel itself and returns it
		/// together with the collected characteristics.
		/// </summary>
		public Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>>
			MapParametersToInitialStartupWizardModel(InitialStartupWizardModel rootModel,
				List<ParameterTExternalEntity> parameters)
		{
			return _configurationControlUnitManager.MapParametersToWizardModel(rootModel, parameters);
		}
	}
}
