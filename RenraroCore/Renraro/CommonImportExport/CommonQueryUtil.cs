using System.Collections.Generic;
using System.Xml.Linq;
using Pims.Api;
using Pims.Dal;

namespace Renraro.CommonImportExport
{
    /// <summary>Queries the importers and exporters share.</summary>
    public static class CommonQueryUtil
    {
        /// <summary>
        /// All items of the selectable feature's base feature (its selectable values) with their
        /// value of the feature, in the languages (none: language-invariant).
        /// </summary>
        public static XDocument GetAllSelectableValuesForFeatureLanguage(string featureName, ICFeature baseCFeature, List<string> languages)
        {
            return new XDocument(new XElement("Query",
                new XElement("Select", languages == null ? null : new XAttribute("languages", string.Join(",", languages)),
                    new XElement("Feature", new XAttribute("id", featureName))),
                new XElement("From", new XAttribute("id", baseCFeature.BaseFeatureID != 0 ? baseCFeature.BaseFeatureID : baseCFeature.ID), new XAttribute("repository", Repository.StandardItems))));
        }
    }
}
