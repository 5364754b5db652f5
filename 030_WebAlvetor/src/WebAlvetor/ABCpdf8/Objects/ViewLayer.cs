using System;
using System.ComponentModel;
using System.Drawing.Design;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Operations;

namespace WebAlvetor.ABCpdf8.Objects {
	/// <summary>
	/// A view onto a larger image.
	/// </summary>
	[Category("Component"), Description("A view onto a larger underlying graphic.")]
	internal class ViewLayer : Layer {
		/// <summary>
		/// Create a new ViewLayer object.
		/// NOTE: Internal use only.
		/// </summary>
		/// <param name="inIndirectObject"> The underlying indirect object.</param>
		/// <param name="objects"> The ObjectSoup containing inIndirectObject.</param>
		internal ViewLayer (NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects) {
		}

		/// <summary>
		/// Gets the content width.
		/// </summary>
		[Category("Settings"), Description("The content width of the image.")]
		public virtual int ContentWidth {
			get {
				// Each value is read from the underlying indirect object on every access and is
				// not cached here.
				int r = mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0);
				// Keeps this layer reachable until the read has returned, so it cannot be
				// collected while get_PropInt32 is still using mIndirectObject. The getters below
				// follow the same pattern and need this call after the read.
				GC.KeepAlive(this);
				return r;
			}
		}

		/// <summary>
		/// Gets the content height.
		/// </summary>
		[Category("Settings"), Description("The content height of the image.")]
		public virtual int ContentHeight {
			get {
				int r = mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0);
				GC.KeepAlive(this);
				return r;
			}
		}

		/// <summary>
		/// Gets the scroll width.
		/// </summary>
		[Category("Settings"), Description("The scroll width of the image.")]
		public virtual int ScrollWidth {
			get {
				int r = mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0);
				GC.KeepAlive(this);
				return r;
			}
		}

		/// <summary>
		/// Gets the scroll height.
		/// </summary>
		[Category("Settings"), Description("The scroll height of the image.")]
		public virtual int ScrollHeight {
			get {
				int r = mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0);
				GC.KeepAlive(this);
				return r;
			}
		}

		/// <summary>
		/// Gets the page offset.
		/// </summary>
		[Category("Settings"), Description("The offset to the top of the current page.")]
		public virtual int PageOffset {
			get {
				int r = mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0);
				GC.KeepAlive(this);
				return r;
			}
		}

		/// <summary>
		/// Gets the page width.
		/// </summary>
		[Category("Settings"), Description("The width of the content on the current page.")]
		public virtual int PageWidth {
			get {
				int r = mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0);
				GC.KeepAlive(this);
				return r;
			}
		}

		/// <summary>
		/// Gets the page height.
		/// </summary>
		[Category("Settings"), Description("The height of the content on the current page.")]
		public virtual int PageHeight {
			get {
				int r = mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0);
				GC.KeepAlive(this);
				return r;
			}
		}

		/// <summary>
		/// Gets whether the image is truncated or not.
		/// </summary>
		[Category("Settings"), Description("Whether the image is truncated.")]
		public virtual bool Truncated {
			get {
				int r = mIndirectObject.get_PropInt32(ObjectMethod.Truncated, 0);
				GC.KeepAlive(this);
				// The flag is stored as an integer, and any nonzero value counts as truncated.
				return r!=0;
			}
		}

		#region Internals---------------------------------------------------------------------------

		/// <summary>
		/// Create an array of ViewLayers from an array of PDF object identifiers
		/// NOTE: Internal use only.
		/// </summary>
		/// <param name="inIDs"> A list of PDF object identifiers.</param>
		/// <param name="inObjects"> The ObjectSoup containing inIDs.</param>
		/// <returns>An array of ViewLayers.</returns>
		internal static new ViewLayer[] MakeArray (int[] inIDs, ObjectSoup inObjects) {
			// new hides the inherited MakeArray so the result is typed ViewLayer[], and the
			// generic MakeArray does the work.
			return MakeArray<ViewLayer>(inIDs, inObjects);
		}
		#endregion
	}
}
