using AlvaNex.Common.Enum.External;

namespace AlvaNex.Providers
{
    public interface IEnumProvider
    {
        /// <summary>
        /// The unit symbol shown next to a wizard value, e.g. "A" or "m³/h"; empty without a unit.
        /// </summary>
        string GetWizardUnitText(ExternalUnitTValue unit);
    }
}
