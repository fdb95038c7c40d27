// Simulated devices of the phone stand-in: the set of peripherals the phone's radio can find.
using System.Collections.Generic;
using Plugin.BluetoothLE.Simulation;

namespace AlvaNex.Phone.Devices
{
    public static class SimulatedDevices
    {
        /// <summary>A control unit, a ModulA pump, a VariA-E pump and a Dismessa, for the host to add to its adapter.</summary>
        public static IReadOnlyList<SimulatedPeripheral> CreateAll() => new SimulatedPeripheral[]
        {
            new ControlUnitDevice(),
            new ModulADevice(),
            new VariADevice(),
            new DismessaDevice(),
        };
    }
}
