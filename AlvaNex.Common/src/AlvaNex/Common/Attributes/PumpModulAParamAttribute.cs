using System;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.External;

namespace AlvaNex.Common.Attributes
{
    /// <summary>
    /// Ties a model property to a ModulA pump parameter id (first constructor argument, matched by
    /// the managers). Type is the property's CLR type; CanWrite marks values the wizard sends back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PumpModulAParamAttribute : Attribute
    {
        public PumpModulAParamAttribute(ExternalPumpModulAParameterIdValue modulAParameterId, Type type, bool canWrite = false)
        {
            ModulAParameterId = modulAParameterId;
            Type = type;
            CanWrite = canWrite;
        }

        public ExternalPumpModulAParameterIdValue ModulAParameterId { get; }

        public Type Type { get; }

        public bool CanWrite { get; }

        public object GetValue(ExternalIdOneofCaseValue idCase, ValueTExternalModel value, ScalingTExternalModel scaling)
        {
            return idCase == ExternalIdOneofCaseValue.ModulA ? ParameterValueConverter.Convert(Type, value, scaling) : null;
        }
    }
}
