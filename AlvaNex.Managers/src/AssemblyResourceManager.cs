/*
 * Reads one embedded resource, named by its full manifest name, from the assembly that holds
 * MainClass and returns all of its text.
 */
using System.IO;
using System.Reflection;
using AlvaNex.LocalData;

using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
    public class AssemblyResourceManager : IAssemblyResourceManager
    {
        public string GetResourceAsString(string filename)
        {
            var assembly = typeof(MainClass).GetTypeInfo().Assembly;

            // When no resource has this exact, case-sensitive name, the stream is null and the
            // StreamReader constructor throws ArgumentNullException rather than returning an empty
            // string.
            Stream stream = assembly.GetManifestResourceStream(filename);
            var content = string.Empty;

            using (var reader = new StreamReader(stream))
            {
                content = reader.ReadToEnd();
            }

            return content;
        }
    }
}
