/*
 * Declares a contract that returns a named resource's content as a string.
 */
namespace AlvaNex.Managers.Abstractions
{
    public interface IAssemblyResourceManager
    {
        string GetResourceAsString(string filename);
    }
}
