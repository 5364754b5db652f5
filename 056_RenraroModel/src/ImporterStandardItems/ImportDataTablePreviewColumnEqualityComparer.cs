using System;
using System.Collections.Generic;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Performs logical equality of <see cref="ImportDataTablePreviewColumn"/> (ie. <see cref="ImportDataTablePreviewColumn.Name"/>) and hash code calculations.
	/// </summary>
	public class ImportDataTablePreviewColumnEqualityComparer : IEqualityComparer<ImportDataTablePreviewColumn>
	{
		/// <summary>
		/// Determines whether the specified preview columns are equal. This happens if the <see cref="ImportDataTablePreviewColumn.Name"/> are matching. A case-insensitive comparison is performed when matching the names.
		/// </summary>
		/// <param name="x">Preview column to compare.</param>
		/// <param name="y">Preview column to compare.</param>
		/// <returns>
		///  <c>true</c> if the specified preview columns are equal; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ImportDataTablePreviewColumn x, ImportDataTablePreviewColumn y)
		{
			// Ordinal case-insensitive, so "Price" and "PRICE" are the same column; both null
			// names are also equal.
			return string.Equals(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns a hash code for the specified preview column, based on the <see cref="ImportDataTablePreviewColumn.Name"/>.
		/// </summary>
		/// <param name="o">The <see cref="ImportDataTablePreviewColumn"/> to act on.</param>
		/// <returns>
		/// A hash code for the specified preview column.
		/// </returns>
		public int GetHashCode(ImportDataTablePreviewColumn o)
		{
			// Must use the same ordinal ignore-case rule as Equals so equal columns get equal
			// hashes; a null Name throws here.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(o.Name);
		}
	}
}
