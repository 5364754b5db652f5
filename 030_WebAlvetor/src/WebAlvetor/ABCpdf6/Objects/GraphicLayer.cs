/*
 * Wraps a document layer object as a GraphicLayer; it adds no state or behaviour beyond what the
 * Layer base class holds.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf6;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// A specific GraphicLayer as used in the document.
	/// </summary>
	[Category("Component"), Description("A specific GraphicLayer as used in the document.")]
	internal class GraphicLayer : Layer
	{
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) { }

		/// <summary>
		/// Gives callers a GraphicLayer[] from object IDs by calling the generic MakeArray with
		/// GraphicLayer as the type argument.
		/// </summary>
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<GraphicLayer>(inIDs, inObjects);
		}
	}
}
