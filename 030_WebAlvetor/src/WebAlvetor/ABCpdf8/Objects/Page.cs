/*
 * Wraps one native page object held in an ObjectSoup, exposing page settings, page-level
 * operations, and pass-through calls used by rendering, font decoding and content-stream
 * validation. Nearly every member forwards to mIndirectObject and then calls GC.KeepAlive on this
 * and on any wrapper whose native handle was passed, so those wrappers stay reachable until the
 * native call has returned. The five box properties each reuse one cached XRect, refilled in place
 * on every read, and Dispose releases those caches before the base dispose. Recolor and
 * VectorizeText require the page to belong to an ObjectSoup.
 */
using System;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Objects
{
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("A visible page within the document.")]
	internal class Page : IndirectObject
	{
		/// <summary>
		/// Cached rectangles, one per box kind, created on first read by the matching property and
		/// reused afterwards. Because each read writes into the same mRect, an XRect returned
		/// earlier changes when the property is read again.
		/// </summary>
		internal XRect mMediaBox, mCropBox, mTrimBox, mArtBox, mBleedBox;

		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		#region Properties
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The parent of this page.")]
		public Pages Parent
		{
			get
			{
				// A page outside any ObjectSoup has no parent to resolve, so null is returned
				// instead of reading the native property.
				if (mObjects == null)
				{
					return null;
				}

				int pg = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
				GC.KeepAlive(this);

				// The parent ID is looked up in the soup, and the "as" cast yields null if the
				// object with that ID is not a Pages.
				return mObjects[pg] as Pages;
			}
		}

		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation
		{
			get
			{
				// The value is passed through unchanged in both directions; nothing here checks
				// that it is a multiple of 90.
				int rotation = mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0);
				GC.KeepAlive(this);
				return rotation;
			}
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
				GC.KeepAlive(this);
			}
		}

		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The page number (one is the first page).")]
		public int PageNumber
		{
			get {
				// Returns 0 when the page is not attached to a Doc. Otherwise the document
				// resolves the number from this page's ID, and the document wrapper is kept alive
				// for that call.
				Doc doc = Doc;
				if (doc == null)
				{
					return 0;
				}
				int v = doc.mDoc.GetPageNumberByID(ID);
				GC.KeepAlive(doc);
				return v;
			}
		}
		#endregion

		#region Internal Methods and Properties
		internal XRect MediaBox
		{
			get
			{
				// The cached rectangle is created once and then refilled by the native call on
				// every read.
				if (mMediaBox == null)
				{
					mMediaBox = new XRect();
				}
				bool got = mIndirectObject.get_MediaBox(mMediaBox.mRect);
				GC.KeepAlive(this);
				// When the native side reports no box, null is returned but the cached XRect is
				// kept and reused on the next read. The other box properties below follow the same
				// pattern.
				if (!got)
				{
					return null;
				}
				return mMediaBox;
			}
		}
		internal XRect CropBox
		{
			get
			{
				if (mCropBox == null)
				{
					mCropBox = new XRect();
				}
				bool got = mIndirectObject.get_CropBox(mCropBox.mRect);
				GC.KeepAlive(this);
				if (!got)
				{
					return null;
				}
				return mCropBox;
			}
		}
		internal XRect TrimBox
		{
			get
			{
				if (mTrimBox == null)
				{
					mTrimBox = new XRect();
				}
				bool got = mIndirectObject.get_TrimBox(mTrimBox.mRect);
				GC.KeepAlive(this);
				if (!got)
				{
					return null;
				}
				return mTrimBox;
			}
		}
		internal XRect ArtBox
		{
			get
			{
				if (mArtBox == null)
				{
					mArtBox = new XRect();
				}
				bool got = mIndirectObject.get_ArtBox(mArtBox.mRect);
				GC.KeepAlive(this);
				if (!got)
				{
					return null;
				}
				return mArtBox;
			}
		}
		internal XRect BleedBox
		{
			get
			{
				if (mBleedBox == null)
				{
					mBleedBox = new XRect();
				}
				bool got = mIndirectObject.get_BleedBox(mBleedBox.mRect);
				GC.KeepAlive(this);
				if (!got)
				{
					return null;
				}
				return mBleedBox;
			}
		}

		internal double UserUnit
		{
			get
			{
				double value = mIndirectObject.UserUnit;
				GC.KeepAlive(this);
				return value;
			}
		}
		
		#endregion

		#region Methods
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject layer)
		{
			// A null layer is ignored. The detach goes through the owning document's SetInfo,
			// keyed by this page's ID with the layer's ID as the value.
			if (layer != null)
			{
				Doc.SetInfo(this.ID, "Detach", layer.ID);
			}
		}

		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations()
		{
			string str = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			// The native side returns the separation names as one comma-separated escaped string,
			// which is split and unescaped into the array.
			return Utilities.UnescapeStringToStringArray(str, ",");
		}

		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers()
		{
			string str = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			// The native side returns a string of object IDs, which is parsed into integers and
			// resolved against the soup into StreamObject wrappers. GetAnnotations does the same
			// for annotations.
			return StreamObject.MakeArray(Utilities.StringToIntArray(str), mObjects);
		}
		
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations()
		{
			string str = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(str), mObjects);
		}

		[System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			int[] undef;
			// Passing false means no pixmap ID list is requested, so the out value is always null
			// and is discarded.
			Recolor(newSpace, convertAnnotations, false,  out undef);
		}

		[System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			int[] recoloredPixMapIDs;
			Recolor(newSpace, convertAnnotations, true,  out recoloredPixMapIDs);
			// Requests the IDs of the recolored pixmaps and resolves them against this page's
			// soup.
			recoloredPixMaps = PixMap.MakeArray(recoloredPixMapIDs, mObjects);
		}

		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs,  out int[] recoloredPixMapIDs)
		{
			if (mObjects == null)
			{
				throw PDFException.Create("Page does not exist within an ObjectSoup.");
			}
			// The native method receives newSpace by ID, so the color space is added to this
			// page's soup first if it is not already there.
			if (!mObjects.Contains(newSpace))
			{
				mObjects.Add(newSpace);
			}
			// Bit 2 asks for annotations to be converted, and bit 0x1000000 asks for the recolored
			// pixmap IDs. For example, true and true give 2 | 0x1000000 = 0x1000002, and false and
			// false give 0.
			int flags = (convertAnnotations ? 2 : 0) | (getRecoloredPixMapIDs ? 0x1000000 : 0);
			string idString = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, newSpace.ID, flags, null);
			GC.KeepAlive(this);
			// IDs are parsed only when they were requested and the native call returned a string;
			// in every other case the out array is null.
			if (idString != null && getRecoloredPixMapIDs)
			{
				recoloredPixMapIDs = Utilities.StringToIntArray(idString);
			}
			else
			{
				recoloredPixMapIDs = null;
			}
		}

		[System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText()
		{
			if (mObjects == null)
			{
				throw PDFException.Create("Page does not exist within an ObjectSoup.");
			}
			// The argument values 0 and 1 are forwarded to the native method as they are. The
			// page's content is changed in place and no result is returned.
			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
			GC.KeepAlive(this);
		}
		
		#endregion

		#region Internal Creation/Destruction Methods
		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Creates one Page wrapper per ID through the generic IndirectObject helper and casts
			// the result to Page[].
			return (Page[])IndirectObject.MakeArray<Page>(inIDs, inObjects);
		}
		#endregion

		
		#region Rendering
		internal string EnumerateContent(IPageContentSink contentSink, NRender render, int flags)
		{
			// Content is enumerated natively into contentSink using the given renderer and flags,
			// and the string from ObjectUtils is returned unchanged.
			string str = ObjectUtils.EnumerateContent(mIndirectObject, contentSink, render, flags);
			GC.KeepAlive(this);
			return str;
		}
		internal NColorPipeMap NewColorPipeMap()
		{
			// The map returned here is what GetColorPipe takes and what DeleteColorPipeMap
			// releases, so the order is: create the map, get pipes, convert colors, then delete
			// the map.
			NColorPipeMap colorPipeMap = mIndirectObject.NewColorPipeMap();
			GC.KeepAlive(this);
			return colorPipeMap;
		}
		internal void DeleteColorPipeMap(NColorPipeMap pipeMap)
		{
			mIndirectObject.DeleteColorPipeMap(pipeMap);
			GC.KeepAlive(this);
		}
		internal NColorPipe GetColorPipe(NColorPipeMap pipeMap, int flags, RenderingIntent intent, Atom srcColorSpace, Atom destColorSpace)
		{
			// Both color space atoms are dereferenced to pass their native handles, so neither may
			// be null. The intent enum is passed as its integer value.
			NColorPipe pipe = mIndirectObject.GetColorPipe(pipeMap, flags, (int)intent, srcColorSpace.mAtom, destColorSpace.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(srcColorSpace);
			GC.KeepAlive(destColorSpace);
			return pipe;
		}
		internal int ConvertColor(NColorPipe pipe, double[] color, double[] outColor)
		{
			// Both array lengths are passed so the native side knows the input component count and
			// the output capacity. Neither array may be null, and the integer result is passed
			// back unchanged.
			int v = mIndirectObject.ConvertColor(pipe, color, color.Length, outColor, outColor.Length);
			GC.KeepAlive(this);
			return v;
		}
		internal string RenderPatternRGB8(int flags, DictAtom resourceDict, RenderingIntent intent, Atom colorSpace, double[] color, IndirectObject patternObj, Atom patternAtom, double dpiX, double dpiY, XRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out IntPtr outData, out System.IntPtr outTable, out int outTableMax, out bool outDeleteTable)
		{
			// Optional wrappers that are null are passed as default native handles. rect is
			// dereferenced, so it must not be null. The pixel data, table pointer and size, and
			// the delete flag come back as raw out values from ObjectUtils.
			string v = ObjectUtils.RenderPatternRGB8(mIndirectObject, flags, ((resourceDict != null) ? resourceDict.mAtom : default(NAtom)), (int)intent, ((colorSpace != null) ? colorSpace.mAtom : default(NAtom)), color, ((patternObj != null) ? patternObj.mIndirectObject : default(NIndirectObject)), ((patternAtom != null) ? patternAtom.mAtom : default(NAtom)), dpiX, dpiY, rect.mRect, out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
			GC.KeepAlive(this);
			GC.KeepAlive(resourceDict);
			GC.KeepAlive(colorSpace);
			GC.KeepAlive(patternObj);
			GC.KeepAlive(patternAtom);
			GC.KeepAlive(rect);
			return v;
		}
		internal string RenderShadingRGB8(int flags, DictAtom resourceDict, RenderingIntent intent, IndirectObject shadingObj, Atom shadingAtom, double dpiX, double dpiY, XRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out IntPtr outData, out System.IntPtr outTable, out int outTableMax, out bool outDeleteTable)
		{
			// Same conversions as RenderPatternRGB8, but for a shading given as an indirect object
			// or an atom.
			string v = ObjectUtils.RenderShadingRGB8(mIndirectObject, flags, ((resourceDict != null) ? resourceDict.mAtom : default(NAtom)), (int)intent, ((shadingObj != null) ? shadingObj.mIndirectObject : default(NIndirectObject)), ((shadingAtom != null) ? shadingAtom.mAtom : default(NAtom)), dpiX, dpiY, rect.mRect, out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
			GC.KeepAlive(this);
			GC.KeepAlive(resourceDict);
			GC.KeepAlive(shadingObj);
			GC.KeepAlive(shadingAtom);
			GC.KeepAlive(rect);
			return v;
		}
		#endregion
		
		#region Fonts
		internal void GetFontInfo(IndirectObject fontObj, Atom fontAtom, int flags, out int outFlags, out int outWeight, out string outName)
		{
			// The font can be given as an indirect object, as an atom, or both. A null wrapper is
			// passed as a default native handle.
			mIndirectObject.GetFontInfo(((fontObj != null) ? fontObj.mIndirectObject : default(NIndirectObject)), ((fontAtom != null) ? fontAtom.mAtom : default(NAtom)), flags, out outFlags, out outWeight, out outName);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
		}
		internal NFontDecoder NewFontDecoder()
		{
			// The decoder returned here is the first argument of the font property, character and
			// glyph calls below, and DeleteFontDecoder releases it.
			NFontDecoder decoder = mIndirectObject.NewFontDecoder();
			GC.KeepAlive(this);
			return decoder;
		}
		internal void DeleteFontDecoder(NFontDecoder fontDecoder)
		{
			mIndirectObject.DeleteFontDecoder(fontDecoder);
			GC.KeepAlive(this);
		}
		internal bool GetFontPropInt32(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, int type, int index, int flags, out int outV)
		{
			bool v = mIndirectObject.GetFontPropInt32(fontDecoder, fontName, ((fontObj != null) ? fontObj.mIndirectObject : default(NIndirectObject)), ((fontAtom != null) ? fontAtom.mAtom : default(NAtom)), type, index, flags, out outV);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return v;
		}
		internal void ToFontChar(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, string text, out IntPtr outFontText, out int outLen)
		{
			// The text length is taken from the string, so text must not be null. The encoded
			// result comes back as a native pointer and a length.
			mIndirectObject.ToFontChar(fontDecoder, fontName, ((fontObj != null) ? fontObj.mIndirectObject : default(NIndirectObject)), ((fontAtom != null) ? fontAtom.mAtom : default(NAtom)), text, text.Length, out outFontText, out outLen);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
		}
		internal int GetGlyph(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, uint fontCh, out char outCh, out string outStr, out bool outIsSpace, out IntPtr outPath)
		{
			int v = mIndirectObject.GetGlyph(fontDecoder, fontName, ((fontObj != null) ? fontObj.mIndirectObject : default(NIndirectObject)), ((fontAtom != null) ? fontAtom.mAtom : default(NAtom)), fontCh, out outCh, out outStr, out outIsSpace, out outPath);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return v;
		}
		internal int GetEmbeddedGlyphWidths(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, int flags, uint[] fontChIntervals, int intervalCount, OperationCallbackDelegate callback)
		{
			// fontChIntervals is passed together with intervalCount, which tells the native side
			// how many entries to read. Results are delivered through the callback, and the
			// integer result is returned.
			int v = mIndirectObject.GetEmbeddedGlyphWidths(fontDecoder, fontName, ((fontObj != null) ? fontObj.mIndirectObject : default(NIndirectObject)), ((fontAtom != null) ? fontAtom.mAtom : default(NAtom)), flags, fontChIntervals, intervalCount, callback);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return v;
		}
		internal int GetGlyphNames(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, uint firstCh, uint lastCh, OperationCallbackDelegate callback)
		{
			// Names for character codes firstCh through lastCh are delivered through the callback.
			int v = mIndirectObject.GetGlyphNames(fontDecoder, fontName, ((fontObj != null) ? fontObj.mIndirectObject : default(NIndirectObject)), ((fontAtom != null) ? fontAtom.mAtom : default(NAtom)), firstCh, lastCh, callback);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return v;
		}
		#endregion

		#region Validation
		internal string ReadDictAtom(PdfValidator validator, IntPtr data, uint length, ref uint pos, out DictAtom outDict)
		{
			IntPtr dictAtom;
			// Mode 0 reads one atom from the raw buffer starting at pos, and pos is advanced by
			// ref. Across these readers the mode is even for a raw buffer (0, 2, 4) and odd for an
			// object list (1, 3, 5).
			string err = ObjectUtils.ReadFromStream(validator, "Page.ReadDictAtom returned incorrect values.", mIndirectObject, ObjectMethod.ReadAtom, 0, data, length, ref pos, out dictAtom);
			GC.KeepAlive(this);
			// A null error with a zero pointer also ends here, giving a null result and a null
			// error, so callers must check outDict as well as the returned string.
			if (err != null || dictAtom == IntPtr.Zero)
			{
				outDict = null;
				return err;
			}
			// If the atom read is not a dictionary, the "as" cast leaves outDict null while the
			// method still reports no error.
			outDict = Atom.CreateFromIntPtr(new NAtom(dictAtom)) as DictAtom;
			return null;
		}
		internal string ReadDictAtom(PdfValidator validator, IndirectObject[] objList, ref uint pos, out DictAtom outDict, out int outObjIndex)
		{
			// The native call takes raw object pointers, so every element of objList must be
			// non-null. outObjIndex is filled by ReadFromStream.
			IntPtr[] ptrs = new IntPtr[objList.Length];
			for (int i = 0; i < objList.Length; ++i)
			{
				 ptrs[i] = objList[i].mIndirectObject.P;
			}
			IntPtr dictAtom;
			string err = ObjectUtils.ReadFromStream(validator, "Page.ReadDictAtom returned incorrect values.", mIndirectObject, ObjectMethod.ReadAtom, 1, ptrs, ref pos, out dictAtom, out outObjIndex);
			GC.KeepAlive(this);
			if (err != null || dictAtom == IntPtr.Zero)
			{
				outDict = null;
				return err;
			}
			outDict = Atom.CreateFromIntPtr(new NAtom(dictAtom)) as DictAtom;
			return null;
		}
		internal string ReadPixMapOnProcessBI(PdfValidator validator, bool skipOnly, IntPtr data, uint length, ref uint pos, out PixMap outPixMap)
		{
			IntPtr pixMapObj;
			// skipOnly selects mode 2 instead of 0.
			string err = ObjectUtils.ReadFromStream(validator, "Page.ReadPixMapOnProcessBI returned incorrect values.", mIndirectObject, ObjectMethod.ReadImageOnProcessBI, (skipOnly ? 2 : 0), data, length, ref pos, out pixMapObj);
			GC.KeepAlive(this);
			if (err != null || pixMapObj == IntPtr.Zero)
			{
				outPixMap = null;
				return err;
			}
			// The wrapper is created with a null soup, so the returned PixMap is not attached to
			// any ObjectSoup.
			outPixMap = IndirectObjectFactory.Create(new NIndirectObject(pixMapObj), null) as PixMap;
			return null;
		}
		internal string ReadDictOnProcessBI(PdfValidator validator, IntPtr data, uint length, ref uint pos, out DictAtom outDict)
		{
			IntPtr dictAtom;
			// Mode 4 uses the same inline-image reader as ReadPixMapOnProcessBI but returns the
			// image dictionary instead of a pixmap.
			string err = ObjectUtils.ReadFromStream(validator, "Page.ReadDictOnProcessBI returned incorrect values.", mIndirectObject, ObjectMethod.ReadImageOnProcessBI, 4, data, length, ref pos, out dictAtom);
			GC.KeepAlive(this);
			if (err != null || dictAtom == IntPtr.Zero)
			{
				outDict = null;
				return err;
			}
			outDict = Atom.CreateFromIntPtr(new NAtom(dictAtom)) as DictAtom;
			return null;

		}
		internal string ReadPixMapOnProcessBI(PdfValidator validator, bool skipOnly, IndirectObject[] objList, ref uint pos, out PixMap outPixMap, out int outObjIndex)
		{
			IntPtr[] ptrs = new IntPtr[objList.Length];
			for (int i = 0; i < objList.Length; ++i)
			{
				 ptrs[i] = objList[i].mIndirectObject.P;
			}
			IntPtr pixMapObj;
			// Object-list form: skipOnly selects mode 3 instead of 1.
			string err = ObjectUtils.ReadFromStream(validator, "Page.ReadPixMapOnProcessBI returned incorrect values.", mIndirectObject, ObjectMethod.ReadImageOnProcessBI, skipOnly ? 3 : 1, ptrs, ref pos, out pixMapObj, out outObjIndex);
			if (err != null || pixMapObj == IntPtr.Zero)
			{
				outPixMap = null;
				return err;
			}
			outPixMap = IndirectObjectFactory.Create(new NIndirectObject(pixMapObj), null) as PixMap;
			return null;

		}
		internal string ReadDictOnProcessBI(PdfValidator validator, IndirectObject[] objList, ref uint pos, out DictAtom outDict, out int outObjIndex)
		{
			IntPtr[] ptrs = new IntPtr[objList.Length];
			for (int i = 0; i < objList.Length; ++i)
			{
				 ptrs[i] = objList[i].mIndirectObject.P;
			}
			IntPtr dictAtom;
			// Mode 5 is the object-list form of the dictionary read in mode 4.
			string err = ObjectUtils.ReadFromStream(validator, "Page.ReadDictOnProcessBI returned incorrect values.", mIndirectObject, ObjectMethod.ReadImageOnProcessBI, 5, ptrs, ref pos, out dictAtom, out outObjIndex);
			if (err != null || dictAtom == IntPtr.Zero)
			{
				outDict = null;
				return err;
			}
			outDict = Atom.CreateFromIntPtr(new NAtom(dictAtom)) as DictAtom;
			return null;

		}
		#endregion

		#region Dispose

		/// <summary>
		/// Sets references to null.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Dispose of the Page.")]
		protected override void Dispose(bool disposing)
		{
			// Each cached box is disposed and set to null, so a box property read after this would
			// create a new XRect. The base dispose runs last.
			if (mMediaBox != null)
			{
				mMediaBox.Dispose();
				mMediaBox = null;
			}
			if (mCropBox != null)
			{
				mCropBox.Dispose();
				mCropBox = null;
			}
			if (mTrimBox != null)
			{
				mTrimBox.Dispose();
				mTrimBox = null;
			}
			if (mArtBox != null)
			{
				mArtBox.Dispose();
				mArtBox = null;
			}
			if (mBleedBox != null)
			{
				mBleedBox.Dispose();
				mBleedBox = null;
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
