/*
 * A Layer subtype that adds no behaviour of its own; its MakeArray hides the inherited one with
 * new, so an ID list yields GraphicLayer wrappers instead of Layer ones.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
[Category("Component"), Description("A specific GraphicLayer as used in the document.")]
internal class GraphicLayer : Layer {
   internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
   #region StreamObject array
	internal static new GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
		return IndirectObject.MakeArray<GraphicLayer>(inIDs, inObjects);
	}
   #endregion
}
}
