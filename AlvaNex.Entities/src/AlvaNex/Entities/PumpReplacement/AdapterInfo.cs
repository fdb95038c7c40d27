namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// One adapter needed to fit a product: its text, article number (0 = none) and count.
    /// </summary>
    public class AdapterInfo
    {
        public string Code { get; set; }
        public long ItemNumber { get; set; }
        public int NumberOfPieces { get; set; }
    }
}
