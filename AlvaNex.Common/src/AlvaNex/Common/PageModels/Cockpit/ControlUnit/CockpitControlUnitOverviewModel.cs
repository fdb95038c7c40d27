using AlvaNex.Common.Enum;
using AlvaNex.Common.Enum.ControlUnit;

namespace AlvaNex.Common.PageModels.Cockpit.ControlUnit
{
    /// <summary>
    /// The part of the control unit's state shown on the cockpit overview tab; filled from a
    /// CockpitControlUnitRootModel by the mapper (same property names).
    /// </summary>
    public class CockpitControlUnitOverviewModel
    {
        public ControlUnitSystemFailureValue SystemFailure { get; set; }
        public ControlUnitSystemDoubleMotorValue SystemDoubleMotor { get; set; }
        public ControlUnitMotorModeValue MotorModeMotor0 { get; set; }
        public ControlUnitMotorModeValue MotorModeMotor1 { get; set; }
        public ControlUnitMotorStatusValue MotorStatusMotor0 { get; set; }
        public ControlUnitMotorStatusValue MotorStatusMotor1 { get; set; }
        public double MotorPhase1CurrentMotor0 { get; set; }
        public double MotorPhase1CurrentMotor1 { get; set; }
        public ControlUnitLevelActiveValue LevelActiveLevel { get; set; }
    }
}
