/*
 * Maps a native indirect object's four-character type tag to the matching managed wrapper, and
 * builds wrapped copies of native objects. Create switches once on the native Type and hands the
 * same native object and ObjectSoup to the selected constructor. Copy clones the native object and
 * then routes the clone through Create with a null ObjectSoup.
 */
using System;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Summary description for IndirectObjectFactory.
	/// </summary>
	internal static class IndirectObjectFactory
    {
		/// <summary>
		/// Many tags share one class: every tag whose case returns StreamObject gets the generic
		/// stream wrapper. Tags absent from the switch fall back to IndirectObject instead of
		/// failing, so a new wrapper type needs its own case added here.
		/// </summary>
		internal static IndirectObject Create(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			// The switch value is an integer in which the tag's four characters, as listed in the
			// trailing comments, occupy one byte each, first character highest.
			switch (inIndirectObject.Type)
			{
				case 0x63617461:	// 'cata'
					return new Catalog(inIndirectObject, inObjects);
				case 0x70616773:	// 'pags'
					return new Pages(inIndirectObject, inObjects);
				case 0x70616765:	// 'page'
					return new Page(inIndirectObject, inObjects);
				case 0x616e6e6f:	// 'anno'
					return new Annotation(inIndirectObject, inObjects);
				case 0x7374726d:	// 'strm'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x6f75746c:	// 'outl'
					return new Outline(inIndirectObject, inObjects);
				case 0x666f6e74:	// 'font'
					return new FontObject(inIndirectObject, inObjects);
				case 0x626f6f6b:	// 'book'
					return new Bookmark(inIndirectObject, inObjects);
				case 0x696d6167:	// 'imag'
					return new ImageLayer(inIndirectObject, inObjects);
				case 0x6a706567:	// 'jpeg'
					return new PixMap(inIndirectObject, inObjects);
				case 0x74657874:	// 'text'
					return new TextLayer(inIndirectObject, inObjects);
				case 0x6c696e65:	// 'line'
					return new GraphicLayer(inIndirectObject, inObjects);
				case 0x77656d66:	// 'wemf'
					return new ViewLayer(inIndirectObject, inObjects);
				case 0x63616374:	// 'cact'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x67726964:	// 'grid'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x77657073:	// 'weps'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x636f6c73:	// 'cols'
					return new ColorSpace(inIndirectObject, inObjects);
				case 0x69636370:	// 'iccp'
					return new IccProfile(inIndirectObject, inObjects);
				case 0x78726566:	// 'xref'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x67727374:	// 'grst'
					return new GraphicsState(inIndirectObject, inObjects);
				case 0x6f627374:	// 'obst'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x66786f62:	// 'fxob'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x74697061:	// 'tipa'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x73736861:	// 'ssha'
					return new StreamObject(inIndirectObject, inObjects);
				case 0x7366756e:	// 'sfun'
					return new StreamObject(inIndirectObject, inObjects);	
				// Any unmatched tag lands here and still gets a usable, though untyped, wrapper.
				default:
					return new IndirectObject(inIndirectObject, inObjects);
			}
		}

		internal static IndirectObject Copy(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject)
		{
			// The returned wrapper refers to this clone, not to the object that was passed in.
			WebAlvetor.ABCpdf8.Internal.NIndirectObject newNObject = inIndirectObject.Clone();
			// Passing null leaves the copy without an ObjectSoup. The class is chosen from the
			// clone's Type, as in any other Create call.
			IndirectObject newObject = Create(newNObject, null);

			return newObject;
		}
	}
}
