/*
 * Wraps a font object held in a native document: most properties read or write entries through
 * Document.GetInfo/SetInfo with keys resolved by ManifestStrings, while glyph, width and kerning
 * tables are loaded into one CodeFactory the first time a table property is read. QueryGlyphs
 * passes text to the native handle and parses the bracketed reply. MergeWithExisting and the
 * Resolve*Id methods find a matching font or a linked font dictionary and copy or relink entries
 * between them. The static helpers fit text into an encoding's character set, replacing unmapped
 * characters through a cached default delegate or a caller's function. GC.KeepAlive after native
 * calls keeps the managed wrappers reachable until each call returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed partial class FontObject : IndirectObject, IEquatable<FontObject> {

	/// <summary>
	/// Built on the first GetGlyphOffset call and reused after that.
	/// </summary>
	private ZoomLevelMap Mapping;
	/// <summary>
	/// Cache for PostScriptName; once it holds a non-null value, later changes to the stored name
	/// are not picked up.
	/// </summary>
	private string NameTagless;
	/// <summary>
	/// Owns every lookup table exposed below; EnsureMaps and EnsureKerning fill it, and its
	/// ignore-case flag backs ExcludeInvalidGlyphs.
	/// </summary>
	internal CodeFactory glyphTables = new CodeFactory();

	/// <summary>
	/// Binds the wrapper to an object that already exists in the native document.
	/// </summary>
	internal FontObject (NativeThingHandle Doc, ObjectCollection ParentDoc) : base(Doc, ParentDoc) {}

	/// <summary>
	/// Test whether the two FontObjects are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two FontObjects are the same.")]
	public bool Equals(FontObject other) {return base.Equals(other);}

	/// <summary>
	/// The font writing mode.
	/// </summary>
	[Category("Settings")]
	[Description("The font writing mode.")]
	public FontWritingMode WritingMode { get; }

	[Category("Operation")]
	public string QueryGlyphs (string ToTransfer, GlyphQueryType Type) {
		int ignored;
		// Same parse as the three-argument overload, with the leading index discarded.
		return QueryGlyphs(ToTransfer, Type, out ignored);
	}

	[Category("Operation")]
	public string QueryGlyphs (string ToTransfer, GlyphQueryType Type, out int index) {
		// A null input returns null and an index of 0 without a native call.
		if (ToTransfer==null) {index = 0; return null;}
		// The reply is expected to be an integer, a space, and then a section opened by '(' or
		// '<'; KeepAlive holds this object until the native query has returned.
		string result = NativeHandle.QueryPropString(LookupKeys3.LookupKey057, 0, (int)Type, ToTransfer);	GC.KeepAlive(this);
		// A null reply is reported as an OutOfMemoryException rather than a format error.
		if (result==null) throw new OutOfMemoryException(ManifestStrings.ResolveString(-42374249));
		int length = result.IndexOf(' ');
		if (length<0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42374156));
		// Only the text before the first space is parsed, with invariant culture; a non-numeric
		// prefix makes int.Parse throw.
		index = int.Parse(result.Substring(0, length), System.Globalization.NumberFormatInfo.InvariantInfo);
		length = result.IndexOfAny(new char[]{'(','<'});
		if (length<0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42374156));
		// The closer matching the first opener is searched from the end, so nested brackets stay
		// inside: for "12 (a(b)c)" the opener is at 3 and the closer at 9, so the result is
		// "(a(b)c)" with index 12.
		int end = result.LastIndexOf((result[length]=='<') ? '>' : ')');
		if (end<0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42374156));
		return result.Substring(length, end+1-length);
	}

	/// <summary>
	/// Rebuilds the font's character-map stream and swaps it in only when the rebuilt stream
	/// encodes smaller; returns false if there is no existing stream or there is no saving.
	/// </summary>
	internal bool TryStoreEncoding (string UnicodeToChar) {
		StreamObject unicode = ResolveObject(WebAlvetor.IG.Atoms.Atom.GetChild(Content, ManifestStrings.ResolveString(-42031258))) as StreamObject;
		if (unicode==null) return false;
		// With no table passed in, the table stored on this object in the document is used.
		if (UnicodeToChar==null) UnicodeToChar = Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42375111));
		// Reading GlyphToUnicode and GlyphToUnicodeStrings loads the glyph maps if needed; the
		// last argument is true only for non-composite fonts.
		StringBuilder NewTable = CharMapBuilder.BuildCMap(UnicodeToChar, GlyphToUnicode, GlyphToUnicodeStrings, !IsComposite);
		StreamObject newunicode = new StreamObject(ObjectSoup);
		newunicode.WriteText(NewTable.ToString());
		newunicode.IsWellFormed();
		// An equal size counts as no gain, so the old stream stays referenced.
		if (newunicode.EncodedLength>=unicode.EncodedLength) return false;
		// Only the reference in this font's dictionary is changed; the old stream object is not
		// removed here.
		WebAlvetor.IG.Atoms.Atom.SetChild(Content, ManifestStrings.ResolveString(-42031258), new ReferenceAtom2(newunicode));
		return true;
	}

	/// <summary>
	/// Whether the font contains an embedded subset.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the font contains an embedded subset.")]
	public bool HasEmbeddedSubset { get { return ImageGlueHelpers2.IsSubsetFontName(GetValue(ManifestStrings.ResolveString(-42375155)));}}

	/// <summary>
	/// The PostScript name of the font.
	/// </summary>
	[Category("Settings")]
	[Description("The PostScript name of the font.")]
	public string PostScriptName { 
		get {
			// A cached null is not kept, so a missing name is looked up again on every read.
			if (NameTagless != null) return NameTagless;
			string name = GetValue(ManifestStrings.ResolveString(-42375155));
			// For a name the helper reports as subsetted, the first seven characters are dropped;
			// a 16-character name yields its last 9.
			NameTagless = ImageGlueHelpers2.IsSubsetFontName(name) ? name.Substring(7) : name;
			return NameTagless;
		}
	}

	/// <summary>
	/// Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the
	/// glyphs in the tables may be rendered invalid because they are not used. By default
	/// we attempt to detect such glyphs and exclude them from any operations or font properties. 
	/// </summary> 
	[Category("Settings")]
	[Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
	public bool ExcludeInvalidGlyphs { 
		// Stored on glyphTables, which applies it to the tables it builds.
		get {return glyphTables.GetIgnoreCase();}
		set {glyphTables.SetIgnoreCase(value);}
	}

	/// <summary>
	/// Loads the glyph and width tables at most once; later calls return at once while glyphTables
	/// reports them built.
	/// </summary>
	void EnsureMaps () {
		if (glyphTables.IsBuilt()) return;
		// Passes the root document, the current document and this font's native handle, and
		// KeepAlive keeps Soup and this reachable until the load returns.
		glyphTables.LoadMaps(ResourceBase.LoadFlags.Font, Soup.GetRootHandle().nativeDocument, Soup.nativeDocument, NativeHandle);
		GC.KeepAlive(Soup);
		GC.KeepAlive(this);
	}
	/// <summary>
	/// Kerning has its own loader, so the pair table is read only when KerningPairs is requested.
	/// </summary>
	void EnsureKerning () {
		if (glyphTables.HasLigatureMap()) return;
		glyphTables.LoadLigatureMap(ResourceBase.LoadFlags.Font, Soup.GetRootHandle().nativeDocument, Soup.nativeDocument, NativeHandle);
		GC.KeepAlive(Soup);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The unicode to glyph mapping table for all the characters in the font. 
	/// </summary>
	[Category("Settings")]
	[Description("The unicode to glyph mapping table for all the characters in the font.")]
	public System.Collections.Generic.IDictionary<char, char> UnicodeToGlyph { 
		get {
			EnsureMaps();
			// Every table property below calls EnsureMaps first, so reading any of them builds all
			// of the glyph and width tables together.
			return glyphTables.pairMap;
		}
	}

	/// <summary>
	/// The glyph to unicode mapping table for all the characters in the font. 
	/// </summary>
	[Category("Settings")]
	[Description("The glyph to unicode mapping table for all the characters in the font.")]
	public System.Collections.Generic.IDictionary<char, char> GlyphToUnicode { 
		get {
			EnsureMaps();
			return glyphTables.indexMap;
		}
	}

	/// <summary>
	/// The glyph to unicode string mapping table for all the characters in the font that contain one.
	/// This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.
	/// </summary>
	[Category("Settings")]
	[Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
	public System.Collections.Generic.IDictionary<char, string> GlyphToUnicodeStrings { 
		get {
			EnsureMaps();
			return glyphTables.stringMap;
		}
	}

	/// <summary>
	/// The character widths in thousandths of a unit for all the characters in the font. 
	/// </summary>
	[Category("Settings")]
	[Description("The character widths in thousandths of a unit for all the characters in the font.")]
	public System.Collections.Generic.IDictionary<char, int> CharWidths { 
		get {
			EnsureMaps();
			// Computed by glyphTables from the loaded tables rather than read from a stored field.
			return glyphTables.GetGlyphIndexMap();
		}
	}

	/// <summary>
	/// The character widths in thousandths of a unit for characters in the
	/// font.  These values are indexed by native character code. If there is
	/// no entry for a particular character you should use the DefaultWidth.
	/// </summary>
	[Category("Settings")]
	[Description("The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.")]
	public System.Collections.Generic.IDictionary<int, int> CharWidthsByCode { 
		get {
			EnsureMaps();
			// Keyed by native character code; codes missing here take DefaultWidth.
			return glyphTables.alternates;
		}
	}

	/// <summary>
	/// The default character width in thousandths of a unit for any character which does not have a defined width.
	/// </summary>
	[Category("Settings")]
	[Description("The default character width in thousandths of a unit for any character which does not have a defined width.")]
	public int DefaultWidth { 
		get {
			EnsureMaps();
			// The width for any character with no entry in CharWidthsByCode.
			return glyphTables.defaultValue;
		}
	}

	/// <summary>
	/// The character widths in thousandths of a unit for all the characters in the font. 
	/// </summary>
	[Category("Settings")]
	[Description("The character widths in thousandths of a unit for all the characters in the font.")]
	public System.Collections.Generic.IDictionary<CodePoint, int> GlyphWidths { 
		get {
			EnsureMaps();
			return glyphTables.keyToGlyph;
		}
	}

	/// <summary>
	/// The kerning values in thousandths of a unit for all kerning character pairs in the font.
	/// </summary>
	[Category("Settings")]
	[Description("The kerning values in thousandths of a unit for all kerning character pairs in the font.")]
	public System.Collections.Generic.IDictionary<KeyPair<CodePoint, CodePoint>, int> KerningPairs {
		get {
			// Only the kerning table is loaded here; the glyph maps are not loaded unless another
			// property asks for them.
			EnsureKerning();
			return glyphTables.ligatureMap;
		}
	}

	[Category("Settings")]
	public GlyphOffset GetGlyphOffset (int ID) {
		// Built on first use with a reference to this font, then reused for every ID.
		if (Mapping==null) Mapping = new ZoomLevelMap(this);
		return Mapping.GetRangeForPage(ID);
	}

	[Category("Settings")]
	[Description("The bounding box for the glyphs in this font.")]
	public XRect2 FontBoundingBox {
		// Parsed again from the stored string on each read.
		get { return new XRect2(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42024726))); }
	}

	[Category("Settings")]
	[Description("The line spacing for the glyphs in this font.")]
	public int LineSpacing {
		// TryParse sets v to 0 on failure, so a missing or non-numeric entry reads as 0; the five
		// metric properties below follow the same pattern.
		get { int v = 0; int.TryParse(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42375145)), out v); return v; }
	}

	[Category("Settings")]
	[Description("The line gap for the glyphs in this font.")]
	public int LineGap {
		get { int v = 0; int.TryParse(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42375067)), out v); return v; }
	}

	/// <summary>
	/// The ascent for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The ascent for the glyphs in this font.")]
	public int Ascent {
		get { int v = 0; int.TryParse(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42065447)), out v); return v; }
	}

	/// <summary>
	/// The descent for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The descent for the glyphs in this font.")]
	public int Descent {
		get { int v = 0; int.TryParse(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42024757)), out v); return v; }
	}

	/// <summary>
	/// The ascender for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The ascender for the glyphs in this font.")]
	public int Ascender {
		get { int v = 0; int.TryParse(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42375049)), out v); return v; }
	}

	/// <summary>
	/// The descender for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The descender for the glyphs in this font.")]
	public int Descender {
		get { int v = 0; int.TryParse(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42375098)), out v); return v; }
	}

	internal int ReadIntProperty() {
		// Same missing-reads-as-zero parse as the metric properties.
		int v = 0; int.TryParse(Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42375082)), out v); return v;
	}

	/// <summary>
	/// Whether the font is a complex composite font.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the font is a complex composite font.")]
	public bool IsComposite { get; }

	/// <summary>
	/// Whether the font is a descendent of a complex composite font.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the font is a descendent of a complex composite font.")]
	public bool IsDescendant {get {
		// The subtype entry is resolved to a name before comparison; a font is a descendant only
		// when it equals one of two names.
		string subtype = WebAlvetor.IG.Atoms.Atom.GetNameText(ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(Content, ManifestStrings.ResolveString(-42070989))));
		return (subtype == ManifestStrings.ResolveString(-42073253) || subtype == ManifestStrings.ResolveString(-42073170));
	}}

	internal void SetIndex(int w) {
		// One entry is cleared to an empty value before the integer is written under a second key.
		SetValue(ManifestStrings.ResolveString(-42374980), string.Empty);
		SetInt(ManifestStrings.ResolveString(-42375013), w);
	}

	/// <summary>
	/// Read from the font dictionary found by GetFontDictId rather than from ObjectId;
	/// SetStoredIndex writes to the same place.
	/// </summary>
	internal int GetStoredIndex() {return Document.GetInfoInt(GetFontDictId(), ManifestStrings.ResolveString(-42180666));}

	internal void SetStoredIndex(int w) {Document.SetInfo(GetFontDictId(), ManifestStrings.ResolveString(-42180666), w.ToString());}

	/// <summary>
	/// Whether the font is a complex composite glyph encoded identity font.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the font is a complex composite glyph encoded identity font.")]
	public bool IsIdentityEncoded {get {
		// Identity encoding means the encoding entry equals one of exactly two names.
		string encoding = GetValue(ManifestStrings.ResolveString(-42181522));
		return (encoding == ManifestStrings.ResolveString(-42181520) || encoding == ManifestStrings.ResolveString(-42181567));
	}}

	/// <summary>
	/// The Font Descriptor Flags entry.
	/// </summary>
	[Category("Settings")]
	[Description("The Font Descriptor Flags entry.")]
	public PatternType DescriptorFlags { 
		// The stored integer is cast straight to PatternType, so bits with no named value pass
		// through unchanged.
		get { return (PatternType)Document.GetInfoInt(GetFontDictId(), ManifestStrings.ResolveString(-42242394));}
		set { Document.SetInfo(GetFontDictId(), ManifestStrings.ResolveString(-42242394), ((int)value).ToString());}
	}

	/// <summary>
	/// Whether the font is for vertical writing.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the font is for vertical writing.")]
	public bool IsVertical {get;}

	[Category("Operation")]
	public bool MergeWithExisting() {
		// Returns true when this font was linked to or merged with a font the document already
		// has, false when none was found or the two could not be merged.
		int found, descriptor, modelDescriptor;
		string simple = PostScriptName;
		string name = simple;
		string[] subtypes = {ManifestStrings.ResolveString(-42374940), ManifestStrings.ResolveString(-42374928), ManifestStrings.ResolveString(-42374974), ManifestStrings.ResolveString(-42374960), ManifestStrings.ResolveString(-42374867), ManifestStrings.ResolveString(-42374852)};
		// Only the first matching suffix is removed, so a name with two such endings keeps the
		// inner one.
		foreach (string sub in subtypes) if (name.EndsWith(sub, StringComparison.Ordinal)) { name = name.Substring(0, name.Length-sub.Length); break; }
		// Composite fonts are matched with Unicode encoding and others with Latin; a result of 0
		// means no font was found.
		found = Document.AddFont(name, IsComposite ? TextEncoding.Unicode : TextEncoding.Latin);
		if (found==0) {
			// Round-tripping the name through the alias map gives the alias to retry with.
			string good = NameMap.MapToAlias(NameMap.MapFromAlias(simple));
			if (!String.IsNullOrEmpty(good)) {
				bool is_restore = (Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42242425)) == ManifestStrings.ResolveString(-42021410));
				bool is_substitution = (Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42374909)) != string.Empty);
				// The alias is tried only when one entry equals a given name or a second entry is
				// non-empty.
				if (is_restore || is_substitution) {
					found = good!=null ? Document.AddFont(good, TextEncoding.Latin) : 0;
					if (found!=0) {
						Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42180854), Document.GetInfo(found, ManifestStrings.ResolveString(-42374883)));
						Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42180899), Document.GetInfo(found, ManifestStrings.ResolveString(-42426723)));
						// Three more entries are copied only when the first condition held without
						// the second.
						if (!is_substitution) {
							Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42374809), Document.GetInfo(found, ManifestStrings.ResolveString(-42374809)));
							Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42374796), Document.GetInfo(found, ManifestStrings.ResolveString(-42374796)));
							Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42374909), Document.GetInfo(found, ManifestStrings.ResolveString(-42374909)));
						}
					}
				}
			}
		}
		if (found==0) return false;
		// The catalog is refreshed before indexing so that an id just returned by AddFont can be
		// resolved.
		Document.IndirectObjectStore.Catalog.Refresh();
		// The cast throws if the id does not name a FontObject.
		FontObject model = (FontObject)Document.IndirectObjectStore[found];
		// When the match is this same font there is nothing to merge.
		if (model.ObjectId==ObjectId) return true;
		// Fonts whose dictionaries differ under this key are never merged.
		if (Document.GetInfo(GetFontDictId(), ManifestStrings.ResolveString(-42180611)) != Document.GetInfo(model.GetFontDictId(), ManifestStrings.ResolveString(-42180611))) return false;
		descriptor = Document.GetInfoInt(GetFontDictId(), ManifestStrings.ResolveString(-42180666));
		modelDescriptor = Document.GetInfoInt(model.GetFontDictId(), ManifestStrings.ResolveString(-42180666));
		// When both have descriptors, three entries are copied from the model and two name entries
		// are set to the untrimmed PostScript name.
		if (descriptor != 0 && modelDescriptor != 0) {
			Document.SetInfo(descriptor, ManifestStrings.ResolveString(-42374844), Document.GetInfo(modelDescriptor, ManifestStrings.ResolveString(-42374844)));
			Document.SetInfo(descriptor, ManifestStrings.ResolveString(-42374828), Document.GetInfo(modelDescriptor, ManifestStrings.ResolveString(-42374828)));
			Document.SetInfo(descriptor, ManifestStrings.ResolveString(-42374747), Document.GetInfo(modelDescriptor, ManifestStrings.ResolveString(-42374747)));
			Document.SetInfo(descriptor, ManifestStrings.ResolveString(-42374774), simple);
			Document.SetInfo(descriptor, ManifestStrings.ResolveString(-42180854), simple);
			return true;
		}
		// When only the model has a descriptor, this font's dictionary is pointed at the model's.
		if (descriptor == 0 && modelDescriptor != 0) {
			Document.SetInfo(GetFontDictId(), ManifestStrings.ResolveString(-42180666), modelDescriptor);
			return true;
		}
		// Reached when this font has a descriptor and the model has none, or neither has one.
		return false;
	}

	/// <summary>
	/// The embedded font file.
	/// </summary>
	[Category("Settings")]
	[Description("The embedded font file.")]
	public StreamObject EmbeddedFontFile { 
		get {
			Document2 d = Document;
			// The native lookup returns the id of the embedded file, or 0 when there is none.
			int found = ImageGlueHelpers2.ResolveNestedInt(d.nativeDocument, NativeHandle);
			GC.KeepAlive(this);
			GC.KeepAlive(d);
			if (found!=0) return Document.IndirectObjectStore[found] as StreamObject;
			return null;
		}
	}

	[Category("Operation")]
	public int ResolveFontId() {
		// Composite fonts go through their descendant dictionary; all others are handled directly.
		return IsComposite ? ResolveCompositeId() : ResolveBaseId();
	}

	internal int ResolveBaseId() {
		int result = 0;
		// Symbolic fonts are skipped and yield 0.
		if ((DescriptorFlags & PatternType.Symbolic)==0) {
			string encoding = Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42374753));
			// An empty first entry falls back to a second key.
			if (encoding == string.Empty) encoding = Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42242425));
			if (encoding == ManifestStrings.ResolveString(-42021410) || encoding == ManifestStrings.ResolveString(-42021393) || encoding == ManifestStrings.ResolveString(-42021386)) {
				string name = PostScriptName;
				// Names ending in either of two of the subtype suffixes are skipped, yielding 0.
				if (!name.EndsWith(ManifestStrings.ResolveString(-42374940), StringComparison.Ordinal) && !name.EndsWith(ManifestStrings.ResolveString(-42374974), StringComparison.Ordinal)) result = ResolveEmbeddedId();
			}
		}
		return result;
	}

	internal int ResolveEmbeddedId() {
		int result = 0;
		// A value of 0 means there is no linked object and nothing is changed.
		int font_file_offset = Document.GetInfoInt(ObjectId, ManifestStrings.ResolveString(-42180666));
		if (font_file_offset != 0) {
			string name = PostScriptName;
			StreamObject file = EmbeddedFontFile;
			// Work goes ahead when a property holds a given name or an embedded file exists.
			if (Document.GetInfo(ObjectId, ManifestStrings.ResolveString(-42374670)) == ManifestStrings.ResolveString(-42061333) || file != null) {
				// The result is the embedded file's encoded length, or 0 when only the property
				// condition held.
				if (file != null) result = file.EncodedLength;
				// A new object is made from an entry of the old linked object, and this font is
				// relinked to it; the name is set and three entries are cleared on the new object
				// only.
				font_file_offset = Document.AddObject(Document.GetInfo(font_file_offset, ManifestStrings.ResolveString(-42186180)));
				Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42180666), font_file_offset);
				Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42180854), name);
				Document.SetInfo(font_file_offset, ManifestStrings.ResolveString(-42374774), name);
				Document.SetInfo(font_file_offset, ManifestStrings.ResolveString(-42374708), string.Empty);
				Document.SetInfo(font_file_offset, ManifestStrings.ResolveString(-42374704), string.Empty);
				Document.SetInfo(font_file_offset, ManifestStrings.ResolveString(-42373595), string.Empty);
			}
		}
		return result;
	}

	internal int ResolveCompositeId() {
		int descendant = GetFontDictId();
		// Identity-encoded fonts return 0 without touching the descendant.
		if (descendant != 0 && !IsIdentityEncoded) {
			FontObject composite = Document.IndirectObjectStore[descendant] as FontObject;
			// The descendant must be a FontObject with a non-zero link under this key before it is
			// resolved.
			if (composite != null && Document.GetInfoInt(descendant, ManifestStrings.ResolveString(-42180666)) != 0) {
				Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42180854), PostScriptName);
				return composite.ResolveEmbeddedId();
			}
		}
		return 0;
	}

	public static IDictionary<char, char> GetUnicodeMap(TextEncoding encoding, bool strict) {
		// Unicode is rejected with an exception; every other encoding loads a character map.
		if (encoding == TextEncoding.Unicode) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42373618));
		IDictionary<char, char> map = ImageGlueHelpers2.LoadCharMap(encoding.ToString(), strict, false);
		if (map == null) return null;
		// A null map is passed through; otherwise the entries are copied into a SortedList,
		// ordered by character.
		return new SortedList<char, char>(map);
	}

	public static string ReplaceUnmappedChars(TextEncoding encoding, bool strict, string text) {
		// The default delegate is created on first use and then reused from DelegateCache.
		Func<char, char> replace = DelegateCache.MapFunction;
		if (replace == null) {
			replace = new Func<char, char>(DefaultReplacement);
			DelegateCache.MapFunction = replace;
		}
		return ReplaceUnmappedChars(encoding, strict, text, replace);
	}

	/// <summary>
	/// Returns the same string instance when nothing needs replacing.
	/// </summary>
	public static string ReplaceUnmappedChars(TextEncoding encoding, bool strict, string text, Func<char, char> replace) {
		// A null replacement function throws before any text is read.
		if (replace == null) throw new NullReferenceException(ManifestStrings.ResolveString(-42373567));
		ImageGlueHelpers2.CodePageMaps maps = ImageGlueHelpers2.CodePageMaps.ForKind(encoding);
		ImageGlueHelpers2.CodePageMaps.CharRange range = maps.GetRange(strict, false);
		IDictionary<char, char> map = maps.GetCharMap(strict, false);
		StringBuilder result = null;
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			// A character is kept if it lies in the encoding's range or is a key of its map; &&
			// binds tighter than ||.
			if (c >= range.Start && c <= range.End || map.ContainsKey(c)) {
				if (result != null) result.Append(c);
			}
			else {
				char substitute = replace(c);
				// The substitute must be a key of the map even if it lies within the range, or an
				// exception is thrown.
				if (!map.ContainsKey(substitute)) throw new Exception(ManifestStrings.ResolveString(-42373546));
				// The builder is made only at the first replacement, copying the prefix: for four
				// characters with only index 2 unmapped, it gets characters 0 and 1, the
				// substitute, then character 3.
				if (result == null) {
					result = new StringBuilder(text.Length);
					result.Append(text, 0, i);
				}
				result.Append(substitute);
			}
		}
		return result != null ? result.ToString() : text;
	}

	/// <summary>
	/// Spaces, spacing marks, controls and format characters become a space; dashes and connectors
	/// become '-'; opening and closing quotes become '"'; anything else becomes '?'.
	/// </summary>
	private static char DefaultReplacement(char c) {
		switch (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c)) {
			case System.Globalization.UnicodeCategory.SpaceSeparator:
			case System.Globalization.UnicodeCategory.SpacingCombiningMark:
			case System.Globalization.UnicodeCategory.Control:
			case System.Globalization.UnicodeCategory.Format:
				return ' ';
			case System.Globalization.UnicodeCategory.DashPunctuation:
			case System.Globalization.UnicodeCategory.ConnectorPunctuation:
				return '-';
			case System.Globalization.UnicodeCategory.InitialQuotePunctuation:
			case System.Globalization.UnicodeCategory.FinalQuotePunctuation:
				return '"';
			default:
				return '?';
		}
	}

	/// <summary>
	/// Keys every table by CodePoint; IsKnown and TryGetChar accept only values in the Basic
	/// Multilingual Plane, and each MakePairKey overload wraps both halves as CodePoints before
	/// pairing.
	/// </summary>
	internal sealed class CodeFactory : CharacterMapBase<CodePoint, KeyPair<CodePoint, CodePoint>> {
		public CodeFactory() {}
		public override CodePoint MapChar(char c) { return new CodePoint(c); }
		public override CodePoint MapIndex(int index) { return new CodePoint(index); }
		public override CodePoint MapRange(char first, char second) { return new CodePoint(first, second); }
		public override int IndexOf(CodePoint code) { return code.GetValue(); }
		public override bool IsKnown(CodePoint code) { return CodePoint2.IsBmp(code.GetValue()); }
		public override bool TryGetChar(CodePoint code, out char c) { return CodePoint2.TryGetBmpChar(code.GetValue(), out c); }
		public override KeyPair<CodePoint, CodePoint> MakePairKey(CodePoint first, CodePoint second) {
			return new KeyPair<CodePoint, CodePoint>(in first, in second);
		}
		public override KeyPair<CodePoint, CodePoint> MakePairKey(char first, char second) {
			CodePoint a = new CodePoint(first);
			CodePoint b = new CodePoint(second);
			return new KeyPair<CodePoint, CodePoint>(in a, in b);
		}
		public override KeyPair<CodePoint, CodePoint> MakePairKey(int first, int second) {
			CodePoint a = new CodePoint(first);
			CodePoint b = new CodePoint(second);
			return new KeyPair<CodePoint, CodePoint>(in a, in b);
		}
	}

	/// <summary>
	/// The pair of vectors returned per glyph ID by GetGlyphOffset.
	/// </summary>
	internal struct GlyphOffset {
		public System.Windows.Vector Origin;
		public System.Windows.Vector Displacement;
	}

	/// <summary>
	/// Holds the shared default replacement delegate used by the three-argument
	/// ReplaceUnmappedChars.
	/// </summary>
	private static class DelegateCache {
		public static Func<char, char> MapFunction;
	}
}
