/*
 * Common base of the export's exceptions, passing on the message.
 */
using System;

namespace Renraro.ExporterStandardItems
{
	public abstract class PExportBaseException : Exception
	{
		public PExportBaseException(string message)
			: base(message)
		{
		}
	}
}
