using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Represents a rendition of an image on a page.</summary>
	[Description("A rendition of a image on a page.")]
	[Category("Component")]
	internal class ImageLayer : Layer
	{
		#region Constructors

		internal		ImageLayer	( NIndirectObject inIndirectObject, ObjectSoup objects ) : 
			base ( inIndirectObject, objects ) {}
		#endregion

		#region Properties
		/// <summary>The <see cref="PixMap"/> containing the image data.</summary>
		/// <remarks>Null if the referenced object is not a PixMap or the layer is not associated with any objects.</remarks>
		[Category("Settings")]
		[Description("The PixMap containing the image data.")]
		public virtual PixMap		PixMap		{
			get { 
				// Reads the ID of the referenced XObject, then looks it up in the soup.
				int n = mIndirectObject.get_PropInt32 ( ObjectMethod.XObject, 0 );
				GC.KeepAlive(this);
				// With no soup, the ID cannot be resolved, so the result is null.
				IndirectObject o = mObjects == null ? null : mObjects[n];
				// Any object that is not a PixMap, including a missing one, gives null.
				return o is PixMap ? (PixMap) o : null; }}

		#endregion
		
		#region Implementation
		internal	static	new	ImageLayer[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			// IDs that do not map to an ImageLayer leave null entries in the array.
			return (ImageLayer[]) MakeArray<ImageLayer>( inIDs, inObjects );
		}
		#endregion
	}
}
