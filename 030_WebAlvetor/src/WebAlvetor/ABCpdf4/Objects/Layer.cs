/*
 * Wraps a native stream object as a layer whose bounds are read from the native side as a string
 * and parsed into a fresh, unowned XRect; MakeArray builds typed wrappers from a list of object
 * IDs.
 */
using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Objects {
[Category("Component"), Description("A layer of visible content.")]
internal class Layer : StreamObject {
	internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

//	rect

	[Category("Settings"), Description("The rect defining the bounds of the visible content.")]
	public XRect Rect {
		get {
			String ret = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
			GC.KeepAlive(this);
			return new XRect(ret);
		}
	}
	
#region object array

	internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
		return IndirectObject.MakeArray<Layer>(inIDs, inObjects);
	}
#endregion
}
}
