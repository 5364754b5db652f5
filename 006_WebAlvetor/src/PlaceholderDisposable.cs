/*
 * Disposes the inherited canvas from either Dispose or the finalizer; Dispose then suppresses
 * finalization.
 */
using System;

	internal sealed class PlaceholderDisposable : RasterImageBase
	{
		#pragma warning disable 1591	// xml comments
        ~PlaceholderDisposable() { Dispose(); }
        public override void Dispose() { canvas.Dispose(); GC.SuppressFinalize(this); }
	}
