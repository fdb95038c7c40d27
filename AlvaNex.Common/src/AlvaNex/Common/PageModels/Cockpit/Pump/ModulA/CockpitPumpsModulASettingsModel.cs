using Prism.Mvvm;

namespace AlvaNex.Common.PageModels.Cockpit.Pump.ModulA
{
    /// <summary>
    /// Press state of the ModulA settings tab's confirm-alarm button.
    /// </summary>
    public class CockpitPumpsModulASettingsModel : BindableBase
    {
        private bool _cmdSystemConfirmAlarm;

        public bool CmdSystemConfirmAlarm
        {
            get => _cmdSystemConfirmAlarm;
            set => SetProperty(ref _cmdSystemConfirmAlarm, value);
        }
    }
}
