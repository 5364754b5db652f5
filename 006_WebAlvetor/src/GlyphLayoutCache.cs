/*
 * Collects, per font, the glyph IDs that text operators use while a content stream is interpreted,
 * then encodes each collected font as a glyph chunk. HandleShowText shapes qualifying strings
 * through native code on the current page and stores the returned IDs in a GlyphLayoutEntry kept
 * in the layouts dictionary. Reinitialize lets the same instance go on to further pages while
 * keeping that dictionary. LayoutText reads each recorded glyph's character, name and native
 * outline, writes the outlines through a ChunkEncoder and replaces the pending entry with the
 * wrapped result, which TryGetCachedLayout then returns.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ImageGlue.Internal;


internal sealed class GlyphLayoutCache : ContentInterpreter {
  /// <summary>
  /// Opened on the first text that needs shaping, passed to every native read, and committed in
  /// Dispose.
  /// </summary>
  private FontDecoderHandle decoder;
  private PageRef page;
  /// <summary>
  /// Keyed ordinally by font key. A value is a GlyphLayoutEntry while glyph IDs are still being
  /// collected, and a plain EntryHolder once LayoutText has encoded that font.
  /// </summary>
  private Dictionary<string, EntryHolder> layouts;
	/// <summary>
	/// Interprets only text and fonts and renders glyphs. The same page serves as the resource
	/// resolver and as the source that CreateTokenizer returns.
	/// </summary>
	public GlyphLayoutCache(PageRef atomicContext) {
		SetProcessFlags(ProcessFlag.Text | ProcessFlag.Fonts);
		SetRenderFlags(RenderFlag.Glyphs);
		SetResources(new NameResolver(atomicContext));
    page = atomicContext;
    layouts = new Dictionary<string, EntryHolder>(StringComparer.Ordinal);
  }

	/// <summary>
	/// An opened decoder reports IsSatisfied false, since HandleShowText throws otherwise. So only
	/// an opened decoder is committed, and the field is reset to default before base disposal.
	/// </summary>
	protected override void Dispose(bool disposing) {
    if (!decoder.IsSatisfied()) { decoder.Commit(); decoder = default(FontDecoderHandle); }
		base.Dispose(disposing);
	}

  protected override PageRef CreateTokenizer() { return page; }

  /// <summary>
  /// Records the glyph IDs the string shapes to under the current font, then always hands the
  /// string to the base class unchanged.
  /// </summary>
  protected override string HandleShowText(string str) {
    // An empty string has nothing to shape.
    if (str.Length <= 0) { return base.HandleShowText(str); }
    
    ColorOptions state;
    state = GetGraphicsState();
    // Text is shaped only when the state has a proof profile, a contrast strictly above zero (NaN
    // fails this test too) and a nonzero algorithm. Anything else passes straight through.
    if (state.GetProofProfile() == null || !(state.GetContrast() > 0.0) || state.GetAlgorithm() == 0) {
      return base.HandleShowText(str);
    }

    // If the freshly opened handle still reports IsSatisfied, opening failed and an exception ends
    // processing.
    if (decoder.IsSatisfied()) {
      decoder = FontDecoderHandle.Open();
      if (decoder.IsSatisfied()) {
        throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42058334));
      }
    }
    GlyphLayoutEntry fontConfig = null;
    AtomReference fontAtom = state.GetProofProfile();
    EntryHolder f;
    // A font already seen is shaped under the source key stored in its entry, so IDs from later
    // strings accumulate in that one entry.
    if (layouts.TryGetValue(fontAtom.GetKey(), out f)) {
      fontConfig = (GlyphLayoutEntry)f;
      fontAtom = fontConfig.GetSourceKey();
    }
    IntPtr ptr = IntPtr.Zero;
    int i;
    try {
      // ShapeRun returns a native buffer of i 32-bit glyph IDs. An entry is created only when at
      // least one ID comes back, so a font that shapes to nothing leaves no entry.
      ShapeRun(fontAtom, str, out ptr, out i);
      if (ptr != IntPtr.Zero && i > 0) {
        if (fontConfig == null) {
          fontConfig = new GlyphLayoutEntry(fontAtom);
          layouts.Add(fontAtom.GetKey(), fontConfig);
        }
        fontConfig.AddGlyphIds(ptr, i);
      }
    } finally {
      // The native buffer is freed even when shaping or AddGlyphIds throws.
      if (ptr != IntPtr.Zero) NativeThingHandle.FreeData(ptr);
    }

    return base.HandleShowText(str);
  }

  /// <summary>
  /// Switches to another page and content section but keeps the layouts dictionary, so glyphs used
  /// on several pages gather in the same entries.
  /// </summary>
  public void Reinitialize(PageRef atomicContext, ContentStreamParserBase cacheSection) {
    SetResources(new NameResolver(atomicContext));
    page = atomicContext;
    ProcessOperators(cacheSection);
  }
  /// <summary>
  /// Passes the font's key bytes, source and atom plus the text to the page's native reader.
  /// GC.KeepAlive keeps this instance reachable until that call has returned.
  /// </summary>
  public void ShapeRun(AtomReference font, string s, out IntPtr memory, out int size) {
    page.ReadBuffer(decoder, font.GetKeyBytes(), font.GetSource(), font.GetAtom(), s, out memory, out size);
    GC.KeepAlive(this);
  }
  /// <summary>
  /// Returns only finished layouts. The result is null when the font was never seen or is still a
  /// GlyphLayoutEntry waiting for LayoutText.
  /// </summary>
  public EntryHolder TryGetCachedLayout(AtomReference font) {
    EntryHolder ac;
    layouts.TryGetValue(font.GetKey(), out ac);
    return ac is GlyphLayoutEntry ? null : ac;
  }
  /// <summary>
  /// Encodes one collected font as a chunk written to file under the next fontId, and records for
  /// each glyph ID its record index, bounds, advance and composite flag. It returns null for an
  /// unknown font and returns the stored result for a font already encoded, so a second call does
  /// no work.
  /// </summary>
  public EntryHolder LayoutText(PackedBitWriter file, ref ushort fontId, AtomReference font) {
		GlyphRecord glyph;
		char ch;
		GlyphLayoutEntry fontConfig;
    
    EntryHolder ac;
    if (!layouts.TryGetValue(font.GetKey(), out ac))
    { return null; }

    fontConfig = ac as GlyphLayoutEntry;
    if (fontConfig == null) { 
      return ac; 
    }

    bool hasNonSimpleRender = false;
		List<GlyphRecord> symbolList = null;
    ParallelKeyValueList<char, GlyphRecord> charMap = new ParallelKeyValueList<char, GlyphRecord>(fontConfig.GetEntries().Count);
    // From here on, the entry's source key, not the caller's key, is used for every native read
    // and for storing the result.
    font = fontConfig.GetSourceKey();
    try {
      // SortedDictionary yields the glyph IDs in ascending order.
      foreach (uint idx in fontConfig.GetEntries().Keys)
      {
			  glyph = default(GlyphRecord);
			  glyph.GlyphId = idx;
			  // ReadChar fills in the mapped character, a glyph name, the composite flag and a
			  // native outline buffer that this method must free. Its return value is the advance
			  // width.
			  glyph.AdvanceWidth = page.ReadChar(decoder, font.GetKeyBytes(), font.GetSource(), font.GetAtom(), idx, out ch, out glyph.Name, out glyph.IsComposite, out glyph.OutlineHandle);

			  // An unnamed glyph keeps its own character, and any character above 127 forces wide
			  // offsets. A named glyph always forces wide offsets and is given a private-use
			  // character below.
			  if (glyph.Name == null) {
          hasNonSimpleRender |= ch > 127;
          charMap.Append(ch, glyph);
        }
        else 
        { 
          hasNonSimpleRender = true;
          if (symbolList == null) {
            symbolList = new List<GlyphRecord>();
          }
          symbolList.Add(glyph);
        }
      }
      // Each named glyph takes the next character from U+E000 that charMap does not already hold.
      // For example, if an unnamed glyph already has U+E000, the first named glyph gets U+E001 and
      // the next gets U+E002. Once U+F8FF is passed, the remaining named glyphs get no character.
      if (symbolList != null) {
        ch = '\uE000';
        int n;
        for (n = 0; n < symbolList.Count; n++) {
          while (charMap.IndexOfKey(ch) >= 0 && ++ch <= '\uF8FF') { }
          if (ch > '\uF8FF') break;
          // The slot is cleared once its outline handle has moved into charMap, so the finally
          // block frees each buffer only once.
          glyph = symbolList[n]; symbolList[n] = default(GlyphRecord);
          charMap.Append(ch, glyph);
        }
      }

		  // Records and the offset table follow character order.
		  charMap.SortByKeys();

      int glyphRender = 0, mapping = 0;
      string fontFile = null;
      // Bit 0 of mapping turns on compression and bit 1 turns on encryption. The name is passed
      // through StripSubsetPrefix before it is stored.
      page.GetImageInfo(font.GetSource(), font.GetAtom(), 1, out mapping, out glyphRender, out fontFile);
      fontFile = ContentInterpreter.StripSubsetPrefix(fontFile);
      ChunkEncoder resourceData = new ChunkEncoder();
      resourceData.SetCompressed((mapping & 1) != 0);
      resourceData.SetEncrypted((mapping & 2) != 0);
      resourceData.SetName(fontFile);
      resourceData.SetWideOffsets(hasNonSimpleRender);
      resourceData.SetWideEntries(true);
      // The count is a ushort, so it is capped. For example, 70000 characters give 65535 records,
      // and the last 4465 glyphs get no record.
      resourceData.SetCount((ushort)(charMap.Count >= 65535 ? 65535 : charMap.Count));

      // Incrementing the caller's counter gives each encoded chunk a fresh id.
      ushort documentIdx = ++fontId;
      {
        ChunkEncoder.ChunkState gData;
        resourceData.WriteHeader(file, documentIdx, out gData);

        ushort i, count;
        for (i = 0, count = resourceData.GetCount(); i < count; i++) {
          glyph = charMap.ValueRef(i);

          Rectangle2 bounds = null;
          byte num;
          // The outline's first byte is the type of its first element. A missing buffer, a zero,
          // or a value of 5 or more produces an empty record.
          if (glyph.OutlineHandle == IntPtr.Zero) {
            num = 0;
          } else {
            num = NativeMemory2.ReadByte(glyph.OutlineHandle);
          }
          if (num <= 0 || num >= 5) {
            resourceData.WriteEmptyRecord(file, ref gData);
          } else {
            int dataIdx2 = 0;
            CurveBuilder pathWriter = new CurveBuilder();
            // A type-1 outline starts with a point: byte 0 is the type, byte 1 is skipped, X is at
            // offset 2 and Y at offset 10, leaving dataIdx2 at 18. Types 2 to 4 leave dataIdx2 at
            // 0, so ReadPathSegment reads that element itself. Every Y is negated, which flips the
            // vertical axis.
            if (num == 1) {
              NativeMemory2.ReadByte(glyph.OutlineHandle, dataIdx2 = dataIdx2 + 1);
              pathWriter.SetX(BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(glyph.OutlineHandle, dataIdx2 = dataIdx2 + 1)));
              pathWriter.SetY(-BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(glyph.OutlineHandle, dataIdx2 = dataIdx2 + 8)));
              dataIdx2 += 8;
            }

            resourceData.WriteCoordinates(file, ref gData, pathWriter.GetPoint());
            // Elements are read until a type byte outside 1 to 4 appears. EndRecord then reports
            // the record's bounds.
            while (ReadPathSegment(file, resourceData, ref gData, glyph.OutlineHandle, ref dataIdx2, pathWriter)) { }

            resourceData.EndRecord(file, ref gData, out bounds);
          }

          // A glyph's index in the chunk is its record index i.
          fontConfig.GetEntries()[glyph.GlyphId] = new EntryInfo(i, bounds, glyph.AdvanceWidth, glyph.IsComposite);
        }
        // Glyphs cut off by the 65535 cap keep their advance and composite flag, but get index
        // 65535 and no bounds.
        for (int k = resourceData.GetCount(); k < charMap.Count; k++) {
          glyph = charMap.ValueRef(k);
          fontConfig.GetEntries()[glyph.GlyphId] = new EntryInfo(65535, null, glyph.AdvanceWidth, glyph.IsComposite);
        }
        if (symbolList != null) {
          for (int k = 0; k < symbolList.Count; k++) {
            glyph = symbolList[k];
            fontConfig.GetEntries()[glyph.GlyphId] = new EntryInfo(65535, null, glyph.AdvanceWidth, glyph.IsComposite);
          }
        }
        // The offset table gets one character per written record. When the count was capped, only
        // the first characters are copied.
        char[] map = new char[resourceData.GetCount()];
        if (resourceData.GetCount() >= charMap.Count) {
          charMap.GetKeyList().CopyTo(map, 0);
        } else {
          for (int k = 0; k < resourceData.GetCount(); k++) {
            map[k] = charMap.KeyRef(k);
          }
        }

        // WrapResult stores the chunk key as the entry's context and returns a new holder, which
        // replaces the pending entry below.
        ac = fontConfig.WrapResult(resourceData.WriteOffsets(file, ref gData, map));
      }
    } finally {
      // Every outline buffer still held is freed here, even when encoding throws. Cleared symbol
      // slots hold IntPtr.Zero and are skipped.
      int i = 0, count = charMap.Count;
      IntPtr ptr;
      for (; i < count; i++) {
        ptr = charMap.ValueRef(i).OutlineHandle;
        if (ptr != IntPtr.Zero) { NativeThingHandle.FreeData(ptr); }
      }
      if (symbolList != null) {
        for (i = 0, count = symbolList.Count; i < count; i++) {
          ptr = symbolList[i].OutlineHandle;
          if (ptr != IntPtr.Zero) { NativeThingHandle.FreeData(ptr); }
        }
      }
    }

    GC.KeepAlive(this);
		// Storing the wrapped holder under the source key makes later TryGetCachedLayout and
		// LayoutText calls return it directly.
		layouts[fontConfig.GetSourceKey().GetKey()] = ac;
    return ac;
  }

	/// <summary>
	/// Reads one outline element at dataIdx, writes it through the encoder and advances dataIdx
	/// past it. An unknown type byte writes nothing and returns false, which ends the outline. Each
	/// element has a type byte and 8 bytes per coordinate: type 1 takes 18 bytes (one extra skipped
	/// byte), type 2 takes 17, type 3 takes 33 and type 4 takes 49.
	/// </summary>
	private static bool ReadPathSegment(PackedBitWriter writer, ChunkEncoder encoder, ref ChunkEncoder.ChunkState state, IntPtr _handle, ref int dataIdx, CurveBuilder pathWriter) {
		double x1, x2, x3, y1, y2, y3;
		byte elementType = NativeMemory2.ReadByte(_handle, dataIdx);
		dataIdx = dataIdx + 1;
		switch (elementType) {
			// A move is written with WriteDeltaCoordinates rather than appended as a segment.
			case 1: {
				NativeMemory2.ReadByte(_handle, dataIdx);
				// moveTo
				dataIdx = dataIdx + 1;
				pathWriter.SetX(BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				pathWriter.SetY(-BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				encoder.WriteDeltaCoordinates(writer, ref state, pathWriter.GetPoint());
				return true;
			}
			case 2: {
				// lineTo
				pathWriter.SetIsLine(true);
				pathWriter.SetX(BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				pathWriter.SetY(-BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				encoder.AppendOperator(writer, ref state, pathWriter);
				return true;
			}
			// Quadratic segment: the control point comes first, then the end point.
			case 3: {
				pathWriter.SetIsLine(false);
				pathWriter.SetControlX(BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				pathWriter.SetControlY(-BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				pathWriter.SetX(BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				pathWriter.SetY(-BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx)));
				dataIdx = dataIdx + 8;
				encoder.AppendOperator(writer, ref state, pathWriter);
				return true;
			}
			// A cubic is written as four quadratic pieces. The on-curve points between the pieces
			// are midpoints of consecutive controls. For example, X controls 0, 2, 4 and 6 give
			// points 1, 3 and 5, and the last piece ends at x3.
			case 4: {
				x1 = BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx));
				dataIdx = dataIdx + 8;
				y1 = -BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx));
				dataIdx = dataIdx + 8;
				x2 = BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx));
				dataIdx = dataIdx + 8;
				y2 = -BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx));
				dataIdx = dataIdx + 8;
				x3 = BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx));
				dataIdx = dataIdx + 8;
				y3 = -BitConverter.Int64BitsToDouble(NativeMemory2.ReadInt64(_handle, dataIdx));
				dataIdx = dataIdx + 8;

				double xa, ya, xa1, ya1;
				// Each axis is split separately, starting from the builder's current point. x1 and
				// x2 (and y1 and y2) are overwritten with the two middle controls.
				CurveBuilder.SplitCubic(pathWriter.GetX(), x1, x2, x3, out xa, out x1, out x2, out xa1);
				CurveBuilder.SplitCubic(pathWriter.GetY(), y1, y2, y3, out ya, out y1, out y2, out ya1);

				pathWriter.SetIsLine(false);
				pathWriter.SetControlX(xa);
				pathWriter.SetControlY(ya);
				pathWriter.SetX((xa + x1) / 2);
				pathWriter.SetY((ya + y1) / 2);
				encoder.AppendOperator(writer, ref state, pathWriter);

				pathWriter.SetControlX(x1);
				pathWriter.SetControlY(y1);
				pathWriter.SetX((x1 + x2) / 2);
				pathWriter.SetY((y1 + y2) / 2);
				encoder.AppendOperator(writer, ref state, pathWriter);

				pathWriter.SetControlX(x2);
				pathWriter.SetControlY(y2);
				pathWriter.SetX((x2 + xa1) / 2);
				pathWriter.SetY((y2 + ya1) / 2);
				encoder.AppendOperator(writer, ref state, pathWriter);

				pathWriter.SetControlX(xa1);
				pathWriter.SetControlY(ya1);
				pathWriter.SetX(x3);
				pathWriter.SetY(y3);
				encoder.AppendOperator(writer, ref state, pathWriter);

				return true;
			}
			default: {
				return false;
			}
		}
	}

  /// <summary>
  /// Pending per-font entry: the source key plus a sorted map from glyph ID to EntryInfo, where
  /// each value stays null until LayoutText fills it in.
  /// </summary>
  private sealed class GlyphLayoutEntry : EntryHolder {
    private AtomReference sourceKey;

	  public GlyphLayoutEntry(AtomReference fontAtom) {
		  sourceKey = fontAtom;
		  Entries = new SortedDictionary<uint, EntryInfo>();
	  }

	  public AtomReference GetSourceKey() { return sourceKey; }

	  public EntryHolder WrapResult(CompactKey atom) 
    {
		  Context = atom;
		  return new EntryHolder(this);
	  }
	  /// <summary>
	  /// Reads size 32-bit IDs at a 4-byte stride. A repeated ID collapses to one key and is reset
	  /// to null.
	  /// </summary>
	  public void AddGlyphIds(IntPtr memory, int size) {
		  for (int i = 0; i < size; i++)
		  {
			  uint idx = (uint)NativeMemory2.ReadInt32(memory, 4 * i);
			  Entries[idx] = null;
		  }
	  }
  }

	/// <summary>
	/// Per-glyph data gathered by LayoutText. OutlineHandle refers to a native buffer that
	/// LayoutText frees.
	/// </summary>
	[StructLayout (LayoutKind.Auto)]
	private struct GlyphRecord {

		public uint GlyphId;
		public string Name;
		public bool IsComposite;
		public IntPtr OutlineHandle;
		public int AdvanceWidth;
	}
}
/// <summary>
/// Element accepted only over a StringAtom. Its constructors throw ArgumentException when
/// initialization fails.
/// </summary>
internal sealed class NamedAtomElement : SimpleElement3 {
  public NamedAtomElement() { }
  public NamedAtomElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject definition) : this() {
    if (!Initialize(atom, definition)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }
  public NamedAtomElement(IndirectObject definition) : this() {
    if (!Initialize(definition)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }
  /// <summary>
  /// Copy makes the element own its atom and Reference makes it not. The element is then
  /// initialized with a new StringAtom in the other element's document.
  /// </summary>
  public NamedAtomElement(WebAlvetor.IG.Elements.Element element, CreateMode copyMode = 0) : this() {
    if (copyMode == CreateMode.Copy) { SetOwnsAtom(true); }
    if (copyMode == CreateMode.Reference) { SetOwnsAtom(false); }
    AttachDocument(element.GetDocument());
  }
  /// <summary>
  /// Creates a new StringAtom in the given document. The result of Initialize is ignored.
  /// </summary>
  protected override void AttachDocument(IndirectObject other) {
    Initialize(new StringAtom(), other);
  }
  /// <summary>
  /// Succeeds only when base initialization succeeds and the atom is a StringAtom.
  /// </summary>
  public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject definition) {
    return base.Initialize(atom, definition) && GetAtom() is StringAtom;
  }
  public string GetText() {
    return GetName().Text;
  }
  public void SetText(string value) {
    GetName().Text = value;
  }
}
/// <summary>
/// Element accepted only over a DictAtom. Its constructors throw ArgumentException when
/// initialization fails.
/// </summary>
internal class MetadataElement : WebAlvetor.IG.Elements.Element {
  public MetadataElement() { }
  public MetadataElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject definition) : this() {
    if (!Initialize(atom, definition)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }
  public MetadataElement(IndirectObject definition) : this() {
    if (!Initialize(definition)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  public MetadataElement(WebAlvetor.IG.Elements.Element element, CreateMode copyMode = 0) : this() {
    if (copyMode == CreateMode.Copy) { SetOwnsAtom(true); }
    if (copyMode == CreateMode.Reference) { SetOwnsAtom(false); }
    AttachDocument(element.GetDocument());
  }
  public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject definition) {
    return base.Initialize(atom, definition) && GetAtom() is DictAtom;
  }
  /// <summary>
  /// Adds one key to the base class's list.
  /// </summary>
  internal override void CollectKeys(List<string> a) {
    base.CollectKeys(a);
    a.AddRange(new string[] { ManifestStrings.ResolveString(-42070989) });
  }
  /// <summary>
  /// The base classification wins. Only when it returns 0 are the three keys marked TextString, and
  /// any other key stays 0.
  /// </summary>
  public override ElementFlags GetKeyKind(string definitionName) {
    ElementFlags value = base.GetKeyKind(definitionName);
    if (value != 0) return value;

    if (definitionName == ManifestStrings.ResolveString(-42045466)) value = ElementFlags.TextString;
    else if (definitionName == ManifestStrings.ResolveString(-42070989)) value = ElementFlags.TextString;
    else if (definitionName == ManifestStrings.ResolveString(-42011989)) value = ElementFlags.TextString;

    return value;
  }
  /// <summary>
  /// A return inside the try still runs the finally block, so EndElement follows BeginElement even
  /// when the visitor declines. Exceptions are reported to the visitor instead of escaping.
  /// </summary>
  public override void Accept(ContentVisitor context) {
    try {
      if (!context.BeginElement(this)) return;
      base.Accept(context);
      SetVisitor(context);
      context.BeginKey(ManifestStrings.ResolveString(-42045466));
      string val = GetLabel();
      // The label is passed on only when it is non-null and differs from one fixed value.
      if (val != ManifestStrings.ResolveString(-42009358) && val != null) {
        context.ProcessOperator(val);
      }
      context.BeginKey(ManifestStrings.ResolveString(-42070989));
      // A missing caption opens a block in the visitor.
      if (GetCaption() == null) { 
        context.BeginBlock();
      }
      context.BeginKey(ManifestStrings.ResolveString(-42011989));
      GetLink();
    } catch (Exception x) {
      context.ReportError(this, x);
    } finally {
      SetVisitor(null);
      context.EndElement(this);
    }
  }
  public string GetLabel() { return GetStringValue(ManifestStrings.ResolveString(-42045466)); }
  public void SetLabel(string value) { SetStringValue(ManifestStrings.ResolveString(-42045466), value); }
  public string GetCaption() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
  public void SetCaption(string value) { SetStringValue(ManifestStrings.ResolveString(-42070989), value); }
  public string GetLink() { return GetNameValue(ManifestStrings.ResolveString(-42011989)); }
  public void SetLink(string value) { SetNameValue(ManifestStrings.ResolveString(-42011989), value); }

  public override void ResetElements() {
    base.ResetElements();
  }
}

internal sealed partial class ValueRangeElement : ElementBase3 {
	/// <summary>
	/// Cached child elements, cleared by ResetElements.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement16 outline;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.AtomicArrayElement<double> valueCache;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected ShapeElement styleRef;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected RectangleElement tag;
  /// <summary>
  /// A new element owns its atom by default, and the element-copy constructor may change that.
  /// </summary>
  public ValueRangeElement() { SetOwnsAtom(true); }
	public ValueRangeElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject definition) : this() {
		if (!Initialize(atom, definition)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
	public ValueRangeElement(IndirectObject definition) : this() {
		if (!Initialize(definition)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}
	public ValueRangeElement(WebAlvetor.IG.Elements.Element element, CreateMode copyMode = 0) : this() {
		if (copyMode == CreateMode.Copy) { SetOwnsAtom(true); }
		if (copyMode == CreateMode.Reference) { SetOwnsAtom(false); }
		AttachDocument(element.GetDocument());
	}
  internal override void CollectKeys(List<string> a) {
    base.CollectKeys(a);
    a.AddRange(new string[] { ManifestStrings.ResolveString(-42070989) });
  }
  /// <summary>
  /// The base classification wins. Otherwise the six keys map to Name, Name, Array, Dictionary,
  /// Dictionary and String, and any other key stays 0.
  /// </summary>
  public override ElementFlags GetKeyKind(string definitionName) {
    ElementFlags value = base.GetKeyKind(definitionName);
    if (value != 0) return value;

    if (definitionName == ManifestStrings.ResolveString(-42070989)) value = ElementFlags.Name;
    else if (definitionName == ManifestStrings.ResolveString(-42072913)) value = ElementFlags.Name;
    else if (definitionName == ManifestStrings.ResolveString(-42072924)) value = ElementFlags.Array;
    else if (definitionName == ManifestStrings.ResolveString(-42072899)) value = ElementFlags.Dictionary;
    else if (definitionName == ManifestStrings.ResolveString(-42074090)) value = ElementFlags.Dictionary;
    else if (definitionName == ManifestStrings.ResolveString(-42074012)) value = ElementFlags.String;
    return value;
  }
  public override void Accept(ContentVisitor context) {
    try {
      if (!context.BeginElement(this)) return;
      base.Accept(context);

      SetVisitor(context);
      context.BeginKey(ManifestStrings.ResolveString(-42070989));

      string val = GetTypeName();
      // A missing type name opens a block. A present one is passed on unless it equals one fixed
      // value.
      if (val == null) context.BeginBlock();
      if (val != ManifestStrings.ResolveString(-42021223) && val != null) {
        context.ProcessOperator(val);
      }

      context.BeginKey(ManifestStrings.ResolveString(-42072913));
      {
        GroupElement16 itemDef = GetOutline();
        if (itemDef != null) itemDef.Accept(context);
      }

      context.BeginKey(ManifestStrings.ResolveString(-42072924));
      {
        IList<double> items = GetValues();
        if (items != null) {
          double item;
          int n, count = items.Count;
          try {
            valueCache.SetVisitor(GetVisitor());
            for (n = 0; n < count; n++) {
              item = items[n];
              // Only values outside 0 to 1 reach the visitor, as text. For example, -0.5 and 1.2
              // are passed on and 0.5 is not. NaN fails both tests.
              if (item < 0) context.ProcessOperator(item.ToString());
              if (item > 1) context.ProcessOperator(item.ToString());
            }
          } finally {
            valueCache.SetVisitor(null);
          }
        }
      }

      context.BeginKey(ManifestStrings.ResolveString(-42072899));
      {
        ShapeElement itemDef = GetStyleRef();
        if (itemDef != null) itemDef.Accept(context);
      }

      context.BeginKey(ManifestStrings.ResolveString(-42074090));
      {
        RectangleElement itemDef = GetTag();
        if (itemDef != null) itemDef.Accept(context);
      }

      context.BeginKey(ManifestStrings.ResolveString(-42074012));
      _ = Text;
    }
    catch (Exception x) {
      context.ReportError(this, x);
    } finally {
      SetVisitor(null);
      context.EndElement(this);
    }
  }

  public override string Text {
    get { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
    set { SetStringValue(ManifestStrings.ResolveString(-42074012), value); }
  }

  /// <summary>
  /// Drops the cached child elements after the base reset, so none of them outlives it.
  /// </summary>
  public override void ResetElements() {
    base.ResetElements();

    outline = null;
    valueCache = null;
    styleRef = null;
    tag = null;
  }
}

/// <summary>
/// Identity wrapper for a double. The same instance is always equal; otherwise two values are equal
/// when NumericHelper.IsNearZero accepts their difference, and a non-DoubleValue is never equal.
/// </summary>
internal sealed class DoubleValue : IdentityBase {
  private double value;

  public DoubleValue(double value) 
  {
    this.value = value;
  }
  public override bool IsEqualTo(IdentityBase other) {
    if (ReferenceEquals(other, this)) return true;

    DoubleValue that = other as DoubleValue;
    return that != null && NumericHelper.IsNearZero(this.value - that.value);
  }

  public double GetMagnitude() { return value; }
}
