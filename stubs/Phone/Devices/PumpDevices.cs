// Simulated devices of the phone stand-in: a ModulA pump and a VariA-E pump (standard service, modulA / variA ids).
using System;
using System.Linq;
using AlvaNex.Common.Enum.External;
using M = AlvaNex.Common.Enum.External.ExternalPumpModulAParameterIdValue;
using V = AlvaNex.Common.Enum.External.ExternalPumpVariAParameterIdValue;
using U = AlvaNex.Common.Enum.External.ExternalUnitTValue;
using L = AlvaNex.Common.Enum.External.ExternalLogTypeValue;

namespace AlvaNex.Phone.Devices
{
    /// <summary>Streams the ids the ModulA models bind (0-21, 24-29, 62, 63); the wizard's settings only when they change.</summary>
    public sealed class ModulADevice : StandardDevice
    {
        public ModulADevice(string name = "MODULA-D 02", string uuid = "5A1B0C00-0000-4000-8000-000000000002")
            : base(name, Guid.Parse(uuid), 2, ExternalComProfileValue.ModulA, Parameters, Logs, (int)M.CmdSystemConfirmAlarm, (int)M.CurrentAlarm,
                new[] { M.Time, M.ControlType, M.NominalValue, M.SignalOrigin, M.TypeOfOperation, M.KeyLock, M.PumpNumber }.Select(m => (int)m))
        {
        }

        private static readonly ParameterSpec[] Parameters =
        {
            Text(M.Pumptype, "ModulA-D 32-80"),
            Text(M.SwVersion, "3.2.0"),
            Text(M.SerialNumber, "MA2311-004512"),
            Text(M.ManufactureDate, "2023-11-20"),
            Number(M.Time, Now, 0, uint.MaxValue, 1, U.Seconds),
            Number(M.FlowRate, 42, 0, 200, 0.1, U.CubicMeterPerHour),
            Number(M.FlowHeight, 38, 0, 120, 0.1, U.Meter),
            Number(M.MediaTemperature, 21, -20, 110, 1, U.Celsius),
            Number(M.PowerOutput, 86, 0, 500, 1, U.Watt),
            Number(M.Speed, 2850, 0, 4000, 1, U.Pmin),
            Number(M.ControlType, 1, 0, 2),
            Number(M.NominalValue, 40, 5, 100, 0.1, U.Meter),
            Number(M.OperatingHours, 8760, 0, uint.MaxValue, 1, U.Hours),
            Number(M.ElectricalEnergy, 7530, 0, uint.MaxValue, 0.1, U.Kwh),
            Number(M.CurrentAlarm, 0, 0, 255),
            Number(M.CurrentWarning, 0, 0, 255),
            Number(M.RelayFunction, 6, 0, 255),
            Number(M.AdditionalModule, 0, 0, 255),
            Number(M.SignalOrigin, 0, 0, 3),
            Number(M.PowerLimitEn, 0, 0, 1),
            Number(M.TypeOfOperation, 0, 0, 1),
            Number(M.KeyLock, 0, 0, 1),
            Number(M.PumpNumber, 1, 1, 99),
            Number(M.DigIn1011, 254, 0, 255),
            Number(M.Switch1, 0, 0, 1),
            Number(M.Switch2, 1, 0, 1),
            Number(M.Switch3, 0, 0, 1),
            Number(M.PowerLimitMax, 800, 0, 1200, 0.1, U.CubicMeterPerHour),
            Number(M.SystemStatus, 0, 0, 255),
            Text(M.PumpVersionType, "ModulA-D 32-80 1x230V"),
        };

        private static readonly LogSpec[] Logs =
        {
            Log(4, L.Alarm, 20, 30),
            Log(17, L.Alarm, 5, 120),
            Log(2, L.Warning, 14, 10),
            Log(9, L.Warning, 2, 45),
        };
    }

    /// <summary>Streams the ids the VariA-E models bind (0-20, 23-30, 62); the wizard's settings only when they change.</summary>
    public sealed class VariADevice : StandardDevice
    {
        public VariADevice(string name = "VARIA-E 03", string uuid = "5A1B0C00-0000-4000-8000-000000000003")
            : base(name, Guid.Parse(uuid), 3, ExternalComProfileValue.VariA, Parameters, Logs, (int)V.CmdSystemConfirmAlarm, (int)V.CurrentAlarm,
                new[] { V.Time, V.ControlType, V.NominalValue, V.SignalOrigin, V.TypeOfOperation, V.KeyLock, V.PumpNumber }.Select(v => (int)v))
        {
        }

        private static readonly ParameterSpec[] Parameters =
        {
            Text(V.PumpType, "VariA-E 25-60"),
            Text(V.SwVersion, "1.7.3"),
            Text(V.SerialNumber, "VE2402-001876"),
            Text(V.ManufactureDate, "2024-02-07"),
            Number(V.Time, Now, 0, uint.MaxValue, 1, U.Seconds),
            Number(V.FlowRate, 25, 0, 100, 0.1, U.CubicMeterPerHour),
            Number(V.FlowHeight, 31, 0, 80, 0.1, U.Meter),
            Number(V.PowerOutput, 34, 0, 300, 1, U.Watt),
            Number(V.Speed, 2400, 0, 4000, 1, U.Pmin),
            Number(V.ControlType, 1, 0, 2),
            Number(V.NominalValue, 30, 5, 60, 0.1, U.Meter),
            Number(V.OperatingHours, 4380, 0, uint.MaxValue, 1, U.Hours),
            Number(V.ElectricalEnergy, 1490, 0, uint.MaxValue, 0.1, U.Kwh),
            Number(V.CurrentAlarm, 0, 0, 255),
            Number(V.CurrentWarning, 0, 0, 255),
            Number(V.Relay1, 1, 0, 255),
            Number(V.Relay2, 6, 0, 255),
            Number(V.AdditionalModule, 0, 0, 255),
            Number(V.SignalOrigin, 0, 0, 3),
            Number(V.TypeOfOperation, 0, 0, 1),
            Number(V.KeyLock, 0, 0, 1),
            Number(V.PumpNumber, 1, 1, 99),
            Number(V.DigIn1011, 254, 0, 255),
            Number(V.DigIn1015, 254, 0, 255),
            Number(V.DigIn1016, 254, 0, 255),
            Number(V.Switch1, 0, 0, 1),
            Number(V.Switch2, 1, 0, 1),
            Number(V.Switch3, 0, 0, 1),
            Number(V.Switch4, 0, 0, 1),
            Number(V.SystemStatus, 0, 0, 255),
        };

        private static readonly LogSpec[] Logs =
        {
            Log(11, L.Alarm, 25, 60),
            Log(3, L.Warning, 8, 20),
            Log(5, L.Warning, 3, 35),
        };
    }
}
