using AlvaNex.Common.Enum.External;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// A parameter value: ValueCase tells whether Text or Number holds it.
    /// </summary>
    public class ValueTExternalEntity
    {
        public string Text { get; set; }
        public long Number { get; set; }
        public ExternalValueOneofCaseValue ValueCase { get; set; }
    }
}
