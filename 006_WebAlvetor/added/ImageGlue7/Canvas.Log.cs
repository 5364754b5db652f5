using System;
using System.Globalization;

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
