namespace AlvaNex.Common.Utilities.Abstractions
{
    public interface ILocalRegionService
    {
        /// <summary>
        /// Two-letter region code of the phone, e.g. "CH".
        /// </summary>
        string GetLocalRegion();
    }
}
