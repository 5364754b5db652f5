using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    /// <summary>The parameters of one Parameters element.</summary>
    public class PXmlOutputParameters
    {
        public PXmlOutputParameters(XElement element)
        {
            Id = (string)element.Attribute("id") ?? "";
            Parameters = element.Elements("Parameter").Select(p => new PXmlOutputParameter(p)).ToList();
        }

        public string Id { get; }

        public List<PXmlOutputParameter> Parameters { get; }
    }
}
