using System;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// <para>Represents a multistyled text object appearing on a page.</para>
	/// </summary>
	[System.ComponentModel.Description("A multistyled text object appearing on a page.")]
	[System.ComponentModel.Category("Component")]
	internal class TextLayer : Layer
	{
		internal TextLayer(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// The number of characters appearing on the page.
		/// </summary>
		[System.ComponentModel.Description("The number of characters appearing on the page.")]
		[System.ComponentModel.Category("Settings")]
		public int Characters
		{
			get
			{
				int pInt = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Characters, 0);
				// KeepAlive holds this wrapper reachable until the native read returns, so a
				// finalizer cannot release the underlying object mid-call.
				GC.KeepAlive(this);
				return pInt;
			}
		}

		/// <summary>
		/// The number of lines appearing on the page.
		/// </summary>
		[System.ComponentModel.Description("The number of lines appearing on the page.")]
		[System.ComponentModel.Category("Settings")]
		public int Lines
		{
			get
			{
				int pInt = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Lines, 0);
				GC.KeepAlive(this);
				return pInt;
			}
		}

		/// <summary>
		/// Whether the <see cref="Layer"/> was truncated
		/// </summary>
		[System.ComponentModel.Description("Whether the text had to be truncated.")]
		[System.ComponentModel.Category("Settings")]
		public bool Truncated
		{
			get
			{
				int pInt = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Truncated, 0);
				GC.KeepAlive(this);
				// Any nonzero value from the native property counts as truncated.
				return (0 != pInt);
			}
		}

		/// <summary>
		/// The previous TextLayer in the chain.
		/// </summary>
		[System.ComponentModel.Description("The previous text object in the text chain.")]
		[System.ComponentModel.Category("Settings")]
		public TextLayer Previous
		{
			get
			{
				// Without an object collection there is nothing to resolve the returned ID
				// against, so no chain link can be reported.
				if (mObjects == null)
				{
					return null;
				}
				int pInt = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Previous, 0);
				GC.KeepAlive(this);
				// The native side returns an object ID; the "as" cast yields null when that ID
				// does not resolve to a TextLayer.
				return mObjects[pInt] as TextLayer;
			}
		}

		/// <summary>
		/// The position at the end of the text.
		/// </summary>
		[System.ComponentModel.Description("Whether the text had to be truncated.")]
		[System.ComponentModel.Category("Settings")]
		public XPoint EndPos
		{
			get
			{
				// The end position comes back as a string and is parsed into an XPoint.
				string pString = mIndirectObject.get_PropString(WebAlvetor.ABCpdf8.Internal.ObjectMethod.EndPos, 0);
				GC.KeepAlive(this);
				return new XPoint(pString);
			}
		}

		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Each ID in inIDs becomes one TextLayer wrapper over the same collection.
			return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects);
		}
	}
}
