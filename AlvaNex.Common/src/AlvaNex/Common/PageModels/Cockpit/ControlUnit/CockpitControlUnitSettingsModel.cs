/*
 * Holds nine boolean command flags as bindable properties, each backed by its own private field.
 * Every setter goes through Prism's SetProperty, which stores the new value and raises
 * PropertyChanged only when the value actually changes. No flag depends on another, and nothing
 * here needs calls in a set order.
 */
namespace AlvaNex.Common.PageModels.Cockpit.ControlUnit
{
    public class CockpitControlUnitSettingsModel : Prism.Mvvm.BindableBase
    {
        private bool _cmdSystemConfirmAlarm;
        private bool _cmdSystemConfirmMaintenanceWarning;

        private bool _cmdM2MTestAlarmRelay;
        private bool _cmdM2MTestCustomRelay0;
        private bool _cmdM2MTestCustomRelay1;
        private bool _cmdM2MTestCustomRelay2;

        private bool _cmdHmiTestAlarmHorn;
        private bool _cmdHmiTestAlarmBuzzer;

        private bool _cmdStatisticReset;

        public bool CmdSystemConfirmAlarm
        {
            get => _cmdSystemConfirmAlarm;
            // SetProperty raises the notification under the caller's name. Setting true twice
            // therefore notifies only once, on the first change from false.
            set => SetProperty(ref _cmdSystemConfirmAlarm, value);
        }

        /// <summary>
        /// The property name differs from its field's name; bindings must use
        /// CmdSystemConfirmAlarmMaintenance.
        /// </summary>
        public bool CmdSystemConfirmAlarmMaintenance
        {
            get => _cmdSystemConfirmMaintenanceWarning;
            set => SetProperty(ref _cmdSystemConfirmMaintenanceWarning, value);
        }

        public bool CmdM2MTestAlarmRelay
        {
            get => _cmdM2MTestAlarmRelay;
            set => SetProperty(ref _cmdM2MTestAlarmRelay, value);
        }

        public bool CmdM2MTestCustomRelay0
        {
            get => _cmdM2MTestCustomRelay0;
            set => SetProperty(ref _cmdM2MTestCustomRelay0, value);
        }

        public bool CmdM2MTestCustomRelay1
        {
            get => _cmdM2MTestCustomRelay1;
            set => SetProperty(ref _cmdM2MTestCustomRelay1, value);
        }

        public bool CmdM2MTestCustomRelay2
        {
            get => _cmdM2MTestCustomRelay2;
            set => SetProperty(ref _cmdM2MTestCustomRelay2, value);
        }

        public bool CmdHmiTestAlarmHorn
        {
            get => _cmdHmiTestAlarmHorn;
            set => SetProperty(ref _cmdHmiTestAlarmHorn, value);
        }

        public bool CmdHmiTestAlarmBuzzer
        {
            get => _cmdHmiTestAlarmBuzzer;
            set => SetProperty(ref _cmdHmiTestAlarmBuzzer, value);
        }

        /// <summary>
        /// Like every flag here, it keeps its last set value; nothing in this class clears it.
        /// </summary>
        public bool CmdStatisticReset
        {
            get => _cmdStatisticReset;
            set => SetProperty(ref _cmdStatisticReset, value);
        }
    }
}
