/*
 * Typed wrapper for a PDF graphics state object. The IndirectObject base holds the native handle
 * and the owning soup, and MakeArray builds typed arrays from object IDs.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf4;

namespace WebAlvetor.ABCpdf4.Objects
{

	/// <summary>
	/// A prespecified graphics state.
	/// </summary>
	[
	Category("Component"),
	Description("A pre-specified graphics state.")
	]	
	internal class GraphicsState : IndirectObject
	{
		internal					GraphicsState		( NIndirectObject inIndirectObject,
																		  ObjectSoup			  objects )
									: base				( inIndirectObject, objects )
			{
			}

		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<GraphicsState>(inIDs, inObjects);
		}
	}

}
