using AlvaNex.Common.Enum.External;

namespace AlvaNex.ItemModels
{
    /// <summary>
    /// A cockpit button state to write to the VariA-E pump: the parameter and its number
    /// (1 pressed, 0 released).
    /// </summary>
    public class CockpitPumpVariAEButtonSendModel
    {
        public ExternalPumpVariAParameterIdValue ParameterId { get; set; }
        public long Value { get; set; }
    }
}
