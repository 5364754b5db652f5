using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    /// <summary>
    /// Report parameters as given in XML: a root holding Parameters elements (or Parameter elements
    /// directly), by id.
    /// </summary>
    public class PXmlOutputParamsContainerList : Dictionary<string, PXmlOutputParameters>
    {
        public PXmlOutputParamsContainerList(XDocument parameters)
        {
            XElement root = parameters.Root;
            if (root == null)
                return;
            List<XElement> groups = root.Name.LocalName == "Parameters" ? new List<XElement> { root } : root.Elements("Parameters").ToList();
            foreach (XElement group in groups)
            {
                var item = new PXmlOutputParameters(group);
                this[item.Id + "#" + Count] = item;
            }
        }
    }
}
