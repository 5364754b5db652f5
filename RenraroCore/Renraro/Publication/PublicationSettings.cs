using System.Xml.Linq;

namespace Renraro.Publication
{
    /// <summary>What a publication holds and how it is written.</summary>
    public class PublicationSettings
    {
        public PublicationParameters Parameters { get; set; } = new PublicationParameters();

        /// <summary>The item query selecting the publication's content (null = the data type's items).</summary>
        public XDocument ContentQuery { get; set; }
    }
}
