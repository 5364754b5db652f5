using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    /// <summary>Shared settings of the XML query and parameter parsing.</summary>
    public static class Statics
    {
        public const LoadOptions XDocumentLoadOptions = LoadOptions.None;
    }
}
