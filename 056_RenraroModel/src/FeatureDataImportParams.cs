/*
 * Carries the settings of a feature data import and checks them before use. Validate stops at the
 * first failure and throws FeatureDataImportParamsException with a localized message. It requires
 * a positive FeatureId, a present SourceFile that passes its own Validate, declared values for the
 * four enum fields, and a first data row after the header row. Language, KeepFirstDuplicate,
 * NumberFormat and KeyColumnNumber are not checked here.
 */
using System;
using Renraro.Localization;
namespace Renraro.Model
{
	public class FeatureDataImportParams
	{
		public int FeatureId;
		public string Language;
		public BinaryFile SourceFile;
		public ImportOption Option;
		public SelectableFeatureValidationOption ValidationOption;
		public bool KeepFirstDuplicate;
		public ImportDateFormat DateFormat;
		public NumberFormatParams NumberFormat;
		public FeatureListOption FeatureListOption;
		public int HeaderRowNumber;
		public int FirstDataRowNumber;
		/// <summary>
		/// One-based position of the key column, as read by FeatureDataImportMappings; zero or less
		/// means no key column is checked there.
		/// </summary>
		public int KeyColumnNumber;
		/// <summary>
		/// Leaves every field at its default, so Validate rejects the object until at least
		/// FeatureId and SourceFile are set.
		/// </summary>
		public FeatureDataImportParams()
		{

		}
		public FeatureDataImportParams(int featureId, string language, BinaryFile sourceFile, ImportOption option, SelectableFeatureValidationOption validationOption, bool keepFirstDuplicate, ImportDateFormat dateFormat, NumberFormatParams numberFormat, FeatureListOption featureListOption, int headerRowNumber, int firstDataRowNumber, int keyColumnNumber)
		{
			FeatureId = featureId;
			Language = language;
			SourceFile = sourceFile;
			Option = option;
			ValidationOption = validationOption;
			KeepFirstDuplicate = keepFirstDuplicate;
			DateFormat = dateFormat;
			NumberFormat = numberFormat;
			FeatureListOption = featureListOption;
			HeaderRowNumber = headerRowNumber;
			FirstDataRowNumber = firstDataRowNumber;
			KeyColumnNumber = keyColumnNumber;
		}
		public void Validate()
		{
			if (FeatureId <= 0)
			{
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_invalid_featureid));
			}
			if (SourceFile == null)
			{
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_invalid_source_file));
			}
			SourceFile.Validate();
			if (!Enum.IsDefined(typeof(ImportOption), Option))
			{
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_invalid_paramenter, "Option"));
			}
			if (!Enum.IsDefined(typeof(SelectableFeatureValidationOption), ValidationOption))
			{
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_invalid_paramenter, "ValidationOption"));
			}
			if (!Enum.IsDefined(typeof(ImportDateFormat), DateFormat))
			{
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_invalid_paramenter, "DateFormat"));
			}
			if (!Enum.IsDefined(typeof(FeatureListOption), FeatureListOption))
			{
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_invalid_paramenter, "FeatureListOption"));
			}
			// Row order is checked only when both numbers are positive: header 1 with first data
			// row 1 throws, header 1 with data row 2 passes, and header 0 skips the check.
			if (HeaderRowNumber > 0 && FirstDataRowNumber > 0 && FirstDataRowNumber <= HeaderRowNumber)
			{
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_firstdatarow, FirstDataRowNumber));
			}
		}
	}
}
