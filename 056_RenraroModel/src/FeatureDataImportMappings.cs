/*
 * Holds the column mappings of a feature data import together with its parameters and validates
 * them as one unit. One constructor builds a mapping per caption and flags the key column, and
 * another takes ready-made mappings. Validate checks the parameters, then each column, then the
 * key flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Localization;
namespace Renraro.Model
{
	public class FeatureDataImportMappings
	{
		public FeatureDataImportParams ImportParams;
		public bool CanChangeValidation;
		public List<FeatureDataImportColumnMapping> ColumnMappings = new List<FeatureDataImportColumnMapping> {};
		public FeatureDataImportMappings()
		{

		}
		public FeatureDataImportMappings(FeatureDataImportParams importParams, bool canChangeValidation, List<string> captions)
		{
			ImportParams = importParams;
			CanChangeValidation = canChangeValidation;
			// Mapping indexes are zero-based while KeyColumnNumber is one-based: with three
			// captions and KeyColumnNumber 2, the mapping at index 1 is flagged as key, and a
			// number outside 1..3 flags none.
			var index = 0;
			captions.ForEach(c => ColumnMappings.Add(new FeatureDataImportColumnMapping(index++, c)));
			if (importParams.KeyColumnNumber >= 1 && importParams.KeyColumnNumber <= captions.Count)
			{
				ColumnMappings[importParams.KeyColumnNumber - 1].UseAsKey = true;
			}
		}
		public FeatureDataImportMappings(FeatureDataImportParams importParams, bool canChangeValidation, List<FeatureDataImportColumnMapping> columnMappings)
		{
			ImportParams = importParams;
			CanChangeValidation = canChangeValidation;
			ColumnMappings = columnMappings;
		}
		public void Validate()
		{
			ImportParams.Validate();
			ColumnMappings.ForEach(c => c.Validate(CanChangeValidation));
			// When KeyColumnNumber is positive, the mapping whose Index is KeyColumnNumber - 1
			// must be flagged and no other may be; at zero or less the key flags are not checked.
			if (ImportParams.KeyColumnNumber > 0 && !ColumnMappings.Any(c => c.UseAsKey && c.Index == ImportParams.KeyColumnNumber - 1))
			{
				throw new FeatureDataImportMappingsException(LOC.TEXT(LOC.ID.feature_import_keycolumn_required));
			}
			if (ImportParams.KeyColumnNumber > 0 && ColumnMappings.Any(c => c.UseAsKey && c.Index != ImportParams.KeyColumnNumber - 1))
			{
				throw new FeatureDataImportMappingsException(LOC.TEXT(LOC.ID.feature_import_keycolumn_required));
			}
		}
	}
}
