/*
 * Lists all values of any enum and maps each wizard unit to its label text from AppResources,
 * fetching the label anew on each call.
 */
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Common.Enum.External;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Providers
{
    public class EnumProvider : IEnumProvider
    {
        public List<T> PopulateList<T>() where T : struct, System.Enum
        {
            // Enum.GetValues sorts by underlying value, taken as unsigned, so the list follows
            // declaration order only when members are declared in ascending value.
            return System.Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        public string GetWizardUnitText(ExternalUnitTValue unit)
        {
            // Each listed unit maps to its own AppResources entry; Ampere's key reads UnitInA,
            // where the others read UnitsIn.
            switch (unit)
            {
                case ExternalUnitTValue.Ampere:
                    return AppResources.WizardForm_UnitInA;
                case ExternalUnitTValue.Miliampere:
                    return AppResources.WizardForm_UnitsInMilliampere;
                case ExternalUnitTValue.Seconds:
                    return AppResources.WizardForm_UnitsInSeconds;
                case ExternalUnitTValue.Days:
                    return AppResources.WizardForm_UnitsInDays;
                case ExternalUnitTValue.Meter:
                    return AppResources.WizardForm_UnitsInMeters;
                case ExternalUnitTValue.CubicMeterPerHour:
                    return AppResources.WizardForm_UnitsInm3h;
                case ExternalUnitTValue.Percent:
                    return AppResources.WizardForm_UnitsInPercent;
                default:
                    // Units without a case, including numbers cast from outside the enum, get an
                    // empty label rather than an exception.
                    return string.Empty;
            }
        }
    }
}
