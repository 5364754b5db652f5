using System;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// Embed markup for files of one extension (Name); $URL$, $WIDTH$, $HEIGHT$ and $LOOP$ are
    /// filled in when a media property renders.
    /// </summary>
    [Serializable]
    public class ComplexMediaDefinition
    {
        public string Name { get; set; }

        public string MediaDefinition { get; set; }
    }
}
