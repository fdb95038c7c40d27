namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// Product comment with its neutral Text and one text per language.
    /// </summary>
    public class ProductCommentEntity
    {
        public long CommentId { get; set; }
        public string Text { get; set; }
        public string EnTextValue { get; set; }
        public string DeTextValue { get; set; }
        public string ItTextValue { get; set; }
        public string FrTextValue { get; set; }
        public string NlTextValue { get; set; }
    }
}
