namespace AlvaNex.Common.PageModels.Log.ControlUnit
{
    /// <summary>
    /// One control unit log entry: its id, when it appeared (Unix seconds) and the event it stands
    /// for (a control unit alarm, warning or failure value).
    /// </summary>
    public class ControlUnitLogModel
    {
        public long LogId { get; set; }
        public long AppearanceDateTime { get; set; }
        public System.Enum TypeValue { get; set; }
    }
}
