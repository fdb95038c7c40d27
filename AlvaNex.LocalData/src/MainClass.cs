namespace AlvaNex.LocalData
{
    /// <summary>
    /// Marks the assembly that holds the bundled data files (AlvaNex.LocalData.Files.*).
    /// </summary>
    public class MainClass
    {
    }
}
