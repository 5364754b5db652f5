using System.Xml.Linq;
using Pims.Api.Queries;

namespace Pims.Api.Reporting
{
    /// <summary>
    /// Finds the query of a publication's content: the items of the data type that hang under the
    /// catalog item (their parent), or the publication's own content query.
    /// </summary>
    public class StructuredPXmlSuperQueryFinder
    {
        public StructuredPXmlSuperQueryFinder(ISesInfo sesInfo, int catalogBaseTypeId, int dataBaseTypeId)
        {
            SesInfo = sesInfo;
            CatalogBaseTypeId = catalogBaseTypeId;
            DataBaseTypeId = dataBaseTypeId;
        }

        public ISesInfo SesInfo { get; }

        public int CatalogBaseTypeId { get; }

        public int DataBaseTypeId { get; }

        public PXmlQuery FindContentQuery(int catalogItemId, XDocument contentQuery)
        {
            if (contentQuery?.Root != null)
                return new PXmlQuery(contentQuery);
            return new PXmlQuery(new XDocument(
                new XElement("Query",
                    new XElement("Select", new XAttribute("languages", "*")),
                    new XElement("From", new XAttribute("id", DataBaseTypeId)),
                    new XElement("Where",
                        new XElement("Clause", new XAttribute("id", "parent"), new XAttribute("operator", "="), new XAttribute("value", catalogItemId))))));
        }
    }
}
