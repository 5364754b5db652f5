using System;
using System.ComponentModel;
using System.Security.Permissions;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects {
	/// <summary>
	/// An image placed on a page.
	/// </summary>
	[Category("Component"),
	Description("A rendition of a image on a page.")]
	internal class ImageLayer : Layer {
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
		/// <summary>
		/// The PixMap containing the image data.
		/// </summary>
		[Category("Settings"),
		Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap {
			get {
				// This reads the object ID stored under the XObject property.
				int result = mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0);
				GC.KeepAlive(this);
				// Returns null when there is no object soup or when the object found for the ID is
				// not a PixMap.
				IndirectObject targetInfo = mObjects != null ? mObjects[result] : null;
				if(!(targetInfo is PixMap)) return null;
				return (PixMap)targetInfo;
			}
		}

		/// <summary>
		/// Convert array of obj IDs to array of objects.
		/// </summary>
		internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<ImageLayer>(inIDs, inObjects);
		}
	
	}
}
