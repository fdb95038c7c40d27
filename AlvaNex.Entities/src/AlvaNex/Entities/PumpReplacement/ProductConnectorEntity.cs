namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// Connector (adapter) with its article number (0 = none), neutral Text and one text per
    /// language.
    /// </summary>
    public class ProductConnectorEntity
    {
        public string ConnectorId { get; set; }
        public long ProductNumber { get; set; }
        public string Text { get; set; }
        public string EnTextValue { get; set; }
        public string DeTextValue { get; set; }
        public string ItTextValue { get; set; }
        public string FrTextValue { get; set; }
        public string NlTextValue { get; set; }
    }
}
