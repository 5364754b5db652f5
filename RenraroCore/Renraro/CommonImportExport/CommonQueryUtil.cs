using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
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
        /// value of the feature, in the languages (none: language-invariant). The feature named is
        /// the selectable feature itself (given as baseCFeature too) or, for the importers, the
        /// base feature of the selectable values (baseCFeature then is the import's base).
        /// </summary>
        public static XDocument GetAllSelectableValuesForFeatureLanguage(string featureName, ICFeature baseCFeature, List<string> languages)
        {
            return new XDocument(new XElement("Query",
                new XElement("Select", languages == null ? null : new XAttribute("languages", string.Join(",", languages)),
                    new XElement("Feature", new XAttribute("id", featureName))),
                new XElement("From", string.Equals(featureName, baseCFeature.Name, System.StringComparison.OrdinalIgnoreCase)
                    ? new XAttribute("id", baseCFeature.BaseFeatureID != 0 ? baseCFeature.BaseFeatureID : baseCFeature.ID)
                    : new XAttribute("id", featureName), new XAttribute("repository", Repository.StandardItems))));
        }

        /// <summary>
        /// The selectable items of the base feature whose value (with an id designator: whose item
        /// id) is one of the base values, with their value in the languages.
        /// </summary>
        public static XDocument GetAllSelectableValuesForFeatureLanguageAndBaseValues(IFeatureBase baseFeature, List<string> languages, IdDesignator commonIdDesignator, List<ImportValue> baseValues, string importBaseFeatureName)
        {
            bool byId = commonIdDesignator == IdDesignator.HasIdDesignator;
            return new XDocument(new XElement("Query",
                new XElement("Select", languages == null || languages.Count == 0 ? null : new XAttribute("languages", string.Join(",", languages)),
                    new XElement("Feature", new XAttribute("id", baseFeature.Name))),
                new XElement("From", new XAttribute("id", baseFeature.BaseFeatureID != 0 ? baseFeature.BaseFeatureID : baseFeature.ID), new XAttribute("repository", Repository.StandardItems)),
                new XElement("Where", new XElement("Clause", new XAttribute("id", byId ? "ID" : baseFeature.Name), new XAttribute("operator", "In"),
                    baseValues.Select(v => new XElement("Value", byId ? v.Item.ToString(CultureInfo.InvariantCulture) : ValueSingle.ToDefaultText(v.Default)))))));
        }
    }
}
