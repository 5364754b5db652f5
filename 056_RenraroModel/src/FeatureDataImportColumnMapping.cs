using Renraro.Localization;

namespace Renraro.Model
{
	/// <summary>
	/// How one column of a feature-data import is used; Index is zero-based in caption order.
	/// </summary>
	public class FeatureDataImportColumnMapping
	{
		public int Index;
		public string Caption;
		public FeatureDataImportColumnMapType MapType;
		public int FeatureId;
		public string Language;
		public SelectableFeatureValidationOption ValidationOption;
		public bool UseAsKey;

		public FeatureDataImportColumnMapping()
		{
		}

		public FeatureDataImportColumnMapping(int index, string caption)
		{
			Index = index;
			Caption = caption;
		}

		public void Validate(bool canChangeValidation)
		{
			if (MapType == FeatureDataImportColumnMapType.Feature && FeatureId <= 0)
				throw new FeatureDataImportColumnMappingException(LOC.TEXT(LOC.ID.feature_import_invalid_featureid));
		}
	}
}
