using System;
using System.ComponentModel;
using Internal = WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Objects
{

	/// <summary>
	/// A <c>ViewLayer</c> represents a viewport into a larger underlying graphic.
	/// </summary>
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]

	class ViewLayer : Layer
	{
		/// <summary>
		/// Only callable from within the assembly, and it wraps an existing indirect object from
		/// the soup.
		/// </summary>
		internal ViewLayer(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects)
		{
		}

		/// <summary>
		/// A read-only property which specifies the entire visible width
		/// of the underlying image.
		/// </summary>
		[Description("The entire visible width of the image.")]
		[Category("Settings")]
		public virtual int ScrollWidth
		{
			get
			{
				// Each get reads the value afresh from the underlying object. Nothing is cached
				// and there is no setter.
				int returned__ = mIndirectObject.get_PropInt32(Internal.ObjectMethod.ScrollWidth, 0);
				// Keeps this layer reachable until the read on mIndirectObject has returned.
				GC.KeepAlive(this);
				return returned__;
			}
		}
		/// <summary>
		/// A read-only property which specifies the entire visible height
		/// of the underlying image.
		/// </summary>
		[Description("The entire visible height of the image.")]
		[Category("Settings")]
		public virtual int ScrollHeight
		{
			get
			{
				int returned__ = mIndirectObject.get_PropInt32(Internal.ObjectMethod.ScrollHeight, 0);
				GC.KeepAlive(this);
				return returned__;
			}
		}

		/// <summary>
		/// The offset to the top of the current page.
		/// </summary>
		[Description("The offset to the top of the current page.")]
		[Category("Settings")]
		public virtual int PageOffset
		{
			get
			{
				int returned__ = mIndirectObject.get_PropInt32(Internal.ObjectMethod.PageOffset, 0);
				GC.KeepAlive(this);
				return returned__;
			}
		}

		/// <summary>
		/// The height of content on the current page.
		/// </summary>
		[Description("The height of content on the current page.")]
		[Category("Settings")]
		public virtual int PageHeight
		{
			get
			{
				int returned__ = mIndirectObject.get_PropInt32(Internal.ObjectMethod.PageHeight, 0);
				GC.KeepAlive(this);
				return returned__;
			}
		}

		/// <summary>
		/// Indicates if the image was truncated.
		/// </summary>
		[Description("Whether the image is truncated.")]
		[Category("Settings")]
		public virtual bool Truncated
		{
			get
			{
				int returned__ = mIndirectObject.get_PropInt32(Internal.ObjectMethod.Truncated, 0);
				GC.KeepAlive(this);
				// Any nonzero stored value counts as truncated.
				return returned__ != 0 ? true : false;
			}
		}

		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Builds ViewLayer wrappers for the given IDs through the shared generic helper.
			return MakeArray<ViewLayer>(inIDs, inObjects);
		}
	}
}
