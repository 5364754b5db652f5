/*
 * Layer is a stream object that also has bounds. Rect reads them from the native object as a
 * string and parses it into an XRect, and SetRect writes them back through ObjectUtils.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Represents a layer of visible content.</summary>
	[Description("A layer of visible content.")]
	[Category("Component")]
	internal class Layer : StreamObject
	{
		#region Constructors
		internal Layer ( NIndirectObject inIndirectObject, ObjectSoup objects ) : base ( inIndirectObject, objects ) {}
		
		#endregion

		#region Properties
		/// <summary>The rect defining the bounds of the visible content.</summary>
		[Category("Settings")]
		[Description("The rect defining the bounds of the visible content.")]
		public XRect					Rect		{
			get {
				string s = mIndirectObject.get_PropString ( ObjectMethod.Rect, 0 );
				// Keeps this wrapper alive until the native call returns, so its finalizer cannot
				// delete mIndirectObject mid-call.
				GC.KeepAlive(this);
				return new XRect(s); }}
		
		internal void SetRect ( double x, double y, double w, double h )
		{
			ObjectUtils.SetRect ( mIndirectObject, x, y, w, h );
			GC.KeepAlive(this);
		}
		#endregion
		
		#region Make Methods
		internal	static	new	Layer[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			// The cast holds because MakeArray<Layer> allocates a Layer[]. IDs whose object is not
			// a Layer leave null entries.
			return (Layer[]) MakeArray<Layer>( inIDs, inObjects );
		}
		#endregion
	}
}
