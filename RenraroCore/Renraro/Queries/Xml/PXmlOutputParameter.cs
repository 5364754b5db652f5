using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    /// <summary>One report parameter: &lt;Parameter id=".." input=".."&gt;&lt;Value&gt;..&lt;/Value&gt;...&lt;/Parameter&gt;.</summary>
    public class PXmlOutputParameter
    {
        public PXmlOutputParameter(XElement element)
        {
            Id = (string)element.Attribute("id") ?? "";
            Input = (string)element.Attribute("input") ?? "";
            Values = element.Elements("Value").Select(v => v.Value.Trim()).ToList();
        }

        public string Id { get; }

        public string Input { get; }

        public List<string> Values { get; }
    }
}
