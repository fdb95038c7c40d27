using System.Collections.Generic;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// Wraps a list of parameters, which starts empty rather than null.
    /// </summary>
    public class ParametersTExternalEntity
    {
        public List<ParameterTExternalEntity> Parameters { get; set; } = new List<ParameterTExternalEntity>();
    }
}
