/*
 * Layer subtype that the object factory builds for the 'line' tag. It adds nothing beyond the base
 * Layer.
 */
using System.ComponentModel;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// GraphicLayer Class.
	/// </summary>
	[Description("A specific GraphicLayer as used in the document.")]
	[Category("Component")]
	internal class GraphicLayer : Layer
	{
		internal GraphicLayer(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
						
		/// <summary>
		/// Wraps each ID through the shared generic MakeArray helper.
		/// </summary>
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
			return MakeArray<GraphicLayer>(inIDs, inObjects);
		}
	}
}
