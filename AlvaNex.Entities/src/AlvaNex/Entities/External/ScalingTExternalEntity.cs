namespace AlvaNex.Entities.External
{
    /// <summary>
    /// Raw bounds of a number parameter; display value = raw value × Step.
    /// </summary>
    public class ScalingTExternalEntity
    {
        public long Max { get; set; }
        public long Min { get; set; }
        public double Step { get; set; }
    }
}
