using System.Collections.Generic;
using System.Linq;
using Renraro.Utils;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Performs logical equality of <see cref="ImportDataTablePreviewRow"/> (ie. by comparing all the cells in each row: the two rows must have the same amount of cells and each column must also be the same (same index)) and hash code calculations.
	/// </summary>
	public class ImportDataTablePreviewRowEqualityComparer : IEqualityComparer<ImportDataTablePreviewRow>
	{
		private readonly ImportDataTablePreviewCellEqualityComparer _comparer = new ImportDataTablePreviewCellEqualityComparer();

		/// <summary>
		/// Determines whether the specified preview rows are equal. This happens when both of the following two conditions are true: 1) the two rows have exactly the same amount of cells; 2) the two cells given at the same position in each row (ie. the same index), must be equal.
		/// </summary>
		/// <param name="x">Preview row to compare.</param>
		/// <param name="y">Preview row to compare.</param>
		/// <returns>
		///  <c>true</c> if the specified preview rows are equal; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ImportDataTablePreviewRow x, ImportDataTablePreviewRow y)
		{
			// SequenceEqual already fails on differing lengths; this check only exits earlier.
			if (x.Cells.Count() != y.Cells.Count())
			{
				return false;
			}
			return x.Cells.SequenceEqual(y.Cells, _comparer);
		}

		/// <summary>
		/// Returns a hash code for the specified preview row.
		/// </summary>
		/// <param name="o">The <see cref="ImportDataTablePreviewRow"/> to act on.</param>
		/// <returns>
		/// A hash code for the specified preview row.
		/// </returns>
		public int GetHashCode(ImportDataTablePreviewRow o)
		{
			// Built from cell hashes only, in order, matching Equals, which compares cells by
			// position.
			return HashUtil.CombineHashCodes(o.Cells.Select(c=>_comparer.GetHashCode(c)));
		}
	}
}
