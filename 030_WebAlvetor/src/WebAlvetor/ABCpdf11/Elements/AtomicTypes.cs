using System;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Elements {
	#region AtomicTypes Enumeration
	/// <summary>
	/// Describes atomic types.
	/// </summary>
	[Flags]
	internal enum AtomicTypes {
		#region Enumerator Descriptions
		/// <summary>
		/// No definition.
		/// </summary>
		None = 0,
		/// <summary>
		/// Name atoms.
		/// </summary>
		Names = 1,
		/// <summary>
		/// String atoms.
		/// </summary>
		Strings = 2,
		/// <summary>
		/// Number atoms.
		/// </summary>
		Numbers = 4,
		/// <summary>
		/// Boolean atoms.
		/// </summary>
		Booleans = 8,
		#endregion
	}
	#endregion
}
