using System.Collections.Generic;
using System.Linq;
using Renraro.Utils;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Performs logical equality of <see cref="ImportDataTablePreview"/> (ie. by comparing all the columns, all the rows, as well as the preview row count and total row count) and hash code calculations.
	/// </summary>
	public class ImportDataTablePreviewEqualityComparer : IEqualityComparer<ImportDataTablePreview>
	{
		/// <summary>
		/// Determines whether the specified preview tables are logically equal by comparing the preview row count, total row count as well as all the columns and all the rows. Columns and rows are compared in order; columns are matched by case-insensitive name and rows cell by cell.
		/// </summary>
		/// <param name="x">Preview table to compare.</param>
		/// <param name="y">Preview table to compare.</param>
		/// <returns>
		///  <c>true</c> if the specified preview tables are equal; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ImportDataTablePreview x, ImportDataTablePreview y)
		{
			// The cheap count checks come first so most unequal previews are rejected before
			// walking columns and rows.
			return x.PreviewRowCount == y.PreviewRowCount &&
				x.TotalRowCount == y.TotalRowCount &&
				// SequenceEqual keeps duplicate columns and rows, whereas a HashSet would collapse identical items.
				x.Columns.SequenceEqual(y.Columns, _columnComparer) && 
				x.Rows.SequenceEqual(y.Rows, _rowComparer);
		}

		/// <summary>
		/// Returns a hash code for the specified preview table. To calculate the hash code, a signature for the table is performed by logically looking at all the columns and rows and the counts (same way as done for <see cref="Equals"/>). This signature is then converted into an actual hash code.
		/// </summary>
		/// <param name="o">The <see cref="ImportDataTablePreview"/> to act on.</param>
		/// <returns>
		/// A hash code for the specified preview table.
		/// </returns>
		public int GetHashCode(ImportDataTablePreview o)
		{
			// Each part is hashed with the same comparers Equals uses, so tables that compare
			// equal also hash equal; every column and row is enumerated on each call.
			int
				columnHashCode = HashUtil.CombineHashCodes(o.Columns.Select(c => _columnComparer.GetHashCode(c))),
				rowHashCode = HashUtil.CombineHashCodes(o.Rows.Select(r => _rowComparer.GetHashCode(r))),
				previewRowCountHashCode = o.PreviewRowCount.GetHashCode(),
				totalRowCountHashCode = o.TotalRowCount.GetHashCode();

			// All four parts are combined into one value; whether the order of parts affects the
			// result depends on HashUtil.CombineHashCodes.
			return HashUtil.CombineHashCodes(new[] { columnHashCode, rowHashCode, previewRowCountHashCode, totalRowCountHashCode });
		}

		/// <summary>
		/// Field initialisers run before any method call, so both comparers are ready when Equals
		/// or GetHashCode runs.
		/// </summary>
		private readonly ImportDataTablePreviewColumnEqualityComparer _columnComparer = new ImportDataTablePreviewColumnEqualityComparer();
		private readonly ImportDataTablePreviewRowEqualityComparer _rowComparer = new ImportDataTablePreviewRowEqualityComparer();
	}
}
