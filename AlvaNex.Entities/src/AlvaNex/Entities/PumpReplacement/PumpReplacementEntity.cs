namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// An old pump type of one market that has replacement products.
    /// </summary>
    public class PumpReplacementEntity
    {
        public string Type { get; set; }
        public string Diameter { get; set; }
        public string Pressure { get; set; }
        public string Length { get; set; }
        public string Engine { get; set; }
    }
}
