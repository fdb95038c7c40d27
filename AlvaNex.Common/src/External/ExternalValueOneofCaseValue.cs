/*
 * Says which value case is set: Text is 1, Number is 2, and None is zero.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalValueOneofCaseValue
    {
        None = 0,
        Text = 1,
        Number = 2,
    }
}
