namespace AlvaNex.Common.PageModels.External
{
    /// <summary>
    /// Range of a numeric parameter in raw steps; the shown value is the raw number times Step.
    /// </summary>
    public class ScalingTExternalModel
    {
        public long Max { get; set; }
        public long Min { get; set; }
        public double Step { get; set; }
    }
}
