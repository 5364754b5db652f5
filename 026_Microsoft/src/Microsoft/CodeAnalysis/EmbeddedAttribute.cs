/*
 * Declares an internal, sealed marker attribute that carries no data.
 */
namespace Microsoft.CodeAnalysis
{
	using System;

	internal sealed class EmbeddedAttribute : System.Attribute
	{
		public EmbeddedAttribute() { }
	}
}
