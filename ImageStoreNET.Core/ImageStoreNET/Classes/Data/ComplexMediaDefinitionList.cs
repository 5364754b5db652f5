using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    [Serializable]
    public class ComplexMediaDefinitionList : List<ComplexMediaDefinition>
    {
        /// <summary>Null when no definition has the name.</summary>
        public ComplexMediaDefinition GetByNameIgnoreCase(string name)
        {
            return Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
