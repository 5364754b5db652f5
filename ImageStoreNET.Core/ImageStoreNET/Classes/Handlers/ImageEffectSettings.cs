using System.Collections.Generic;

namespace ImageStoreNET.Classes.Handlers
{
    /// <summary>Settings of the converter's built-in effects: the unsharp mask's radius, amount and threshold.</summary>
    public class ImageEffectSettings
    {
        public Dictionary<string, string> UnsharpMaskSettings { get; set; } = new Dictionary<string, string>
        {
            { "radius", "1" },
            { "amount", "150" },
            { "threshold", "5" }
        };
    }
}
