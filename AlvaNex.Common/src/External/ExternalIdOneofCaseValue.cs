/*
 * Says which id case is set, 1 to 3; zero, None, means no case is set.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalIdOneofCaseValue
    {
        None = 0,
        ControlUnit = 1,
        ModulA = 2,
        VariA = 3,
    }
}
