using System;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.External;

namespace AlvaNex.Common.Attributes
{
    /// <summary>
    /// Ties a model property to a VariA/VariA-E pump parameter id (first constructor argument,
    /// matched by the managers). Type is the property's CLR type; CanWrite marks values the wizard
    /// sends back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PumpVariAParamAttribute : Attribute
    {
        public PumpVariAParamAttribute(ExternalPumpVariAParameterIdValue variaAParameterId, Type type, bool canWrite = false)
        {
            VariaAParameterId = variaAParameterId;
            Type = type;
            CanWrite = canWrite;
        }

        public ExternalPumpVariAParameterIdValue VariaAParameterId { get; }

        public Type Type { get; }

        public bool CanWrite { get; }

        public object GetValue(ExternalIdOneofCaseValue idCase, ValueTExternalModel value, ScalingTExternalModel scaling)
        {
            return idCase == ExternalIdOneofCaseValue.VariA ? ParameterValueConverter.Convert(Type, value, scaling) : null;
        }
    }
}
