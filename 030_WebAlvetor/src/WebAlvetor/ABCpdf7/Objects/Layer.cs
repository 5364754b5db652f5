/*
 * Wraps a stream object that carries a bounding rect. It reads the rect as an XRect, lets internal
 * code set it, and builds typed arrays of layers from object IDs.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <exclude />
	[Description("A layer of visible content."),	Category("Component")]
	internal class Layer : StreamObject
	{
		/// <exclude />
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <exclude />
		[Category("Settings"), Description("The rect defining the bounds of the visible content.")]
		public XRect Rect
		{
			get
			{
				string returnValue = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
				System.GC.KeepAlive(this);
				// A new XRect is parsed from the property string on each read, so changing the
				// returned value does not alter the layer. Use SetRect to change it.
				return new XRect(returnValue);
			}
		}

		internal void SetRect(double x, double y, double w, double h)
		{
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
			System.GC.KeepAlive(this);
		}

		/// <exclude />
		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Layer>(inIDs, inObjects);
		}
	}
}
