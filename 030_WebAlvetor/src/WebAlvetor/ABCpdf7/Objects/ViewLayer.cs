/*
 * Adds read-only integer metrics to a layer for a view onto larger content: content size, scroll
 * size, the current page's offset and size, and a truncation flag. Each property reads a fresh
 * value from the underlying indirect object at index 0 and stores nothing. A static helper builds
 * typed arrays from object IDs.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <exclude />
	[Description("A view onto a larger underlying graphic."),	Category("Component")]
	internal class ViewLayer : Layer
	{
		/// <exclude />
		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <exclude />
		[Description("The content width of the image."),	Category("Settings")]
		public virtual int ContentWidth
		{
			get
			{
				// Every getter calls GC.KeepAlive on this after the native read, so the wrapper
				// stays reachable until the read of its indirect object has finished.
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0);
				System.GC.KeepAlive(this);
				return returnValue;
			}
		}

		/// <exclude />
		[Category("Settings"),	Description("The content height of the image.")]
		public virtual int ContentHeight
		{
			get
			{
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0);
				System.GC.KeepAlive(this);
				return returnValue;
			}
		}

		/// <exclude />
		[Category("Settings"),	Description("The scroll width of the image.")]
		public virtual int ScrollWidth
		{
			get
			{
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0);
				System.GC.KeepAlive(this);
				return returnValue;
			}
		}

		/// <exclude />
		[Category("Settings"),	Description("The scroll height of the image.")]
		public virtual int ScrollHeight
		{
			get
			{
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0);
				System.GC.KeepAlive(this);
				return returnValue;
			}
		}

		/// <exclude />
		[Description("The offset to the top of the current page."),	Category("Settings")]
		public virtual int PageOffset
		{
			get
			{
				// Values are returned exactly as stored, with no unit conversion or bounds check.
				// Each one reflects the underlying object at the moment of the read.
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0);
				System.GC.KeepAlive(this);
				return returnValue;
			}
		}

		/// <exclude />
		[Description("The width of the content on the current page."),	Category("Settings")]
		public virtual int PageWidth
		{
			get
			{
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0);
				System.GC.KeepAlive(this);
				return returnValue;
			}
		}

		/// <exclude />
		[Category("Settings"), Description("The height of the content on the current page.")]
		public virtual int PageHeight
		{
			get
			{
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0);
				System.GC.KeepAlive(this);
				return returnValue;
			}
		}

		/// <exclude />
		[Category("Settings"), Description("Whether the image is truncated.")]
		public virtual bool Truncated
		{
			get
			{
				// The flag is stored as an integer, and any nonzero value reads as true, negatives
				// included.
				int returnValue = mIndirectObject.get_PropInt32(ObjectMethod.Truncated, 0);
				System.GC.KeepAlive(this);
				return returnValue != 0;
			}
		}

		/// <exclude />
		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Returns an array typed as ViewLayer, built by the shared generic helper from the
			// given IDs and object soup.
			return IndirectObject.MakeArray<ViewLayer> (inIDs, inObjects);
		}
	}
}
