/*
 * Exports the rows of a PTable to a DataTable with one column per feature and language, and can
 * also pack the binaries those rows reference into an in-memory zip. Every public entry point
 * calls exportPTableAndAssets. It validates the table, resolves supplier identifiers per
 * organization and collects binaries under distinct file names, then produces whichever outputs
 * the ExportKind flags select. The binary container is filled even for a table-only export,
 * because binary cells hold the assets' new file names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Renraro.Api;
using Renraro.CommonImportExport;
using Renraro.CommonSuplierItemsImporterExporter;
using Renraro.Model;
using Renraro.Model.CommonPTableImport;
using Renraro.Utils;
using Pims;
using Pims.Api;
using Pims.Dal;

namespace Renraro.ExporterSupplierItems
{
	public static class PTableToDataTable
	{
		/// <summary>
		/// The exportKind flags pick the outputs; an output that is not selected comes back null.
		/// </summary>
		public static void ExportPTable(ISesInfo sesInfo, PTable pTable, ExportKind exportKind, CultureInfo culture, out DataTable dataTable, out Stream zippedBinariesStream)
		{
			exportPTableAndAssets(sesInfo, pTable, culture, exportKind, out dataTable, out zippedBinariesStream);
		}

		public static void ExportPTableToDataTableAndAssets(ISesInfo sesInfo, PTable pTable, CultureInfo culture, out DataTable dataTable, out Stream zippedBinariesStream)
		{
			exportPTableAndAssets(sesInfo, pTable, culture, ExportKind.DataTable | ExportKind.ZippedBinariesStream, out dataTable, out zippedBinariesStream);
		}

		public static DataTable ExportPTableToDataTable(ISesInfo sesInfo, PTable pTable, CultureInfo culture)
		{
			DataTable dataTable;
			Stream zippedBinariesStream;
			exportPTableAndAssets(sesInfo, pTable, culture, ExportKind.DataTable, out dataTable, out zippedBinariesStream);
			return dataTable;
		}

		public static Stream ExportAssetsToZippedStream(ISesInfo sesInfo, PTable pTable, CultureInfo culture)
		{
			Stream zippedBinariesStream;
			DataTable dataTable;
			exportPTableAndAssets(sesInfo, pTable, culture, ExportKind.ZippedBinariesStream, out dataTable, out zippedBinariesStream);
			return zippedBinariesStream;
		}

		/// <summary>
		/// Validation runs first and yields the supplier ids in the table, from which the
		/// organization container is then built.
		/// </summary>
		private static void exportPTableAndAssets(ISesInfo sesInfo, PTable pTable, CultureInfo culture, ExportKind exportKind, out DataTable dataTable, out Stream zippedBinariesStream)
		{
			var cache = sesInfo.Cache;
			var tableDal = sesInfo.DAL.Table;

			var company = cache.Company;
			var supplierIdentifierFeature = company.SP_SupplierIdentifierFeature;
			var organizations = cache.Organizations;

			// Languages come from the table's columns, not from the culture argument. They decide
			// which localized columns are created and which localized binaries are collected.
			var languages = pTable.Columns.Cultures.Languages.ToList();

			List<int> supplierIds;
			ValidatePTable.Validate(company, organizations, pTable, culture, out supplierIds);

			OrganizationContainer organizationContainer;
			fillOrganizationContainer(tableDal, cache, supplierIdentifierFeature, supplierIds, out organizationContainer);

			BinaryContainer binaryContainer;
			// Filled before either output, because both the binary cell values and the zip entry
			// names read its new file names.
			fillBinaryContainer(company, pTable, languages, out binaryContainer);

			dataTable = doExportData(cache, pTable, culture, exportKind, company, languages, organizationContainer, binaryContainer);

			zippedBinariesStream = doGetZippedBinariesStream(sesInfo, pTable, exportKind, binaryContainer);
		}

		private static void fillOrganizationContainer(ITable tableDal, ICache cache, ICFeature supplierIdentifierFeature, List<int> supplierIds, out OrganizationContainer organizationContainer)
		{
			organizationContainer = OrganizationContainerHelper.GetOrganizationContainer(tableDal, cache, supplierIdentifierFeature, supplierIds);
		}

		/// <summary>
		/// Walks every cell of every binary column and registers each referenced file. Localizable
		/// features that are not select-valued are read once per table language. All other features
		/// are read once with language-invariant values; the single empty-string entry exists only
		/// to run the loop once.
		/// </summary>
		private static void fillBinaryContainer(ICCompany company, PTable pTable, List<string> languages, out BinaryContainer binaryContainer)
		{
			binaryContainer = new BinaryContainer();
			foreach (var feature in pTable.Columns)
			{
				foreach (var row in pTable.Rows)
				{
					var iValueBase = row.GetValue(feature);
					if (iValueBase != null)
					{
						if (feature.IsBinary)
						{
							var localizedFeature = feature.LocalizableValues && !feature.SelectValues;
							var realLanguages = localizedFeature ? languages : new List<string> { string.Empty };
							foreach (var language in realLanguages)
							{
								var singles = localizedFeature ? iValueBase.GetSingles(language) : iValueBase.GetSinglesLanguageInvariant();
								foreach (var single in singles)
								{
									var fileInformation = new FileInformation(single.BinaryID.Value, single.String, single.FileExtension, feature.Name);
									binaryContainer.Add(fileInformation);
								}
							}
						}
					}
				}
			}

			// Must run before any new name is read, because assignIValueBaseToCell and the zip
			// both depend on it.
			binaryContainer.FixBadFileNamesAndRemoveCollisions();
		}

		private static DataTable doExportData(ICache cache, PTable pTable, CultureInfo culture, ExportKind exportKind, ICCompany company, List<string> languages, OrganizationContainer organizationContainer, BinaryContainer binaryContainer)
		{
			DataTable dataTable = null;
			// ExportKind is treated as a bit set. The table is built only when its DataTable bit
			// is set; otherwise null is returned.
			if ((exportKind & ExportKind.DataTable) > 0)
			{
				DataColumnContainer dataColumnContainer;
				dataTable = createDataTable(cache, pTable, languages, out dataColumnContainer);
				exportRows(cache, pTable, dataTable, culture, dataColumnContainer, organizationContainer, binaryContainer);
			}
			return dataTable;
		}

		/// <summary>
		/// Marks whether a column's caption gets the comment prefix.
		/// </summary>
		private enum ReadOnly { Writable, ReadOnly }

		private static DataTable createDataTable(ICache cache, PTable pTable, List<string> languages, out DataColumnContainer dataColumnContainer)
		{

			var dataTable = new DataTable();
			dataColumnContainer = new DataColumnContainer();
			var company = cache.Company;

			var supplierIdentifierFeature = getFeatureFromCache(cache, company.SP_SupplierIdentifierFeature.Name, pTable.Columns.CacheLanguagesWanted);
			var supplierKeyFeature = getFeatureFromCache(cache, company.SP_SupplierKeyFeature.Name, pTable.Columns.CacheLanguagesWanted);
			// The identifier and key columns are added first so that they lead the table.
			addColumn(supplierIdentifierFeature, null, dataTable, ReadOnly.Writable, dataColumnContainer);
			addColumn(supplierKeyFeature, null, dataTable, ReadOnly.Writable, dataColumnContainer);

			var featuresToExport = getFeaturesToExport(company, pTable);
			var readOnlyFeatures = pTable.QueryOutputOptions.ReadOnlyFeatures;

			// Both names are skipped below because their columns were already added. Adding them
			// again would make DataColumnContainer.Add throw on the repeated key. The comparison
			// ignores case.
			var compoundKeyFeatures = new DistinctList<string>(StringComparer.OrdinalIgnoreCase) { company.SP_SupplierIdentifierFeature.Name, company.SP_SupplierKeyFeature.Name };
			foreach (var feature in featuresToExport.Where(f => !compoundKeyFeatures.Contains(f.Name)))
			{
				var readOnly = readOnlyFeatures.Contains(feature.Name) ? ReadOnly.ReadOnly : ReadOnly.Writable;
				// A non-localizable feature gets one column without a language. A localizable
				// select feature gets one column for the first table language, or none if there
				// are no languages. Any other localizable feature gets one column per language, so
				// languages en and de give it two columns.
				if (!feature.LocalizableValues)
				{
					addColumn(feature, null, dataTable, readOnly, dataColumnContainer);
				}
				else if (feature.SelectValues)
				{
					addColumn(feature, languages.FirstOrDefault(), dataTable, readOnly, dataColumnContainer);
				}
				else
				{
					foreach (var language in languages)
					{
						addColumn(feature, language, dataTable, readOnly, dataColumnContainer);
					}
				}
			}

			return dataTable;
		}

		private static Feature getFeatureFromCache(ICache cache, string featureName, List<string> langauges)
		{
			return new Feature(cache.Features.GetCFeatureByNameOrId(featureName), langauges);
		}

		private static List<Feature> getFeaturesToExport(ICCompany company, PTable pTable)
		{
			// Removes the company's product feature, matched by ID, from the exported columns.
			var featureList = new List<Feature>(pTable.Columns.Values.Where(f => (company.SP_ProductFeature.ID == f.ID) == false));
			return featureList;
		}

		/// <summary>
		/// The column name is the import-format header built from the feature and language.
		/// Read-only columns keep that name, but their caption gets
		/// ExportConstants.ColumnCommentPrefix. Columns are typed as object so a cell can hold
		/// either a raw value or a joined string.
		/// </summary>
		private static void addColumn(Feature feature, string language, DataTable dataTable, ReadOnly readOnly, DataColumnContainer dataColumnContainer)
		{
			var featureNameLanguage = new FeatureNameLanguageExt(feature.Name, language);
			var importColumnHeader = featureNameLanguage.ToImportColumnString();
			var dataColumn = dataTable.Columns.Add(importColumnHeader, typeof(object));
			dataColumn.Caption = readOnly == ReadOnly.ReadOnly ? ExportConstants.ColumnCommentPrefix + importColumnHeader : importColumnHeader;
			dataColumnContainer.Add(featureNameLanguage, new FeatureAndDataColumn(feature, dataColumn));
		}

		private static void exportRows(ICache cache, PTable pTable, DataTable dataTable, CultureInfo culture, DataColumnContainer dataColumnContainer, OrganizationContainer organizationContainer, BinaryContainer binaryContainer)
		{
			foreach (var pRow in pTable.Rows)
			{
				var dataRow = dataTable.NewRow();
				assignValues(cache, pRow, dataRow, culture, dataColumnContainer, organizationContainer, binaryContainer);
				dataTable.Rows.Add(dataRow);
			}
		}

		private static void assignValues(ICache cache, PRow pRow, DataRow dataRow, CultureInfo culture, DataColumnContainer dataColumnContainer, OrganizationContainer organizationContainer, BinaryContainer binaryContainer)
		{
			var supplierIdentifierFeature = cache.Company.SP_SupplierIdentifierFeature;
			foreach (var featureNameLanguage in dataColumnContainer)
			{
				var feature = dataColumnContainer[featureNameLanguage].Feature;
				if (feature != null)
				{
					var dataColumn = dataColumnContainer[featureNameLanguage].DataColumn;

					// The supplier identifier cell is taken from the row's organization through
					// the organization container, not from the row's own value.
					if (feature.ID == supplierIdentifierFeature.ID)
					{
						assignSupplierIdentifierToCell(cache, pRow, dataRow, dataColumn, organizationContainer);
					}
					else
					{
						assignIValueBaseToCell(pRow.GetValue(feature), feature, featureNameLanguage, dataRow, dataColumn, culture, binaryContainer);
					}
				}
			}
		}

		private static void assignSupplierIdentifierToCell(ICache cache, PRow pRow, DataRow dataRow, DataColumn dataColumn, OrganizationContainer organizationContainer)
		{
			var value = organizationContainer.GetSupplierIdentifier(pRow.SupplierId.Value);
			if (string.IsNullOrEmpty(value))
			{
				var organization = cache.Organizations.GetByID(pRow.SupplierId.Value);
				throw new PExportSupplierIdentifierIsEmptyOrItemDoesNotExist($"Supplier Identifier value on Organization {organization.Name} ({organization.Abbreviation}) is either empty or does not exist.");
			}

			dataRow[dataColumn] = value;
		}

		private static void assignIValueBaseToCell(IValueBase iValueBase, Feature feature, FeatureNameLanguage featureNameLanguage, DataRow dataRow, DataColumn dataColumn, CultureInfo culture, BinaryContainer binaryContainer)
		{
			if (iValueBase != null)
			{
				// A column with a language reads that language's values; a column without one
				// reads the language-invariant values.
				var singles = featureNameLanguage.HasLanguage ? iValueBase.GetSingles(featureNameLanguage.Language) : iValueBase.GetSinglesLanguageInvariant();

				// Binary features export each value's new file name; other features export the raw
				// Default value. The sequence is lazy, so each use below enumerates it again.
				var percistableValues = feature.IsBinary ? singles.Select(vs => (object)binaryContainer.GetNewFileName(vs.BinaryID.Value)) : singles.Select(vs => (object)vs.Default);
				// A single value is stored as it is and keeps its type. Several values are
				// converted with ToImportString in the given culture and joined with
				// MultiValueSeparator, so values 3 and 4 become "3", the separator, then "4". With
				// no values the cell keeps its DBNull default.
				if (percistableValues.Count() == 1)
				{
					dataRow[dataColumn] = percistableValues.First();
				}
				else if (singles.Count() > 1)
				{
					dataRow[dataColumn] = string.Join(CommonImportExportConstants.MultiValueSeparator, percistableValues.Select(v => ValueUtil.ToImportString(v, culture)));
				}
			}
		}

		private static Stream doGetZippedBinariesStream(ISesInfo sesInfo, PTable pTable, ExportKind exportKind, BinaryContainer binaryContainer)
		{
			Stream zippedBinariesStream = null;
			if ((exportKind & ExportKind.ZippedBinariesStream) > 0)
			{
				// The container is checked against the binary store before any binary data is
				// read.
				ValidatePTable.ValidateBinaryContainer(sesInfo.DAL.Binaries, pTable, binaryContainer);
				zippedBinariesStream = createZippedBinariesStream(sesInfo.DAL.Binaries, binaryContainer);
			}

			return zippedBinariesStream;
		}

		private static Stream createZippedBinariesStream(IBinaries binaries, BinaryContainer binaryContainer)
		{
			var ms = new MemoryStream();

			// leaveOpen keeps the MemoryStream usable after the archive is disposed; disposing the
			// archive is what writes the zip's central directory.
			using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, leaveOpen: true))
			{
				foreach (var fileInformation in binaryContainer)
				{
					var newFileName = fileInformation.NewFullFileName;
					var guid = fileInformation.Guid;
					var oneBinary = binaries.GetBinaryData(guid);

					// Each entry is named with the binary's new file name, which is the same name
					// the table cells show.
					using (var bw = new BinaryWriter(zip.CreateEntry(newFileName).Open()))
					{
						using (var sr = new BinaryReader(new MemoryStream(oneBinary.Data)))
						{
							// Copies the whole stored byte array into the entry.
							bw.Write(sr.ReadBytes((int)sr.BaseStream.Length));
						}
					}

					// The size is checked after every entry, so an oversized export stops as soon
					// as the written zip passes the limit instead of after all binaries are read.
					// At this point the length does not yet include the central directory written
					// on dispose.
					var maxCompressedSize = CommonLimits.GetMax(MaxKind.CompressedSizeOfAllAssets);
					if (ms.Length > maxCompressedSize)
					{
						throw new PExportedAssetFileBecomesTooLarge($"The zip file exported containing assets becomes too large. Max compressed size allowed for all assets exported {NumericUtils.GetNiceSizeString(maxCompressedSize)}.");
					}
				}
			}

			return ms;
		}

	}
}
