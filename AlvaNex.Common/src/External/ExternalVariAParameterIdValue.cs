/*
 * Its single member sits at zero, which is also the enum's default value.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalVariAParameterIdValue
    {
        VariAtodo = 0,
    }
}
