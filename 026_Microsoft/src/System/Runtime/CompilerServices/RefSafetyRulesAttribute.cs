/*
 * Declares a module-level attribute that stores one integer version number.
 */
namespace System.Runtime.CompilerServices
{
	using System;


	/// <summary>
	/// Only one instance may be applied per module.
	/// </summary>
	[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	internal sealed class RefSafetyRulesAttribute : Attribute
	{
		public readonly int Version;

		public RefSafetyRulesAttribute(int version)
		{
			Version = version;
		}
	}
}
