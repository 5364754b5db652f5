using System;

namespace Renraro
{
	/// <summary>
	/// Base of the product's validation exceptions: the message tells the user which rule the input breaks.
	/// </summary>
	public abstract class PValidationExceptionBase : Exception
	{
		protected PValidationExceptionBase(string message) : base(message)
		{
		}

		protected PValidationExceptionBase(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
