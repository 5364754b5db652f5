using System.Collections.Generic;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Performs logical equality of <see cref="ImportDataTablePreviewCell"/> (ie. <see cref="ImportDataTablePreviewCell.Value"/>) and hash code calculations.
	/// </summary>
	public class ImportDataTablePreviewCellEqualityComparer : IEqualityComparer<ImportDataTablePreviewCell>
	{
		/// <summary>
		/// Determines whether the specified preview cells are equal. This happens if the <see cref="ImportDataTablePreviewCell.Value"/> of each preview cell are equal.
		/// </summary>
		/// <param name="x">Preview cell to compare.</param>
		/// <param name="y">Preview cell to compare.</param>
		/// <returns>
		///  <c>true</c> if the specified preview cells are equal; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ImportDataTablePreviewCell x, ImportDataTablePreviewCell y)
		{
			// Uses object.Equals, so boxed values of different types never match: int 1 and long 1
			// are unequal. A null cell argument throws.
			return Equals(x.Value, y.Value);
		}

		/// <summary>
		/// Returns a hash code for the specified preview cell.
		/// </summary>
		/// <param name="o">The <see cref="ImportDataTablePreviewCell"/> to act on.</param>
		/// <returns>
		/// A hash code for the specified preview cell.
		/// </returns>
		public int GetHashCode(ImportDataTablePreviewCell o)
		{
			// 31 is a fixed hash for a null value, so all null-valued cells share one bucket,
			// consistent with two null values being equal.
			return o.Value?.GetHashCode() ?? 31;
		}
	}
}
