using System;

internal partial class ExportBase
{
	internal int ColumnCount { get; private set; }

	internal void dtv(int columns) { ColumnCount = columns; }

	internal int dtu() { throw new NotSupportedException("ExportBase.dtu (job value one) is shown in no copy"); }

	internal int dtt() { throw new NotSupportedException("ExportBase.dtt (job value two) is shown in no copy"); }
}
