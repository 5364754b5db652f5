using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Objects {
	/// <summary>
	/// Represents a font. A font describes the visual appearance,
	/// and design, of all of the characters in the font.
	/// </summary>
	[Category("Component"), Description("A specific font as used in the document.")]
	internal class FontObject : IndirectObject {
		internal FontObject( NIndirectObject inIndirectObject, ObjectSoup objects ) 
			: base( inIndirectObject, objects ) {
		}
		internal static FontObject[] MakeArray( int[] inIDs, ObjectSoup inObjects ) {
			return MakeArray<FontObject>( inIDs, inObjects );
		}
	}
	
	/// <summary>
	/// Represents a colorspace. A colorspace describes the interpretation of color codes outside the PDF document.
	/// </summary>
	[Category("Component"), Description("A color space.")]
	internal class ColorSpace : IndirectObject {
		internal ColorSpace( NIndirectObject inIndirectObject, ObjectSoup objects ) 
			: base( inIndirectObject, objects ) {
		}
		/// <summary>
		/// Gets, as a string, the type of colorspace.
		/// </summary>
		[Category("Settings"), Description("The type of color space.")]
		public virtual string Space {
			get {
				string s = mIndirectObject.get_PropString( ObjectMethod.Space, 0 );
				// GC.KeepAlive keeps this wrapper reachable until the native property read has
				// returned, so it cannot be collected while mIndirectObject is still in use.
				GC.KeepAlive( this );
				return s; 
			}
		}
		/// <summary>
		/// Gets, as a string, the name of the colorspace, if any.
		/// </summary>
		[Category("Settings"), Description("Any name associated with the color space.")]
		public virtual string Name {
			get {
				string s = mIndirectObject.get_PropString( ObjectMethod.Name, 0 );
				GC.KeepAlive( this );
				return s; 
			}
		}
		/// <summary>
		/// Gets the associated IccProfile (ICC Color Profile), if any.
		/// </summary>
		[Category("Settings"), Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile {
			get {
				// Without an object soup there is nothing to look the profile ID up in, so no
				// profile is reported.
				if ( mObjects == null ) return null;
				int objectID = mIndirectObject.get_PropInt32( ObjectMethod.ICCProfile, 0 );
				GC.KeepAlive( this );
				// The "as" cast yields null rather than throwing when the ID refers to an object
				// that is not an IccProfile.
				return mObjects[objectID] as IccProfile; 
			}
		}
		internal static ColorSpace[] MakeArray( int[] inIDs, ObjectSoup inObjects ) {
			return MakeArray<ColorSpace>( inIDs, inObjects );
		}
	}
}
