using System;

// Restored for the build: dtv(columns) / dtu() / dtt(), written from their callers in PageRenderer3 (the job's base is
// missing from every copy). FinishJob hands the renderer's column count to the job (dtv) before it runs the queued
// contexts: kept here as the job's column count. dtu()/dtt() are read only by GetJobValueOne/Two, which nothing calls,
// and no copy shows what they return: they refuse with NotSupportedException naming themselves.
internal partial class ExportBase
{
	internal int ColumnCount { get; private set; }

	internal void dtv(int columns) { ColumnCount = columns; }

	internal int dtu() { throw new NotSupportedException("ExportBase.dtu (job value one) is shown in no copy"); }

	internal int dtt() { throw new NotSupportedException("ExportBase.dtt (job value two) is shown in no copy"); }
}
