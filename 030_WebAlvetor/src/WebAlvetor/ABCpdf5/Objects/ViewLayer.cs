using System;
using System.ComponentModel;
using System.Security.Permissions;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Operations;
using WebAlvetor.ABCpdf8.Operations.Layout;

namespace WebAlvetor.ABCpdf5.Objects {
	/// <summary>
	/// The <c>%ViewLayer</c> object.
	/// </summary>
	/// <remarks>
	/// <note type="caution">
	/// Do not create a %ViewLayer object directly. Use the <see cref="WebAlvetor.ABCpdf8.Doc.SetViewLayer">Doc.SetViewLayer</see> method instead.
	/// </note>
	/// </remarks>
	[Description("A view onto a larger underlying graphic.")]
	[Category("Component")]
	internal class ViewLayer : Layer {

		#region constructors

		// unmanaged
		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects) {
		}

		#endregion

		#region properties
		//-------------------------------------
		/// <summary>
		/// Gets the entire visible width of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The entire visible width of the image.")]
		public virtual int ScrollWidth {
			get {
				// This is the full width of the underlying graphic, not only the part currently in
				// view.
				int width = mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0);
				GC.KeepAlive(this);
				return width;
			}
		}
		//-------------------------------------
		/// <summary>
		/// Gets the entire visible height of the image.
		/// </summary>
		[Description("The entire visible height of the image.")]
		[Category("Settings")]
		public virtual int ScrollHeight {
			get {
				// This is the full scroll height of the underlying graphic, not only the current
				// page.
				int height = mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0);
				GC.KeepAlive(this);
				return height;
			}
		}
		//-------------------------------------
		/// <summary>
		/// Gets the offset to the top of the current page.
		/// </summary>
		[Description("The offset to the top of the current page.")]
		[Category("Settings")]
		public virtual int PageOffset {
			get {
				// This is the distance from the top of the whole graphic to the top of the current
				// page's view.
				int top = mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0);
				GC.KeepAlive(this);
				return top;
			}
		}
		//-------------------------------------
		/// <summary>
		/// Gets the height of content on the current page.
		/// </summary>
		[Description("The height of content on the current page.")]
		[Category("Settings")]
		public virtual int PageHeight {
			get {
				// This is the height of the content that falls on the current page, which the last
				// page of a long graphic can make shorter than a full page.
				int height = mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0);
				GC.KeepAlive(this);
				return height;
			}
		}
		//-------------------------------------
		/// <summary>
		/// Gets whether the image has been truncated.
		/// </summary>
		[Description("Whether the image is truncated.")]
		[Category("Settings")]
		public virtual bool Truncated {
			get {
				// The native property is an integer flag, and any non-zero value means the graphic
				// was cut short.
				int truncated = mIndirectObject.get_PropInt32(ObjectMethod.Truncated, 0);
				GC.KeepAlive(this);
				return truncated != 0;
			}
		}
		#endregion

		/// <summary>
		/// Builds a typed ViewLayer wrapper for each ID in the given soup.
		/// </summary>
		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<ViewLayer>(inIDs, inObjects); }
	}

}
