using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Api;

namespace Renraro.CommonSuplierItemsImporterExporter
{
    /// <summary>Reads the supplier identifiers of the organizations' identifier items.</summary>
    public static class OrganizationContainerHelper
    {
        /// <summary>
        /// Queries the standard items supplierIdentifierItemIds (items of the inContextOf base
        /// feature) for their value of the supplier-identifier feature.
        /// </summary>
        public static OrganizationContainer GetOrganizationContainer(ITable tableDal, IDbTransaction trans, ICache cache, ICFeature supplierIdentifierFeature,
            ICFeature inContextOfFeature, List<int> supplierIdentifierItemIds)
        {
            var identifiers = new Dictionary<int, string>();
            List<int> ids = supplierIdentifierItemIds.Distinct().ToList();
            if (ids.Count > 0)
            {
                var query = new XElement("Query",
                    new XElement("Select", new XElement("Feature", new XAttribute("id", supplierIdentifierFeature.ID))),
                    new XElement("From", new XAttribute("id", inContextOfFeature?.ID.ToString() ?? "*"), new XAttribute("repository", Repository.StandardItems)),
                    new XElement("Where", new XElement("Clause", new XAttribute("id", "ID"), new XAttribute("operator", "In"),
                        ids.Select(id => new XElement("Value", id)))));
                PTable pTable = tableDal.ExecuteQuery(new PXmlQuery(query), SecurityHandling.Off, trans);
                Feature feature = pTable.Columns.FirstOrDefault(f => f.ID == supplierIdentifierFeature.ID);
                foreach (PRow row in pTable.Rows)
                    identifiers[row.ItemID] = feature == null ? null : row.GetValue(feature)?.GetString(null);
            }
            return new OrganizationContainer(cache.Organizations, identifiers);
        }
    }
}
