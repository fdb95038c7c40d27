using AlvaNex.Common.Enum.Pumps;

namespace AlvaNex.Common.PageModels.Cockpit.Pump.ModulA
{
    /// <summary>
    /// What the ModulA overview tab shows; mapped from CockpitPumpsModulARootModel by name.
    /// </summary>
    public class CockpitPumpsModulAOverviewModel
    {
        public PumpSystemStatusValue SystemStatus { get; set; }
        public PumpControlTypeValue ControlType { get; set; }
        public PumpTypeOfOperationValue TypeOfOperation { get; set; }
    }
}
