// The ABCpdf 8 exception, made with the given message.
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
