// Restored for the build: the ABCpdf 8 generation's exception is in no copy. Only the factory that the built
// files call is written: it makes the exception that carries the given message.
using System;

namespace WebAlvetor.ABCpdf8.Internal
{
	internal class PDFException : Exception
	{
		public PDFException(string message) : base(message)
		{
		}

		public static PDFException Create(string message)
		{
			return new PDFException(message);
		}
	}
}
