using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.CommonImportExport;
using Renraro.ImporterCommon;
using Renraro.ImporterStandardItems;
using Renraro.Model;
using Invoker = Renraro.Import.Invoker;

namespace Renraro.ImporterSupplierItems
{
    /// <summary>
    /// Imports supplier items from a workbook and an assets zip through the staged import (see
    /// StagedItemsImporter), in the settings' culture (its two-letter name as data language),
    /// keyed by the supplier key feature of the base feature exposed to the supplier portal. The
    /// supplier-identifier column (the supplier portal's setting) is no value: it names the
    /// organization a new item belongs to, by the value its identifier item has. New items get
    /// the wanted status.
    /// </summary>
    public static class ImporterSupplierItems
    {
        public static Task ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelStream, Stream assetStream, ImportSupplierItemsSettings settings, Invoker invoker)
        {
            string language = settings.Culture?.TwoLetterISOLanguageName.ToUpperInvariant();
            var importer = new StagedItemsImporter(ImportKind.SupplierItems, sesInfo, settings, new StandardItemsTypesConverter(ImportDateFormat.yyyyMMdd, new NumberFormatParams(settings.Culture?.NumberFormat.NumberDecimalSeparator, settings.Culture?.NumberFormat.NumberGroupSeparator)),
                Repository.SupplierItems, Renraro.Model.ImporterStandardItems.OperatingMode.Normal, language, (Renraro.Invoker)Enum.Parse(typeof(Renraro.Invoker), invoker.ToString()), CancellationToken.None)
            {
                NewItemStatus = settings.WantedNewItemStatus
            };
            ICFeature baseFeature = sesInfo.Cache.Features.GetCFeatureByNameOrId(settings.BaseFeatureName);
            int? keyFeatureId = baseFeature == null ? null : sesInfo.Cache.SupplierPortalExposedBaseFeatures?.GetByBaseFeatureId(baseFeature.ID)?.KeyFeatureId;
            string keyColumnName = keyFeatureId.HasValue ? sesInfo.Cache.Features.GetByID(keyFeatureId.Value)?.Name : null;
            int? supplierIdentifierFeatureId = sesInfo.Cache.SupplierPortal?.Get()?.SupplierIdentifierFeatureId;
            ICFeature supplierIdentifierFeature = supplierIdentifierFeatureId.HasValue ? sesInfo.Cache.Features.GetByID(supplierIdentifierFeatureId.Value) : null;
            if (supplierIdentifierFeature != null)
            {
                importer.SupplierColumnName = supplierIdentifierFeature.Name;
                importer.GetSupplierIds = identifiers => readSupplierIds(sesInfo, settings.BaseFeatureName, supplierIdentifierFeature, identifiers.ToList());
            }
            importer.Import(excelStream, assetStream, keyColumnName, 1, 2);
            return Task.CompletedTask;
        }

        /// <summary>The organizations by supplier identifier: the value their identifier item (a standard item) has for the feature.</summary>
        private static Dictionary<string, int> readSupplierIds(ISesInfo sesInfo, string baseFeatureName, ICFeature supplierIdentifierFeature, List<string> identifiers)
        {
            var query = new XElement("Query",
                new XElement("Select", new XElement("Feature", new XAttribute("id", supplierIdentifierFeature.ID))),
                new XElement("From", new XAttribute("id", baseFeatureName), new XAttribute("repository", Repository.StandardItems)),
                new XElement("Where", new XElement("Clause", new XAttribute("id", supplierIdentifierFeature.ID), new XAttribute("operator", "In"), identifiers.Select(i => new XElement("Value", i)))));
            PTable identifierItems = sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(query), SecurityHandling.ReadAndWrite);
            var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (PRow row in identifierItems.Rows)
                if (sesInfo.Cache.Organizations?.GetBySupplierIdentifierItemId(row.ItemID)?.Id is int organizationId)
                    result[row.GetValue(identifierItems.Columns[0])?.GetString(null) ?? ""] = organizationId;
            return result;
        }
    }
}
