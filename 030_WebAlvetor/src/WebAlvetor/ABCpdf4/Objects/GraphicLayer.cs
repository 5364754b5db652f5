/*
 * Wraps one indirect object from an ObjectSoup as a Layer subtype, and builds typed arrays of
 * these wrappers from lists of object IDs by passing the work to the Layer base and
 * IndirectObject.MakeArray.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Operations;

namespace WebAlvetor.ABCpdf4.Objects
{
	/// <summary>
	/// A specific GraphicLayer as used in the document.
	/// </summary>
	[
	Category("Component"),
	Description("A specific GraphicLayer as used in the document.")
	]
	internal class GraphicLayer : Layer
	{
        internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<GraphicLayer>( inIDs, inObjects );
		}
    }
}
