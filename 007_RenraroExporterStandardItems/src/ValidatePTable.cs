/*
 * Checks a PTable before export. It must come from the standard-items repository, localizable
 * columns need at least one language, and its non-null values must not exceed the standard-items
 * limit. The checks run in that order, and each failure throws a PExport exception.
 */
using System.Collections.Generic;
using System.Linq;
using Pims.Api;
using Pims.Api.Queries;
using Renraro.Model;
using Renraro.CommonImportExport;

namespace Renraro.ExporterStandardItems
{
	public static class ValidatePTable
	{
		public static void Validate(PTable pTable)
		{
			preValidate(pTable);
			validateColumns(pTable, pTable.Columns.Cultures.Languages.ToList());
			validateValues(pTable);
		}

		private static void preValidate(PTable pTable)
		{
			if (pTable.Repository != Repository.StandardItems)
			{
				throw new PExportCanOnlyExportFromStandardItemsRepository(string.Format("{0} can only export from {1}-repository.",
					                                                          nameof(ExporterStandardItems),
					                                                          Repository.StandardItems));
			}
		}
		
		private static void validateColumns(PTable pTable, List<string> languages)
		{
			// Only the first language is checked, and it must be non-empty when any column is
			// localizable.
			string primaryLanguage = languages.FirstOrDefault();
			
			foreach (IFeature feature in pTable.Columns)
			{
				throwIfFeatureLocalizableAndNoLanguagesForQuery(feature, primaryLanguage);
			}
		}

		private static void validateValues(PTable pTable)
		{
			// Counts every non-null value over all columns and all rows, so 3 columns by 4 rows
			// with two null values gives 10.
			int numberNonEmptyDataCells = 0;
			foreach (IFeature feature in pTable.Columns)
			{
				foreach (PRow pTableRow in pTable.Rows)
				{
					if (pTableRow.GetValue(feature) != null)
					{
						numberNonEmptyDataCells++;
					}
				}
			}

			// The limit is the repository's maximum number of imported values, and a count exactly
			// equal to it is still allowed.
			long maxAmount = CommonLimits.GetMax(Repository.StandardItems, MaxKind.NumberOfImportedValues);
			if (numberNonEmptyDataCells > maxAmount)
			{
				throw new PExportTooManyNonEmptyDataCells(
					"Too much data is exported. Max allowed number of values is " + maxAmount + ". Exported data has " +
					numberNonEmptyDataCells + " values.\r\n" +
					"Please reduce number of values in exported data");
			}
		}
		
		private static void throwIfFeatureLocalizableAndNoLanguagesForQuery(IFeature feature, string primaryLanguage)
		{
			if (feature.LocalizableValues && string.IsNullOrEmpty(primaryLanguage))
			{
				throw new PExportCantExportLocalizableFeatureWhenNoLanguages("Cannot export a localizable feature when no languages are selected.", feature.Name);
			}
		}
	}
}
