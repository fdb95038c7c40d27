using AlvaNex.Common.Enum.External;

namespace AlvaNex.Common.PageModels.External
{
    /// <summary>
    /// A parameter value as read from a device: either text or a raw number, as ValueCase says.
    /// </summary>
    public class ValueTExternalModel
    {
        public string Text { get; set; }
        public long Number { get; set; }
        public ExternalValueOneofCaseValue ValueCase { get; set; }
    }
}
