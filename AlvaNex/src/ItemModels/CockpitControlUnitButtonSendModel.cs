using AlvaNex.Common.Enum.External;

namespace AlvaNex.ItemModels
{
    /// <summary>
    /// A pressed control-unit button: the parameter to write and the number written to it.
    /// </summary>
    public class CockpitControlUnitButtonSendModel
    {
        public ExternalControlUnitParameterIdValue ParameterId { get; set; }

        public long Value { get; set; }
    }
}
