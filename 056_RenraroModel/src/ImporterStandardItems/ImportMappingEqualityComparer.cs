using System;
using System.Collections.Generic;
using Renraro.Utils;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Performs logical equality of <see cref="ImportMapping"/> (ie. <see cref="ImportMapping.ExcelHeader"/>, <see cref="ImportMapping.FeatureNameOrId"/>, <see cref="ImportMapping.Language"/>, <see cref="ImportMapping.ByValueOrItemId"/>, <see cref="ImportMapping.DoImport"/>)) and hash code calculations.
	/// </summary>
	public class ImportMappingEqualityComparer : IEqualityComparer<ImportMapping>
	{
		/// <summary>
		/// Determines whether the specified import mappings are equal. This happens if the <see cref="ImportMapping.ExcelHeader"/>, <see cref="ImportMapping.FeatureNameOrId"/>, <see cref="ImportMapping.Language"/>, <see cref="ImportMapping.ByValueOrItemId"/> and <see cref="ImportMapping.DoImport"/> of both import mappings match up, including a case-insensitive comparison when matching the excel header, name/id and language string.
		/// </summary>
		/// <param name="x">Import mapping to compare.</param>
		/// <param name="y">Import mapping to compare.</param>
		/// <returns>
		///  <c>true</c> if the specified import mappings are equal; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ImportMapping x, ImportMapping y)
		{
			// Unlike the usual comparer contract, null arguments throw instead of comparing, so
			// collections holding null mappings cannot use this comparer.
			if (x == null || y == null)
            {
                throw new ArgumentNullException();
            }
			// The three strings compare ordinal case-insensitively, so "da" and "DA" match; the
			// enum and flag must match exactly.
			return string.Equals(x.ExcelHeader, y.ExcelHeader, StringComparison.OrdinalIgnoreCase) &&
				   string.Equals(x.FeatureNameOrId, y.FeatureNameOrId, StringComparison.OrdinalIgnoreCase) &&
				   string.Equals(x.Language, y.Language, StringComparison.OrdinalIgnoreCase) &&
				   x.ByValueOrItemId == y.ByValueOrItemId &&
				   x.DoImport == y.DoImport;
		}

		/// <summary>
		/// Returns a hash code for the specified import mapping.
		/// </summary>
		/// <param name="o">The <see cref="ImportMapping"/> to act on.</param>
		/// <returns>
		/// A hash code for the specified import mapping.
		/// </returns>
		public int GetHashCode(ImportMapping o)
		{
			// Same as Equals, a null mapping throws rather than hashing to a fixed value.
			if (o == null)
            {
                throw new ArgumentNullException();
            }
			// Each string is hashed with the same ignore-case rule Equals uses, so mappings that
			// differ only in case get equal hashes.
			int
				excelHeaderHash = StringComparer.OrdinalIgnoreCase.GetHashCode(o.ExcelHeader),
				featureNameHash = StringComparer.OrdinalIgnoreCase.GetHashCode(o.FeatureNameOrId),
				languageHash = StringComparer.OrdinalIgnoreCase.GetHashCode(o.Language),
				byValueOrItemIdHash = o.ByValueOrItemId.GetHashCode(),
				doImportHash = o.DoImport.GetHashCode();
			return HashUtil.CombineHashCodes(new List<int> { excelHeaderHash, featureNameHash, languageHash, byValueOrItemIdHash, doImportHash });
		}
	}
}
