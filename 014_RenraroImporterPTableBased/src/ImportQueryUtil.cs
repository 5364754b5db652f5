/*
 * Builds XML query documents for the Pims query API, each with a Select, a From naming a feature
 * and repository, and an optional Where made of clauses. One finds the rows of one supplier whose
 * supplier-key feature is among given keys. One fetches exported feature values for given item
 * ids. One lists the selectable values of a feature. The methods only build and return the
 * documents and run nothing.
 */
using Renraro.Model;
using Renraro.Model.SupplierPortal;
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using Pims.Api.Queries;
using Renraro.Lib.Extensions;
using Renraro.Lib;
using Pims.Dal;

namespace Renraro.ImporterPTableBased
{
    public static class ImportQueryUtil
    {
        /// <summary>
        /// Selects only the supplier-key feature, without languages. It filters by a _SupplierId
        /// clause equal to supplierId and by an In clause with one Value element per supplier key,
        /// in the enumeration order of supplierKeys.
        /// </summary>
        public static XDocument GetQueryToGetItemIdsFromSupplierIdAndKeys(int supplierId, string baseFeature,
            string supplierKeyFeature, IEnumerable<string> supplierKeys)
        {

            var query =
                new XDocument(
                    new XElement("Query",
                        new XElement("Select",
                            new XAttribute("languages", "NoLanguage"),
                            new XElement("Feature", new XAttribute("id", supplierKeyFeature))
                        ),
                        new XElement("From",
                            new XAttribute("id", baseFeature),
                            new XAttribute("repository", Repository.EntityView)
                        ),
                        new XElement("Where",
                            new XElement("Clause",
                                new XAttribute("id", "_SupplierId"),
                                new XAttribute("operator", ClauseOperator.Equal),
                                new XAttribute("value", supplierId)
                            ),
                            new XElement("Clause",
                                new XAttribute("id", supplierKeyFeature),
                                new XAttribute("operator", ClauseOperator.In),
                                from sk in supplierKeys
                                select new XElement("Value", sk)
                            )
                        )
                    )
                );

            return query;
        }

        /// <summary>
        /// Selects the company's supplier identifier and supplier key features plus every feature
        /// of the Export view ("*"), from the company's product feature, restricted by an In clause
        /// on id.
        /// </summary>
        public static XDocument GetExposedFeaturesForSupplierItems(ICCompany company,
           IEnumerable<string> languages, IEnumerable<int> itemIds)
        {

            // An empty language list becomes "NoLanguage" and an empty id list becomes the single
            // id -1, so the Select and the In clause never come out empty; for example, no ids
            // gives one Value of -1.
            var langs = (languages != null && !languages.Any()) ? new List<string> { "NoLanguage" } : languages;
            var ids = (itemIds != null && !itemIds.Any()) ? new List<int> { -1 } : itemIds;
            var query =
                new XDocument(
                    new XElement("Query",
                        new XElement("Select",
                            new XAttribute("languages", String.Join(",", langs)),
                            new XElement("Feature", new XAttribute("id", company.SP_SupplierIdentifierFeature.Name)),
                            new XElement("Feature", new XAttribute("id", company.SP_SupplierKeyFeature.Name)),
                            new XElement("Feature",
                                new XAttribute("id", "*"),
                                new XAttribute("view", ConfigChoice.Export)
                            )
                        ),
                        new XElement("From",
                            new XAttribute("id", company.SP_ProductFeature.Name),
                            new XAttribute("repository", Repository.EntityView)
                        ),
                        new XElement("Where",
                            new XElement("Clause",
                                new XAttribute("id", "id"),
                                new XAttribute("operator", ClauseOperator.In),
                                from id in ids
                                select new XElement("Value", id)
                            )
                        )
                    )
                );

            return query;
        }

        /// <summary>
        /// Reads the Value feature of featureName from the Entity repository with no Where clause;
        /// a null language list falls back to "NoLanguage", otherwise the languages are
        /// comma-joined, e.g. en,de.
        /// </summary>
        public static XDocument GetAllSelectableValuesForFeatureNameLanguage(string featureName, List<string> languages)
        {
            var query = new XDocument(
                new XElement("Query",
                    new XElement("Select",
                        new XAttribute("languages",
                            languages != null ? String.Join(",", languages) : "NoLanguage"),
                        new XElement("Feature", new XAttribute("id", "Value"))
                    ),
                    new XElement("From",
                        new XAttribute("id", featureName),
                        new XAttribute("repository", Repository.Entity)
                    )
                )
            );

            return query;
        }
    }
}
