using System;

internal partial class ExportBase
{
	internal int ColumnCount { get; private set; }

	internal void SetColumnCount(int columns) { ColumnCount = columns; }

	internal int dtu() { throw new NotSupportedException("ExportBase.dtu (job value one) is not part of this build"); }

	internal int dtt() { throw new NotSupportedException("ExportBase.dtt (job value two) is not part of this build"); }
}
