/*
 * Builds frame objects, resolves font families and keeps per-document lookup tables, passing most
 * keyed lookups to an AssemblyEmitContext that only the root scope owns. Child scopes made by
 * CreateChild reach that context through their parent but keep their own adapter cache.
 * BuildFrame, BuildFrameForSource, BuildItemFrame and PrepareRoot each draw into a fresh child
 * scope and turn what it holds into a form object. The two LoadResource overrides call an
 * installed resolver delegate when one is set; otherwise they build a frame from the current state
 * and cache it on the camera or on the signature's second value. The store and fetch pairs record
 * entries in the emit context and wrap them into Slot values, whose Value is set only when the
 * wrapped handle is non-null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed partial class ResolutionScope : ContentStateManager
{
	/// <summary>
	/// When set, LoadResource(ViewportBinding) returns this delegate's slot and hasPreSignature
	/// unchanged, skipping the default frame building.
	/// </summary>
	internal delegate Slot<IndirectObject> PrimaryResolver(ViewportBinding sip, out bool hasPreSignature);
	/// <summary>
	/// When set, it replaces the default path of LoadResource(ProviderAdapter, Rectangle2); the
	/// requested rectangle is not passed to it.
	/// </summary>
	internal delegate Slot<IndirectObject> ItemResolver(ProviderAdapter signature);

	/// <summary>
	/// Ids resolved through ManifestStrings and compared with the current culture's three-letter
	/// Windows language name when ResolveFontFamily gets script 0; any match selects
	/// TextEncoding.Latin.
	/// </summary>
	private static readonly int[] LatinLanguageIds = {
		-42062427, -42062413, -42062455, -42062457, -42062435, -42062357, -42062367, -42062337,
		-42062347, -42062397, -42062375, -42062377, -42065363, -42065349, -42065359, -42065393,
		-42065403, -42065389, -42065303, -42065305, -42065283, -42065333, -42065343, -42065313,
		-42065323, -42065245, -42065223, -42065225, -42065267, -42065253, -42065263, -42065169,
		-42065179, -42065165, -42065207, -42065209, -42065187, -42065109, -42065119, -42065089,
		-42065099, -42065149, -42065127, -42065129, -42065043, -42065029, -42065039, -42065073,
		-42065083, -42065069, -42064983, -42064985, -42064963, -42065013, -42065023, -42064993,
		-42065003, -42064925, -42064903, -42064905, -42064947
	};
	/// <summary>
	/// Same matching as LatinLanguageIds; a match selects TextEncoding.ChineseS, and the
	/// traditional list below selects ChineseT.
	/// </summary>
	private static readonly int[] SimplifiedChineseLanguageIds = { -42065873, -42065883 };
	private static readonly int[] TraditionalChineseLanguageIds = { -42065869, -42065911, -42065913 };

	/// <summary>
	/// Null on a root scope. Only the private constructor sets it, and CreateChild always passes a
	/// root, so every child points straight at the root.
	/// </summary>
	private ResolutionScope parent;
	private PrimaryResolver primaryResolver;
	private ItemResolver itemResolver;

	/// <summary>
	/// Root constructor: this scope owns the emit context, asPDF is handed to SetSuppressed, and
	/// cached adapters are ordered by the defaults' MemberComparer.
	/// </summary>
	public ResolutionScope(ShapeRenderer.RendererDefaults defaults, FlagValue client, Document2 document, bool asPDF) : base(defaults,client) {
		emitContext=new AssemblyEmitContext(defaults, document);
		emitContext.SetSuppressed(asPDF);
		adapterCache=new SortedDictionary<AssemblyEmitContext.MemberKey, ProviderAdapter>(defaults.MemberComparer);
	}

	/// <summary>
	/// Child constructor: no emit context is created, so lookups fall through to the parent. The
	/// parent's page info is cast to RendererDefaults for its comparer, so it must be that type or
	/// the cast throws.
	/// </summary>
	private ResolutionScope(ResolutionScope lu): base(lu.GetPageInfo(),lu.GetRenderOptions()) {
		parent=lu;
		adapterCache=new SortedDictionary<AssemblyEmitContext.MemberKey, ProviderAdapter>(((ShapeRenderer.RendererDefaults)(object)lu.GetPageInfo()).MemberComparer);
	}
	/// <summary>
	/// Returns this scope's own context, otherwise the parent's; roots set it in their constructor,
	/// so the walk ends there.
	/// </summary>
	private AssemblyEmitContext GetEmitContext() {
		return emitContext??parent.GetEmitContext();
	}

	public PrimaryResolver GetPrimaryResolver() {
		return primaryResolver;
	}
	public void SetPrimaryResolver(PrimaryResolver lu) {
		primaryResolver=lu;
	}
	public ItemResolver GetItemResolver() {
		return itemResolver;
	}
	public void SetItemResolver(ItemResolver lu) {
		itemResolver=lu;
	}
	/// <summary>
	/// Because children hold no emit context, calling this on a child updates the root's context
	/// through the parent call.
	/// </summary>
	public void PropagateSettings(Document2 document) {
		if(emitContext!=null) {
			emitContext.SetPage(document);
		}
		if(parent!=null) {
			parent.PropagateSettings(document);
		}
	}
	/// <summary>
	/// Passing parent??this makes a child of a child another direct child of the same root, so the
	/// tree never grows deeper than one level.
	/// </summary>
	public ResolutionScope CreateChild() {
		return new ResolutionScope(parent??this);
	}
	/// <summary>
	/// The adapter cache is cleared along with the base state, so GetOrCreateEntry rebuilds
	/// adapters after a reset.
	/// </summary>
	public override void Reset() {
		base.Reset();
		adapterCache.Clear();
	}
	public override PageResourceCache GetDocument() {
		return GetEmitContext();
	}
	/// <summary>
	/// Default path: take the current state's entry as source. A base layer that is present, not
	/// clipped and not rotated drops the source; a rotated one is inverted in place and used as the
	/// transform. hasPreSignature ends true only when a source frame was built.
	/// </summary>
	protected override Slot<IndirectObject> LoadResource(ViewportBinding sip, out bool hasPreSignature) {
		if(primaryResolver!=null) {
			return primaryResolver(sip, out hasPreSignature);
		} else {
			IndirectObject svSrc=GetCurrentState().GetEntries().Value;
			hasPreSignature=svSrc!=null;
			AffineMatrix3 matrix=GetCurrentState().GetBaseLayer();
			if(svSrc!=null&&matrix!=null&&!matrix.IsClipped()) {
				if(!matrix.IsRotated()) {
					svSrc=null;
				} else {
					matrix.Invert();
				}
			}
			IndirectObject svDst;
			if(svSrc!=null) {
				// A source frame is built anew on every call; requireRoot true makes a failed
				// viewport transform yield null and so an empty slot.
				svDst=BuildFrameForSource(matrix,svSrc, sip.GetTransform(), sip.GetCamera().GetSecond(),true);
				hasPreSignature=svDst!=null;
				if(svDst==null) {
					return Slot<IndirectObject>.Empty();
				}
			} else {
				hasPreSignature=false;
				// Without a source, the frame is built once and cached on the camera's Context, so
				// later calls for the same camera reuse it.
				svDst=sip.GetCamera().Context;
				if(svDst==null) {
					// svSrc is null here, so BuildFrameForSource skips root preparation, and the
					// null transform makes it always draw the camera's pixmap.
					svDst=BuildFrameForSource(matrix,svSrc,null,sip.GetCamera().GetSecond(),true);
					if(svDst==null) {
						return Slot<IndirectObject>.Empty();
					}
					sip.GetCamera().Context=svDst;
				}
			}
			return WrapFrame(svDst);
		}
	}
	/// <summary>
	/// Follows the same source rule as the other overload. With a source, a new frame is built each
	/// call and its page dictionary is discarded; without one, a single form is cached on the
	/// signature's second value and reused.
	/// </summary>
	protected override Slot<IndirectObject> LoadResource(ProviderAdapter signature, Rectangle2 rect) {
		if(itemResolver!=null) {
			return itemResolver(signature);
		} else {
			IndirectObject svSrc=GetCurrentState().GetEntries().Value;
			AffineMatrix3 matrix=GetCurrentState().GetBaseLayer();
			if(svSrc!=null&&matrix!=null&&!matrix.IsClipped()) {
				if(!matrix.IsRotated()) {
					svSrc=null;
				} else {
					matrix.Invert();
				}
			}
			IndirectObject svDst;
			if(svSrc!=null) {
				StreamObject svListNew;
				svDst=BuildFrame(matrix,svSrc,signature.GetSecondValue().GetSecond(),rect,out svListNew);
				if(svDst==null) {
					return Slot<IndirectObject>.Empty();
				}
			} else {
				svDst=signature.GetSecondValue().CachedForm;
				if(svDst!=null) {
					// Precondition: the cached stream's dictionary holds an array of at least four
					// numbers under this key, the same key PrepareRoot reads its box from.
					var bounds=(ArrayAtom)(object)((DictAtom)(object)signature.GetSecondValue().CachedStream.Content)[ManifestStrings.ResolveString(-42045524)];
					var aX=(NumberAtom)(object)bounds[0];
					var bX=(NumberAtom)(object)bounds[1];
					var cX=(NumberAtom)(object)bounds[2];
					var dX=(NumberAtom)(object)bounds[3];
					var xPos=aX.RealValue;
					var yPos=bX.RealValue;
					// The array is read as two corners: values 0,0,10,10 give crop X=0, Y=0,
					// Width=10, Height=10; after the expansion X, Y, X+Width and Y+Height are
					// written back into the same atoms, so the cached form covers every rectangle
					// requested so far.
					var crop=new Rectangle2(xPos,yPos,cX.RealValue-xPos,dX.RealValue-yPos);
					crop.ExpandToInclude(rect);
					aX.RealValue=crop.X;
					bX.RealValue=crop.Y;
					cX.RealValue=crop.X+crop.Width;
					dX.RealValue=crop.Y+crop.Height;
				} else {
					// The out argument writes the page dictionary straight into CachedStream,
					// which the cached-form branch above reads back on later calls.
					svDst=BuildFrame(matrix,svSrc,signature.GetSecondValue().GetSecond(),rect,out signature.GetSecondValue().CachedStream);
					if(svDst==null) {
						return Slot<IndirectObject>.Empty();
					}
					signature.GetSecondValue().CachedForm=svDst;
				}
			}
			return WrapFrame(svDst);
		}
	}
	/// <summary>
	/// Goes to the context's TryAddSource, while TryFindNamedLink goes to TryFindSource.
	/// </summary>
	public bool TryFindLink(ElementBase element, ColorMatrix3 name, out AssemblyEmitContext.TypeKey key) {
		return GetEmitContext().TryAddSource(element,name,out key);
	}
	public bool TryFindNamedLink(ElementBase element, ColorMatrix3 name, out AssemblyEmitContext.TypeKey key) {
		return GetEmitContext().TryFindSource(element,name,out key);
	}
	/// <summary>
	/// The pair is always recorded. With keepReverse the slot carries the pair and a null handle
	/// without wrapping; otherwise the first element is wrapped and Value is set only if that
	/// succeeds.
	/// </summary>
	public Slot<SourcePair> StoreResult(AssemblyEmitContext.TypeKey key, SourcePair pair, bool keepReverse) {
		GetEmitContext().AddEntry(key,pair);
		if(keepReverse) {
			return new Slot<SourcePair>(null, pair);
		} else {
			var result=new Slot<SourcePair>();
			result.Handle=WrapPdfObject(pair.GetFirst());
			if(result.Handle!=null) {
				result.Value=pair;
			}
			return result;
		}
	}
	/// <summary>
	/// A missing entry gives an empty slot. forceRoot returns the stored pair with no handle;
	/// otherwise a failed wrap of the first element clears Value as well.
	/// </summary>
	public Slot<SourcePair> FetchResult(AssemblyEmitContext.TypeKey key, bool forceRoot) {
		var result=new Slot<SourcePair>();
		result.Value=GetEmitContext().GetEntry(key);
		if(!forceRoot&&result.Value!=null) {
			result.Handle=WrapPdfObjectContent(result.Value.GetFirst());
			if(result.Handle==null) {
				result.Value=null;
			}
		}
		return result;
	}
	/// <summary>
	/// Slot keys follow the same add/find split as the other keys: this calls TryAddSlot, the Alt
	/// variant TryFindSlot.
	/// </summary>
	public bool TryFindSlot(GeometryBase geometry, ushort index, out AssemblyEmitContext.SlotKey slot) {
		return GetEmitContext().TryAddSlot(geometry,index,out slot);
	}
	public bool TryFindSlotAlt(GeometryBase geometry, ushort index, out AssemblyEmitContext.SlotKey slot) {
		return GetEmitContext().TryFindSlot(geometry,index,out slot);
	}
	public void SetSlot(AssemblyEmitContext.SlotKey slot, AssemblyEmitContext.ChainLink link) {
		GetEmitContext().AddSlotEntry(slot,link);
	}
	public AssemblyEmitContext.ChainLink GetSlot(AssemblyEmitContext.SlotKey slot) {
		return GetEmitContext().GetSlotEntry(slot);
	}
	/// <summary>
	/// Wraps through WrapFrame, while ResolveSlot wraps through WrapFrameWithLayout; a null target
	/// gives an empty slot in both.
	/// </summary>
	public Slot<IndirectObject> ResolveSlotFrame(AssemblyEmitContext.ChainLink link) {
		var target=link.ResolveTarget();
		if(target==null) {
			return Slot<IndirectObject>.Empty();
		}
		return WrapFrame(target);
	}
	public Slot<IndirectObject> ResolveSlot(AssemblyEmitContext.SlotKey slot) {
		AssemblyEmitContext.ChainLink link=GetEmitContext().GetSlotEntry(slot);
		if(link==null) {
			return Slot<IndirectObject>.Empty();
		}
		var target=link.ResolveTarget();
		if(target==null) {
			return Slot<IndirectObject>.Empty();
		}
		return WrapFrameWithLayout(target);
	}
	/// <summary>
	/// Value is set only when WrapFontResource returns a handle, so a failed wrap yields a slot
	/// with both parts unset.
	/// </summary>
	public Slot<IndirectObject> WrapFrame(IndirectObject svRoot) {
		var result=new Slot<IndirectObject>();
		result.Handle=WrapFontResource(svRoot);
		if(result.Handle!=null) {
			result.Value=svRoot;
		}
		return result;
	}
	public Slot<IndirectObject> WrapFrameWithLayout(IndirectObject frame) {
		var result=new Slot<IndirectObject>();
		result.Handle=WrapFontResourceBox(frame);
		if(result.Handle!=null) {
			result.Value=frame;
		}
		return result;
	}
	public Slot<ContextPair2> WrapItem(ContextPair2 context) {
		var result=new Slot<ContextPair2>();
		result.Handle=WrapPdfObject(context.GetImage());
		if(result.Handle!=null) {
			result.Value=context;
		}
		return result;
	}
	public bool TryFindMatch(IHierarchyNode node, AffineMatrix3 matrix, ColorMatrix3 fieldName, out AssemblyEmitContext.MemberKey key) {
		return GetEmitContext().TryAddMember(node,matrix,fieldName,out key);
	}
	public bool TryFindFallbackMatch(IHierarchyNode node, AffineMatrix3 matrix, ColorMatrix3 fieldName, out AssemblyEmitContext.MemberKey key) {
		return GetEmitContext().TryFindMember(node,matrix,fieldName,out key);
	}
	/// <summary>
	/// The member entry stays in the emit context even if wrapping fails and null is returned.
	/// SortedDictionary.Add throws on a key already cached, so each key may be added once between
	/// resets.
	/// </summary>
	public ProviderAdapter AddEntry(AssemblyEmitContext.MemberKey key, ItemPair item) {
		GetEmitContext().AddMemberEntry(key,item);
		Slot<ItemPair> wrapped;
		wrapped=default(Slot<ItemPair>);
		wrapped.Handle=WrapImageResource(item.GetFirst());
		if(wrapped.Handle==null) {
			return null;
		}
		wrapped.Value=item;
		var sig=new ProviderAdapter(wrapped);
		adapterCache.Add(key, sig);
		return sig;
	}
	/// <summary>
	/// Checks the local cache first, then the emit context; this path wraps with WrapFormResource
	/// whereas AddEntry uses WrapImageResource. Failures are not cached and are retried on the next
	/// call.
	/// </summary>
	public ProviderAdapter GetOrCreateEntry(AssemblyEmitContext.MemberKey key) {
		if(adapterCache.TryGetValue(key, out var sig)) {
			return sig;
		}
		var wrapped=new Slot<ItemPair>();
		wrapped.Value=GetEmitContext().GetMemberEntry(key);
		if(wrapped.Value==null) {
			return null;
		}
		wrapped.Handle=WrapFormResource(wrapped.Value.GetFirst());
		if(wrapped.Handle==null) {
			return null;
		}
		sig=new ProviderAdapter(wrapped);
		adapterCache.Add(key, sig);
		return sig;
	}
	public void SetValue(AssemblyEmitContext.MethodKey key, MethodEntry entry) {
		GetEmitContext().AddMethodEntry(key,entry);
	}
	public MethodEntry GetValue(AssemblyEmitContext.MethodKey key) {
		return GetEmitContext().GetMethodEntry(key);
	}
	/// <summary>
	/// Parses with the invariant culture, allowing surrounding spaces, a sign, a decimal point,
	/// comma thousands separators and an exponent: "  -1,234.5e2 " gives -123450, while currency
	/// symbols or parentheses fail.
	/// </summary>
	public bool TryParseNumber(FontObject contents, string text, out double value) {
		return double.TryParse(ReadStringEntry(contents.ObjectId,text),NumberStyles.AllowLeadingWhite|NumberStyles.AllowTrailingWhite|NumberStyles.AllowLeadingSign|NumberStyles.AllowDecimalPoint|NumberStyles.AllowThousands|NumberStyles.AllowExponent,NumberFormatInfo.InvariantInfo,out value);
	}
	/// <summary>
	/// Maps the script byte to an encoding and the requested name to a family name, then looks the
	/// font up. On return, bold and italic remain true only where the chosen name does not already
	/// carry that style.
	/// </summary>
	public Slot<FontObject> ResolveFontFamily(string name, byte script, ref bool bold, ref bool italic) {
		TextEncoding script2;
		switch(script) {
			case 0: { // auto
				// Script 0 chooses the encoding from the current thread's culture; any culture
				// matching none of the lists falls back to Unicode.
				var languageName=System.Threading.Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName;
				if(MatchesAny(languageName, LatinLanguageIds)) {
					script2 =TextEncoding.Latin;
				} else if(languageName==ManifestStrings.ResolveString(-42064933)) {
					script2 =TextEncoding.Japanese;
				} else if(languageName==ManifestStrings.ResolveString(-42064943)) {
					script2 =TextEncoding.Korean;
				} else if(MatchesAny(languageName, SimplifiedChineseLanguageIds)) {
					script2 =TextEncoding.ChineseS;
				} else if(MatchesAny(languageName, TraditionalChineseLanguageIds)) {
					script2 =TextEncoding.ChineseT;
				} else {
					script2 =TextEncoding.Unicode;
				}
				break;
			}
			case 1: { // Western
				script2 =TextEncoding.Latin;
				break;
			}
			case 2: { // Japanese
				script2 =TextEncoding.Japanese;
				break;
			}
			case 3: { // Korean
				script2 =TextEncoding.Korean;
				break;
			}
			case 4: { // prcs
				script2 =TextEncoding.ChineseS;
				break;
			}
			case 5: { // cht
				script2 =TextEncoding.ChineseT;
				break;
			}
			// Every value above 5 lands here, as Unicode.
			default: { // Unicode
				script2 =TextEncoding.Unicode;
				break;
			}
		}
		var lockAttr=false;
		string value;
		if(string.IsNullOrEmpty(name)) {
			// SelectStandardFamily returns null for any encoding except Unicode, so other
			// encodings get the System.Drawing generic family name, or the requested name itself
			// in the branches that fall back to name.
			value=SelectStandardFamily(script2,-42065891,-42065821,-42065808,-42065849,ref bold,ref italic,ref lockAttr)??System.Drawing.FontFamily.GenericSerif.Name;
		} else if(name==ManifestStrings.ResolveString(-42055731)) {
			value=SelectStandardFamily(script2,-42065746,-42065784,-42065763,-42065691,ref bold,ref italic,ref lockAttr)??System.Drawing.FontFamily.GenericSansSerif.Name;
		} else if(name==ManifestStrings.ResolveString(-42065746)) {
			value=SelectStandardFamily(script2,-42065746,-42065784,-42065763,-42065691,ref bold,ref italic,ref lockAttr)??name;
		} else if(name==ManifestStrings.ResolveString(-42056658)) {
			value=SelectStandardFamily(script2,-42065730,-42065727,-42065708,-42065602,ref bold,ref italic,ref lockAttr)??System.Drawing.FontFamily.GenericMonospace.Name;
		} else if(name==ManifestStrings.ResolveString(-42065730)) {
			value=SelectStandardFamily(script2,-42065730,-42065727,-42065708,-42065602,ref bold,ref italic,ref lockAttr)??name;
		} else if(name==ManifestStrings.ResolveString(-42056644)) {
			value=SelectStandardFamily(script2,-42065891,-42065821,-42065808,-42065849,ref bold,ref italic,ref lockAttr)??System.Drawing.FontFamily.GenericSerif.Name;
		} else if(name==ManifestStrings.ResolveString(-42065891)) {
			value=SelectStandardFamily(script2,-42065891,-42065821,-42065808,-42065849,ref bold,ref italic,ref lockAttr)??name;
		} else if(name==ManifestStrings.ResolveString(-42056695)||name==ManifestStrings.ResolveString(-42055719)) {
			// These alias pairs map to fixed names without touching bold, italic or lockAttr, so
			// they still go through SelectBestFace.
			value=ManifestStrings.ResolveString(-42056616);
		} else if(name==ManifestStrings.ResolveString(-42056590)||name==ManifestStrings.ResolveString(-42056681)) {
			value=ManifestStrings.ResolveString(-42056535);
		} else if(name==ManifestStrings.ResolveString(-42056625)||name==ManifestStrings.ResolveString(-42056678)) {
			value=ManifestStrings.ResolveString(-42056519);
		} else {
			value=name;
		}
		FontObject font;
		// A standard family already names its styled variant, so it is only looked up; other names
		// pick the best installed face and may create a resource.
		if(lockAttr) {
			font=GetEmitContext().FindResource(value, script2);
		} else {
			value=SelectBestFace(value,ref bold,ref italic);
			font=GetEmitContext().FindOrCreateResource(value, script2);
		}
		if(font==null) {
			return Slot<FontObject>.Empty();
		}
		return WrapAnnotationSet(font);
	}
	private static bool MatchesAny(string value, int[] ids) {
		foreach(var id in ids) {
			if(value==ManifestStrings.ResolveString(id)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Only for Unicode. Picks one of four names by the bold and italic flags, then clears both and
	/// sets lockAttr, because the style is now part of the name.
	/// </summary>
	private string SelectStandardFamily(TextEncoding encoding, int regularId, int boldId, int italicId, int boldItalicId, ref bool bold, ref bool italic, ref bool lockAttr) {
		if(encoding!=TextEncoding.Unicode) {
			return null;
		}
		var value=SelectVariant(ManifestStrings.ResolveString(regularId),ManifestStrings.ResolveString(boldId),ManifestStrings.ResolveString(italicId),ManifestStrings.ResolveString(boldItalicId),bold,italic);
		bold=false;
		italic=false;
		lockAttr=true;
		return value;
	}
	private string SelectVariant(string regular, string boldName, string italicName, string boldItalicName, bool bold, bool italic) {
		if(italic&&bold) {
			return boldItalicName;
		} else if(italic) {
			return italicName;
		} else if(bold) {
			return boldName;
		}
		return regular;
	}
	/// <summary>
	/// Scans installed faces of the family, treating weight 700 or more as bold and 400 as regular,
	/// and returns the chosen face's PostScript name. Flags the face already satisfies are cleared;
	/// with no faces the name is returned unchanged.
	/// </summary>
	private string SelectBestFace(string name, ref bool bold, ref bool italic) {
		InstalledFont fontStyle=null;
		int stroke=400;
		bool styleItalic=false;
		foreach(var s in InstalledFont.FindFamily(name)) {
			if(s==null) {
				continue;
			}
			var weight=s.Weight;
			var style=s.IsItalic;
			bool take;
			// The first non-null face is always taken; later faces replace it by these rules.
			if(fontStyle==null) {
				take=true;
			} else if(style==styleItalic) {
				// Same slant: unless bold is asked and a bold weight is involved, the weight
				// nearest 400 wins (faces 300 then 400 end on 400). With bold asked, the lightest
				// bold wins: faces 400, 700, 900 end on 700.
				if(!bold || weight<700 && stroke<700) {
					take=Math.Abs(weight-400)<Math.Abs(stroke-400);
				} else {
					take=stroke<700 || weight>=700 && weight<stroke;
				}
			} else if(bold || (weight>=700)==(stroke>=700)) {
				take=style==italic;
			} else if(style==italic && weight<700) {
				take=true;
			} else if(styleItalic!=italic || stroke>=700) {
				take=(!style && weight<700) || ((styleItalic || stroke>=700) && style==italic);
			} else {
				take=false;
			}
			if(take) {
				fontStyle=s;
				stroke=weight;
				styleItalic=style;
			}
		}
		if(fontStyle==null) {
			return name;
		}
		if(styleItalic) {
			italic=false;
		}
		if(stroke>=700) {
			bold=false;
		}
		return fontStyle.PostScriptName;
	}
	/// <summary>
	/// Draws the source as an image inside a child scope, optionally under a prepared root set as
	/// its font resource, and returns a form built from the child's page dictionary. Every failure
	/// returns null with svList null; on success svList receives that dictionary.
	/// </summary>
	public IndirectObject BuildFrame(ILayoutMetrics transform, IndirectObject svRoot, IndirectObject svSrc, Rectangle2 rect, out StreamObject svList) {
		var obj=CreateChild();
		StreamObject pageDict;
		SymbolReference symbol;
		IndirectObject form;
		bool pushed;
		if(svRoot!=null) {
			svRoot=PrepareRoot(transform, svRoot);
			if(svRoot!=null) {
				var wrappedRoot=obj.WrapFrame(svRoot);
				if(!wrappedRoot.IsNull()) {
					obj.SetFontResource(wrappedRoot);
				}
			}
		}
		symbol=obj.WrapImageResource(svSrc);
		if(symbol==null) {
			svList=null;
			return null;
		}
		pushed=false;
		// The finally pops any state ApplyClipRegion pushed, even if it throws, so the child's
		// state stack stays balanced.
		try {
			obj.ApplyClipRegion(new ProviderAdapter(new Slot<ItemPair>(symbol, new ItemPair(svSrc, null))), rect, ref pushed);
		} finally {
			if(pushed) {
				obj.PopState();
			}
		}
		pageDict=obj.BuildPageDictionary();
		if(pageDict==null) {
			svList=null;
			return null;
		}
		form=obj.CreateFormObject(pageDict);
		if(form==null) {
			svList=null;
			return null;
		}
		svList=pageDict;
		return form;
	}
	/// <summary>
	/// The pixmap is drawn when no transform is given, the transform is clipped, or the child
	/// accepts it. A rejected transform returns null if requireRoot is set, otherwise an undrawn
	/// form.
	/// </summary>
	public IndirectObject BuildFrameForSource(ILayoutMetrics transform, IndirectObject svRoot, ILayoutMetrics matrix, PixMap pixMap, bool requireRoot) {
		var obj=CreateChild();
		if(svRoot!=null) {
			svRoot=PrepareRoot(transform, svRoot);
			if(svRoot!=null) {
				var wrappedRoot=obj.WrapFrame(svRoot);
				if(!wrappedRoot.IsNull()) {
					obj.SetFontResource(wrappedRoot);
				}
			}
		}
		// A null returned by PrepareRoot only means no root is set; it does not stop frame
		// building here.
		if(matrix==null || matrix.IsClipped() || obj.ApplyTransform(matrix)) {
			var action=obj.WrapPdfObject(pixMap);
			if(action==null) {
				return null;
			}
			obj.DrawAction(action);
		} else if(requireRoot) {
			return null;
		}
		return obj.CreateFormObject();
	}
	/// <summary>
	/// Like BuildFrameForSource, but a rejected transform never aborts: the form is simply created
	/// without the item's page box.
	/// </summary>
	public IndirectObject BuildItemFrame(ILayoutMetrics transform, IndirectObject svRoot, ILayoutMetrics matrix, ContextPair2 context) {
		var obj=CreateChild();
		if(svRoot!=null) {
			svRoot=PrepareRoot(transform, svRoot);
			if(svRoot!=null) {
				var wrappedRoot=obj.WrapFrame(svRoot);
				if(!wrappedRoot.IsNull()) {
					obj.SetFontResource(wrappedRoot);
				}
			}
		}
		if(matrix==null || matrix.IsClipped() || obj.ApplyTransform(matrix)) {
			var result=obj.WrapItem(context);
			if(result.IsNull()) {
				return null;
			}
			obj.ApplyPageBox(result);
		}
		return obj.CreateFormObject();
	}
	/// <summary>
	/// Returns svSrc unchanged whenever the transform is absent or clipped or any dictionary,
	/// reference or box lookup fails. Null comes back only when a child step fails after every
	/// lookup succeeded.
	/// </summary>
	private IndirectObject PrepareRoot(ILayoutMetrics transform, IndirectObject svSrc) {
		if(transform==null || transform.IsClipped()) {
			return svSrc;
		}
		var length=svSrc.Content as DictAtom;
		if(length==null) {
			return svSrc;
		}
		var defaultAppearance=length[ManifestStrings.ResolveString(-42045480)] as DictAtom;
		if(defaultAppearance==null) {
			return svSrc;
		}
		var length2=length[ManifestStrings.ResolveString(-42045463)];
		var name=defaultAppearance[ManifestStrings.ResolveString(-42045496)];
		if(name==null) {
			return svSrc;
		}
		var atom=defaultAppearance[ManifestStrings.ResolveString(-42045504)] as ReferenceAtom2;
		if(atom==null) {
			return svSrc;
		}
		var stream=GetDocument().ResolveReference(atom.ObjectNumber) as StreamObject;
		if(stream==null) {
			return svSrc;
		}
		var length3=stream.Content as DictAtom;
		if(length3==null) {
			return svSrc;
		}
		var box=length3[ManifestStrings.ResolveString(-42045524)] as ArrayAtom;
		if(box==null || box.Count<4) {
			return svSrc;
		}
		// double.MaxValue is the default for unreadable entries, so any such entry makes the check
		// below keep the original root.
		var rect=new Rectangle2(box.GetDouble(0,double.MaxValue),box.GetDouble(1,double.MaxValue),box.GetDouble(2,double.MaxValue),box.GetDouble(3,double.MaxValue));
		// Written as !(x<Max) so NaN values also count as unreadable.
		if(!(rect.X<double.MaxValue) || !(rect.Y<double.MaxValue) || !(rect.Width<double.MaxValue) || !(rect.Height<double.MaxValue)) {
			return svSrc;
		}
		// The array holds corners, so [10,20,110,220] becomes X=10, Y=20, Width=100, Height=200.
		rect.Width-=rect.X;
		rect.Height-=rect.Y;
		var obj=CreateChild();
		if(!obj.ApplyTransform(transform)) {
			return null;
		}
		var result=obj.WrapItem(new ContextPair2(stream,rect));
		if(result.IsNull()) {
			return null;
		}
		obj.ApplyPageBox(result);
		var pageDict=obj.BuildPageDictionary();
		if(pageDict==null) {
			return null;
		}
		// The new form carries the name found in the appearance dictionary and the outer
		// dictionary's second entry, which may be null.
		return obj.CreateFormObject(pageDict, name, length2);
	}
}
