using AlvaNex.Common.Enum.External;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Providers
{
    public class EnumProvider : IEnumProvider
    {
        public string GetWizardUnitText(ExternalUnitTValue unit)
        {
            return unit switch
            {
                ExternalUnitTValue.Ampere => AppResources.Label_UnitOfMeasurement_Ampere,
                ExternalUnitTValue.Miliampere => AppResources.Label_UnitOfMeasurement_Milliampere,
                ExternalUnitTValue.Seconds => AppResources.Label_UnitOfMeasurement_Seconds,
                ExternalUnitTValue.Days => AppResources.Label_UnitOfMeasurement_Days,
                ExternalUnitTValue.CubicMeterPerHour => AppResources.Label_UnitOfMeasurement_CubicMeterPerHour,
                ExternalUnitTValue.Watt => AppResources.Label_UnitOfMeasurement_Watt,
                ExternalUnitTValue.Meter => AppResources.Label_UnitOfMeasurement_Meter,
                ExternalUnitTValue.M3 => AppResources.Label_UnitOfMeasurement_CubicMeter,
                ExternalUnitTValue.Pmin => AppResources.Label_UnitOfMeasurement_PerMinute,
                ExternalUnitTValue.Kwh => AppResources.Label_UnitOfMeasurement_KiloWattHour,
                ExternalUnitTValue.Hours => AppResources.Label_UnitOfMeasurement_Hours,
                ExternalUnitTValue.Percent => AppResources.Label_UnitOfMeasurement_Percent,
                ExternalUnitTValue.Celsius => AppResources.Label_UnitOfMeasurement_Celsius,
                _ => string.Empty
            };
        }
    }
}
