using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf6;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// A view onto a larger underlying graphic.
	/// </summary>
	[Category("Component"), Description("A view onto a larger underlying graphic.")]
	internal class ViewLayer : Layer
	{
		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) { }

		// properties =======
		/// <summary>
		/// The entire visible width of the image.
		/// </summary>
		[Category("Settings"), Description("The entire visible width of the image.")]
		public virtual int ScrollWidth {
			get {
				// Falls back to 0 when the property cannot be read, so callers cannot tell a
				// missing value from a real zero.
				int anOut = mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0);
				// Keeps this wrapper reachable until the native read has returned, so a finalizer
				// cannot release the underlying object while the call is still using it.
				GC.KeepAlive(this);
				return anOut;
			}
		}

		/// <summary>
		/// The entire visible height of the image.
		/// </summary>
		[Category("Settings"), Description("The entire visible height of the image.")]
		public virtual int ScrollHeight {
			get {
				int anOut = mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0);
				GC.KeepAlive(this);
				return anOut;
			}
		}

		/// <summary>
		/// The offset to the top of the current page.
		/// </summary>
		[Category("Settings"), Description("The offset to the top of the current page.")]
		public virtual int PageOffset {
			get {
				// With PageHeight, this marks which vertical slice of the full ScrollHeight the
				// current page shows.
				int anOut = mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0);
				GC.KeepAlive(this);
				return anOut;
			}
		}

		/// <summary>
		/// The height of content on the current page.
		/// </summary>
		[Category("Settings"), Description("The height of content on the current page.")]
		public virtual int PageHeight {
			get {
				int anOut = mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0);
				GC.KeepAlive(this);
				return anOut;
			}
		}

		/// <summary>
		/// Whether the image is truncated.
		/// </summary>
		[Category("Settings"), Description("Whether the image is truncated.")]
		public virtual bool Truncated {
			get {
				int anOut = mIndirectObject.get_PropInt32(ObjectMethod.Truncated, 0);
				GC.KeepAlive(this);
				// The native value is an integer flag; any nonzero value counts as truncated.
				return anOut != 0;
			}
		}

		/// <summary>
		/// Builds one ViewLayer wrapper per ID, sharing the given object soup.
		/// </summary>
		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<ViewLayer>(inIDs, inObjects);
		}
	}
}
