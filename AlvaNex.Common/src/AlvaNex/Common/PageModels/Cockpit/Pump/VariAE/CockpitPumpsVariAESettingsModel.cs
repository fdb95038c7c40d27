using Prism.Mvvm;

namespace AlvaNex.Common.PageModels.Cockpit.Pump.VariAE
{
    /// <summary>
    /// Press state of the VariA-E settings tab's confirm-alarm button.
    /// </summary>
    public class CockpitPumpsVariAESettingsModel : BindableBase
    {
        private bool _cmdSystemConfirmAlarm;

        public bool CmdSystemConfirmAlarm
        {
            get => _cmdSystemConfirmAlarm;
            set => SetProperty(ref _cmdSystemConfirmAlarm, value);
        }
    }
}
