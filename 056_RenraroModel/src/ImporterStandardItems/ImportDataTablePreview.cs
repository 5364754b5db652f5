using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Utils;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// This is a read-only immutable preview of an <see cref="IDataTable"/>. It is produced by calling <see cref="IDataTable.GetPreview"/>.
	/// </summary>
	public class ImportDataTablePreview
	{
		/// <summary>
		///  The list is not sorted in any way, rather it reflects the container/backend/cache's inherent containment and order given through calls to e.g. <see cref="IImportDataTable.AddOrGetHeader"/>.
		/// </summary>
		public IEnumerable<ImportDataTablePreviewColumn> Columns { get; }
		/// <summary>
		/// List of all preview rows. If correctly created from a <see cref="IDataTable"/>, then all the rows in this list are the exact same rows as in the underlying <see cref="IDataTable"/>.
		/// </summary>
		public IEnumerable<ImportDataTablePreviewRow> Rows { get; }
		/// <summary>
		/// Count of the number of preview rows (aka. available rows) in this preview. A call to <see cref="GetPreview"/> doesn't necessarily return all rows in the underlying <see cref="IDataTable"/>. In such case, this count will tell how many rows could actually be returned. The preview is created by returning rows 1 to x from the table.
		/// </summary>
		public int PreviewRowCount { get; }
		/// <summary>
		/// Total count of rows in the table. If the count of available rows is equal to the total count of rows, then the entire table is visible/available in this preview.
		/// </summary>
		public int TotalRowCount { get; }
		
		/// <summary>
		/// Construct an immutable data table preview model.
		/// </summary>
		/// <param name="columns">List of column models.</param>
		/// <param name="rows">List of row models.</param>
		/// <param name="totalRowCount">Total count of rows from the underlying <see cref="IDataTable"/> (not just preview rows).</param>
		public ImportDataTablePreview(IEnumerable<ImportDataTablePreviewColumn> columns, IEnumerable<ImportDataTablePreviewRow> rows, int totalRowCount)
		{
			// The sequences are stored as given, not copied, so a lazy or mutable source can
			// change what Columns and Rows yield later.
			Columns = columns;
			Rows = rows;
			// Counts the rows once here; if rows is a lazy query it is also enumerated again on
			// every later read of Rows.
			PreviewRowCount = rows.Count();
			// Taken on trust from the caller; nothing checks that it is at least PreviewRowCount,
			// so a preview showing the full table has both counts equal.
			TotalRowCount = totalRowCount;
		}
	}
}
