using System.Xml.Linq;

namespace Renraro.Report
{
    /// <summary>A stored report: its name and its definition (an XML item query, Query root).</summary>
    public class Report
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public XDocument Definition { get; set; }
    }
}
