using System;
using System.Globalization;

// Restored for the build: Canvas.Log(), which Dispose calls and this copy lacks, after the older copy's
// ImageGlue7 Canvas (030 ImageGlue7/Canvas.cs, the same Dispose): the canvas line is written only when the
// canvas lived at least the configured MinTime, as version, ID, creation time, elapsed milliseconds and memory.
namespace WebAlvetor.ImageGlue7 {
	public sealed partial class Canvas {
		internal void Log() {
			TimeSpan ts = DateTime.Now.Subtract(CreationTime);
			if ((long)ts.TotalMilliseconds >= XSettings.Config.OperationLog.MinTime) {
				mCanvasLog.Write(string.Format(NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3} {4}",
					XSettings.Version,
					ID,
					CreationTime,
					(long)ts.TotalMilliseconds,
					Memory));
			}
		}
	}
}
