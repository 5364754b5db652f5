namespace Renraro.Queries.Xml
{
    /// <summary>The input kinds of named report parameters.</summary>
    public static class PARAMETERINPUT
    {
        public const string Languages = "Renraro.LookUp.Languages";
        public const string ImageResolution = "Renraro.LookUp.ImageResolution";

        /// <summary>The input kind of a named parameter; defaultInput when the name is not a known one.</summary>
        public static string FromId(string id, string defaultInput)
        {
            switch (id)
            {
                case "Languages": return Languages;
                case "ImageResolution": return ImageResolution;
                default: return defaultInput;
            }
        }
    }
}
