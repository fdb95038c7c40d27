namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// An old pump the user can search for (master data row or replacement type of the market).
    /// </summary>
    public class MasterPumpReplacementEntity
    {
        public string Type { get; set; }
        public string Diameter { get; set; }
        public string Length { get; set; }
        public string Pressure { get; set; }
        public string Engine { get; set; }
    }
}
