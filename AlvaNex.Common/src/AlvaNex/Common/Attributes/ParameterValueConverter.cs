using System;
using System.Globalization;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.External;

namespace AlvaNex.Common.Attributes
{
    /// <summary>
    /// Turns a device value into the CLR type a model property is declared with. Numbers are raw
    /// steps: doubles are scaled by the step (a missing or zero step counts as 1), while enums,
    /// bools, ints and longs take the raw number. A value that does not fit gives null.
    /// </summary>
    internal static class ParameterValueConverter
    {
        public static object Convert(Type type, ValueTExternalModel value, ScalingTExternalModel scaling)
        {
            if (value == null)
            {
                return null;
            }

            if (type == typeof(string))
            {
                if (value.ValueCase == ExternalValueOneofCaseValue.Text)
                {
                    return value.Text;
                }

                return value.ValueCase == ExternalValueOneofCaseValue.Number ? value.Number.ToString(CultureInfo.InvariantCulture) : null;
            }

            if (value.ValueCase != ExternalValueOneofCaseValue.Number)
            {
                return null;
            }

            var number = value.Number;
            if (type.IsEnum)
            {
                return System.Enum.ToObject(type, number);
            }

            if (type == typeof(bool))
            {
                return number != 0;
            }

            if (type == typeof(long))
            {
                return number;
            }

            if (type == typeof(int))
            {
                return (int)number;
            }

            if (type == typeof(double))
            {
                // The step is rounded to 5 decimals as on the write side, and so is the result,
                // e.g. 35 raw with step 0.1 gives 3.5.
                var step = scaling == null || scaling.Step == 0 ? 1d : Math.Round(scaling.Step, 5);
                return Math.Round(number * step, 5);
            }

            return null;
        }
    }
}
