using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Model of a read-only row in a <see cref="IImportDataTable"/>. The list of contained cells is not sorted in any way, rather it reflects the container/cache's inherent containment and order given through calls to e.g. <see cref="IImportDataTable.AddOrGetHeader"/>.
	/// </summary>
	public class ImportDataTablePreviewRow
	{
		private readonly List<ImportDataTablePreviewColumnCellPair> _list;

		/// <summary>
		/// Create a new row model, with the specified columns and cells.
		/// </summary>
		/// <param name="columns">List of columns (the same column may be repeated any number of times in the list) that the cell is contained in (ordered by its index inside the row).</param>
		/// <param name="cells">List of cells that this row contains, with the first cell starting at the first element.</param>
		/// <exception cref="ArgumentException">Thrown when either the columns or cells is null, or when the two enumerables do not have the same count.</exception>
		public ImportDataTablePreviewRow(IEnumerable<ImportDataTablePreviewColumn> columns, IEnumerable<ImportDataTablePreviewCell> cells)
		{
			// A null check is needed first because Count() on a null sequence would throw.
			if (columns == null || cells == null)
			{
				throw new ArgumentException("Columns and Cells supplied for row may not be null");
			}
			// Zip would silently drop surplus items, so differing lengths are rejected up front;
			// e.g. 3 columns with 2 cells throw.
			if (columns.Count() != cells.Count())
			{
				throw new ArgumentException(string.Format("Column and Cell count must be the same. Column count was {0} while cell count was {1}",
					columns.Count(), cells.Count()));
			}

			// ToList materialises the pairs once, so the row no longer depends on later changes to
			// the source sequences.
			_list = columns.Zip(cells, (column, cell)=> new ImportDataTablePreviewColumnCellPair(column, cell)).ToList();
		}

		/// <summary>
		/// List of cells of this row, ordered by their column index.
		/// </summary>
		public IEnumerable<ImportDataTablePreviewCell> Cells
		{
			// Columns are kept in the pairs but only cells are exposed, so row equality and
			// hashing ignore the column side.
			get { return _list.Select(p => p.Cell); }
		}

		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			// string.Join never returns null, so the fallback never applies; an empty row gives
			// "".
			return string.Join(", ", Cells) ?? "";
		}
	}
}
