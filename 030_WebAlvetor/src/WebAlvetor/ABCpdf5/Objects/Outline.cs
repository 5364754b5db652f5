using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// A top level PDF Bookmark Object.
	/// </summary>
	/// <remarks>
	/// The top level bookmark object represents the entire bookmark tree.
	/// </remarks>
	[Description("The top level outline item."), Category("Component")]
	internal class Outline : Bookmark
	{
		/// <summary>
		/// The top-level outline is handled as an ordinary bookmark built on the same indirect
		/// object and object soup.
		/// </summary>
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) { }
		/// <summary>
		/// Hides the base MakeArray so that callers get Outline instances rather than Bookmark
		/// instances.
		/// </summary>
		internal static new Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Outline>(inIDs, inObjects);
		}
	}
}
