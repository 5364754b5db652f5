using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// A multistyled text object appearing on a page.
	/// </summary>
	[
	Description("A multistyled text object appearing on a page."),
	Category("Component")
	]
	internal class TextLayer : Layer
	{
		internal TextLayer(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// The number of characters appearing on the page.
		/// </summary>
		[
		Description("The number of characters appearing on the page."),
		Category("Settings")
		]
		public int Characters
		{
			get
			{
				int result = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Characters, 0);
				// Keeps the wrapper alive past the native read, so its finalizer cannot release
				// the native object in the middle of the call.
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The number of lines appearing on the page.
		/// </summary>
		[
		Description("The number of lines appearing on the page."),
		Category("Settings")
		]
		public int Lines
		{
			get
			{
				int result = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Lines, 0);
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Whether the text had to be truncated.
		/// </summary>
		[
		Description("Whether the text had to be truncated."),
		Category("Settings")
		]
		public bool Truncated
		{
			get
			{
				int result = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Truncated, 0);
				GC.KeepAlive(this);
				// The native value is an integer flag, and any nonzero value counts as truncated.
				return result != 0;
			}
		}

		/// <summary>
		/// The previous text object in the text chain.
		/// </summary>
		[
		Description("The previous text object in the text chain."),
		Category("Settings")
		]
		public TextLayer Previous
		{
			get
			{
				// Without a soup the ID cannot be resolved, so there is no previous layer to
				// return.
				if (mObjects == null)
				{
					return null;
				}
				int result = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Previous, 0);
				GC.KeepAlive(this);
				// The native call returns an object ID, which is looked up in the soup. The "as"
				// cast yields null when that ID is not a TextLayer.
				return mObjects[result] as TextLayer;
			}
		}

		/// <summary>
		/// The end coordinates of the text on completion.
		/// </summary>
		[
		Description("Whether the text had to be truncated."),
		Category("Settings")
		]
		public XPoint EndPos
		{
			get
			{
				// The end position comes back as a string, and XPoint parses it into coordinates.
				string result = mIndirectObject.get_PropString(WebAlvetor.ABCpdf8.Internal.ObjectMethod.EndPos, 0);
				GC.KeepAlive(this);
				return new XPoint(result);
			}
		}

		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<TextLayer>(inIDs, inObjects);
		}
	}
	/// <summary>
	/// A Pages node within the document.
	/// </summary>
	[
	Description("A Pages node within the document."),
	Category("Component")
	]
	internal class Pages : IndirectObject
	{

		internal Pages(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[
		Description("The parent of this node."),
		Category("Settings")
		]
		public Pages Parent
		{
			get
			{
				// Without a soup the parent ID cannot be resolved, so this returns null.
				if (mObjects == null)
				{
					return null;
				}
				int result = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Parent, 0);
				GC.KeepAlive(this);
				// The "as" cast yields null when the ID is missing or does not name a Pages node.
				return mObjects[result] as Pages;
			}
		}

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[
		Description("The number of visible pages under this node."),
		Category("Settings")
		]
		public int Count
		{
			get
			{
				int result = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Count, 0);
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Gets all the visible Page objects under this node.
		/// </summary>
		[
		Description("Gets all the visible Page objects under this node."),
		Category("Settings")
		]
		public Page[] GetPageArray()
		{
			// The native call returns a string of page IDs. It is converted to an int array and
			// each ID is resolved through the soup.
			string result = mIndirectObject.get_PropString(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Pages, 0);
			GC.KeepAlive(this);
			return Page.MakeArray(WebAlvetor.ABCpdf8.Internal.Utilities.StringToIntArray(result), mObjects);
		}

		internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Pages>(inIDs, inObjects);
		}
	}
}
