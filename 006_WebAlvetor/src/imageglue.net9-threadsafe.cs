/*
 * Supports a page-and-content-stream document model through several independent helpers. One
 * creates a page object and can copy it into a form object. One interprets a page's text blocks
 * and wraps blocks lying wholly inside one of two areas with inserted operators. Others provide
 * operator tokens grouped by arity, a catalog entry check, per-content parser and resolver
 * selection, shader source assembly, a scoped group element, a collection mirrored into a color's
 * components, an element wrapper and cancellable event arguments. The classes share no static
 * state; each works only on the document, atoms and objects passed to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

[System.ComponentModel.Category("Component")]
internal sealed class FormPage {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Document2 document;
	private int pageId;

	/// <summary>
	/// Hidden so that a page cannot exist without a document and an id.
	/// </summary>
	private FormPage ( ) { }

	/// <summary>
	/// Reads document.PageSize before chaining, so a null document throws here, before any object
	/// is added.
	/// </summary>
	public FormPage ( Document2 document ) : this ( document , document.PageSize )
	{ }

	/// <summary>
	/// Builds the bounds from the origin; for example width 612 and height 792 give edges 0, 0,
	/// 612, 792.
	/// </summary>
	public FormPage ( Document2 document , double width , double height ) : this ( document , XRect2.FromEdges( 0 , 0 , width , height ) )
	{ }

	public FormPage ( Document2 document , XRect2 bounds )
	{
		this.document = document;
		// The new object's text is the formatted bounds placed between two resolved strings. The
		// id that AddObject returns becomes the page id.
		SetPageId( this.document.AddObject( ManifestStrings.ResolveString(-42392339) + bounds.ToBuilder().Format() + ManifestStrings.ResolveString(-42392371) ) );
		// Makes the new page the document's current page, so drawing done after construction
		// targets it.
		this.document.CurrentPage = GetPageId();
		// Grows the document's DrawRectangle to cover these bounds as well.
		this.document.DrawRectangle.Merge( bounds );
	}

	public int GetPageId ( )
	{
		return pageId;
	}

	private void SetPageId ( int id )
	{
		pageId = id;
	}

	public FormXObject ToFormXObject ( )
	{
		// The `as` cast gives null when the stored object is not a PageRef, and the next call then
		// throws NullReferenceException.
		PageRef page = document.IndirectObjectStore[GetPageId()] as PageRef;
		byte [ ] data = page.GetContentBytes();
		// The form is built on the same indirect object store, so it belongs to the same document
		// as the page.
		FormXObject form = new FormXObject( document.IndirectObjectStore );
		form.SetData( data );
		// Using the page's MediaBox as the bounding box keeps the form's coordinates identical to
		// the page's.
		form.BoundingBox = page.MediaBox;
        // Copies one named child of the page dictionary into the form as a Duplicate() of the
        // page's atom. When the page has no such child, the form gets none.
        Atom atom = Atom.GetChild(page.Content, ManifestStrings.ResolveString(-42045604));
        if (atom != null) {
            Atom.SetChild(form.Content, ManifestStrings.ResolveString(-42045604), atom.Duplicate());
        }
		// The IsWellFormed result is not checked; the form is returned either way.
		form.IsWellFormed();
		return form;
    }
}
/// <summary>
/// Runs the content interpreter over a page and sorts each text block by where its glyph runs land.
/// Blocks whose glyphs all fall in the primary area, or all in the secondary area, are recorded as
/// ranges of content-array indices. Those ranges are then merged and wrapped with marker operators,
/// and the page's content is replaced by one new stream.
/// </summary>
internal sealed class TextRegionMarker : ContentInterpreter2 {
    /// <summary>
    /// The two test areas; either may be null, and a null area is never matched.
    /// </summary>
    private XRect2 primaryArea;
    private XRect2 secondaryArea;
    /// <summary>
    /// Per-block glyph-run counters, reset each time a block opens.
    /// </summary>
    private int primaryCount;
    private int secondaryCount;
    private int otherCount;
    /// <summary>
    /// Block index ranges found during the current Process call, in the order the blocks closed.
    /// </summary>
    private List<MarkedRange> ranges;
    /// <summary>
    /// Content index of the operator that opened the current block.
    /// </summary>
    private int blockStart;

    public TextRegionMarker() {
        List<string> skipNames = new List<string>( );

        // The five operator groups are merged into a HashSet, so a name listed in more than one
        // group is kept once before it reaches SetSkipNames.
        skipNames.AddRange( OperatorGroups.ClippingOperators );
        skipNames.AddRange( OperatorGroups.TextBlockOperators );
        skipNames.AddRange( OperatorGroups.TextPositionOperators );
        skipNames.AddRange( OperatorGroups.TextShowOperators );
        skipNames.AddRange( OperatorGroups.TextSpacingOperators );
        SetSkipNames( new HashSet<string>( skipNames ) );
    }

    /// <summary>
    /// Passes other to the base copy and takes over its skip-name set.
    /// </summary>
    public TextRegionMarker ( TextRegionMarker other ) : base( other )
    {
        SetSkipNames( other.GetSkipNames() );
    }

    public void Process ( PageRef page , XRect2 primary , XRect2 secondary )
    {
        bool hasPrimary;
        bool hasSecondary;
        // True only when primary is non-null and HasArea; a null primary makes the inner test
        // true, so the negation gives false.
        hasPrimary = !((primary == null) ? true : !primary.HasArea);
        hasSecondary = !((secondary == null) ? true : !secondary.HasArea);
        // When neither area has area, the page is left exactly as it was.
        if (hasPrimary || hasSecondary) {
            // All content streams are gathered into one array, so the recorded indices count
            // across stream boundaries.
            ArrayAtom contents = ArrayAtom.FromHandles( page.GetContentStreams() );
            primaryArea = primary;
            secondaryArea = secondary;
            // A new list is made on every call, but the areas and counters are instance fields, so
            // one instance should process one page at a time.
            ranges = new List<MarkedRange>( );
            ProcessContent( page , contents );
            // The count is taken before markers are added. A later difference means at least one
            // range was inserted, since each range adds two entries.
            int count = contents.Count;
            InsertMarkers( MergeRanges( ranges ) , contents );
            if (count != contents.Count) {
                byte[] data = contents.GetBytes( );
                StreamObject stream = new StreamObject( page.ObjectSoup );
                // Offset 1 and length minus 2 drop the first and last byte of the serialized
                // array; for 100 bytes, bytes 1 through 98 are kept.
                stream.SetData( data , 1 , data.Length - 2 );
                // Removes the named child from the page dictionary before the new single stream is
                // set.
                Atom.RemoveChild( page.Content, ManifestStrings.ResolveString(-42058550) );
                page.SetContentStream( stream );
            }
        }
    }

    /// <summary>
    /// The base runs first so its graphics and text state are current before the counters are read.
    /// One resolved operator opens a block and another closes it. For example, three runs in
    /// primary and none elsewhere give a First range from blockStart to this index.
    /// </summary>
    public override void ExecuteOperator ( IndirectObject obj , ArrayAtom contents , string op , int index )
    {
        base.ExecuteOperator( obj , contents , op , index );
        if (op == ManifestStrings.ResolveString(-42046223)) {
            primaryCount = secondaryCount = otherCount = 0;
            blockStart = index;
        } else if (op == ManifestStrings.ResolveString(-42046258)) {
            // A block with no glyph runs at all matches neither test and gets no range.
            if (primaryCount > 0 && secondaryCount == 0 && otherCount == 0) {
                ranges.Add( new MarkedRange( blockStart , index , MarkedRange.RangeKind.First ) );
            }
            if (primaryCount == 0 && secondaryCount > 0 && otherCount == 0) {
                ranges.Add( new MarkedRange( blockStart , index , MarkedRange.RangeKind.Second ) );
            }
            // A block mixing primary and secondary runs, with none outside, is skipped silently.
            // Any outside run calls Cancel, and ranges already recorded stay in the list that
            // Process goes on to use.
            if (otherCount > 0) {
                Cancel();
            }
        }
    }

    public override void DrawGlyphRun ( List<int> codes , List<int> glyphIds , List<double> advances , double advance , System.Text.StringBuilder text , List<string> names , bool vertical )
    {
        // Models the run as a box advance units long and one unit across, with the long side
        // horizontal or vertical depending on writing direction.
        XRect2 box = (vertical == false) ? XRect2.FromEdges( 0 , 0 , advance , 1 ) : XRect2.FromEdges( 0 , 0 , 1 , advance );
        // Maps the box's four corners through the text render matrix for the current graphics
        // state, then takes the rectangle enclosing them.
        XRect2 placed = XRect2.FromPoints( GetTextState().CreateTextRenderMatrix( PeekGraphicsState() ).TransformPoints( box.GetCorners() ) );
        // Secondary is tested first, so a run contained in both areas counts as secondary.
        if (secondaryArea != null && secondaryArea.Contains(placed)) {
            secondaryCount ++;
            return;
        }
        if (primaryArea != null && primaryArea.Contains(placed)) {
            primaryCount ++;
            return;
        }
        otherCount ++;
    }

    /// <summary>
    /// Joins neighbouring ranges of the same kind when the next Start equals the previous End plus
    /// one. For example, (4,9,First) and (10,15,First) become (4,15,First), while (4,9,First) and
    /// (10,15,Second) stay apart. The merged list holds the source's own objects, and extending End
    /// changes them in place. Null input gives null and empty input gives an empty list.
    /// </summary>
    public static List<MarkedRange> MergeRanges ( List<MarkedRange> source )
    {
        List<MarkedRange> merged;
        if (source == null) {
            merged = null;
        } else {
            merged = new List<MarkedRange>( );
            foreach (MarkedRange range in source) {
                MarkedRange last = (merged.Count > 0) ? merged[merged.Count - 1] : null;
                if (last != null && range.Kind ==  last.Kind && range.Start == last.End + 1) {
                    last.End = range.End;
                } else {
                    merged.Add(range);
                }
            }
        }
        return merged;
    }

    /// <summary>
    /// Reverses source in place and works from the highest indices down, so an insertion never
    /// shifts a range still waiting to be handled. This relies on the ranges arriving in ascending
    /// order, as ExecuteOperator adds them.
    /// </summary>
    public static void InsertMarkers ( List<MarkedRange> source , ArrayAtom contents )
    {
        if (!(source == null)) {
            string firstPrefix = ManifestStrings.ResolveString(-42382833);
            string secondPrefix = ManifestStrings.ResolveString(-42382773);
            string suffix = ManifestStrings.ResolveString(-42060149);
            source.Reverse();
            string text;
            foreach (MarkedRange range in source) {
                // The suffix goes in after End before the prefix goes in at Start, so Start is
                // still valid. For (4,15), the suffix lands at 16, then the prefix at 4, and the
                // old entries 4 to 15 move to 5 to 16.
                contents.InsertArray(range.End + 1 , ArrayAtom.FromText( suffix ) );
                // A First range gets the first prefix; every other kind gets the second prefix.
                text = ( range.Kind == MarkedRange.RangeKind.First ) ? firstPrefix : secondPrefix ;
                contents.InsertArray(range.Start , ArrayAtom.FromText( text ) );
            }
        }
    }

    /// <summary>
    /// Inclusive content-array indices from the block-opening operator to the closing one. End is
    /// mutable so MergeRanges can extend a range.
    /// </summary>
    internal sealed class MarkedRange {
        public int Start;
        public int End;
        public RangeKind Kind;

        public MarkedRange ( int start , int end , RangeKind kind )
        {
            Start = start;
            End = end;
            Kind = kind;
        }

        internal enum RangeKind {
            First = 0,
            Second = 1
        }
    }
}
[StructLayout(LayoutKind.Auto)]
internal partial struct OperatorToken {
    /// <summary>
    /// Pairs an ActionKind with operator text. Variant and strict kinds also count under their base
    /// arity, so for binary and ternary kinds strict is a subset of variant, and variant is a
    /// subset of the plain arity.
    /// </summary>
    public ActionKind Kind;
    public string Text;

    private OperatorToken ( ActionKind kind , string text )
    {
        Kind = kind;
        Text = text;
    }

    /// <summary>
    /// UnaryVariant also counts as unary.
    /// </summary>
    public static bool IsUnary ( ActionKind kind )
    {
        return kind == ActionKind.Unary || kind == ActionKind.UnaryVariant;
    }

    public static bool IsUnaryVariant ( ActionKind kind )
    {
        return kind == ActionKind.UnaryVariant;
    }

    public static bool IsBinary ( ActionKind kind )
    {
        // BinaryVariant and BinaryStrict both count as binary.
        return kind == ActionKind.Binary || kind == ActionKind.BinaryVariant || kind == ActionKind.BinaryStrict;
    }

    public static bool IsBinaryVariant ( ActionKind kind )
    {
        // BinaryStrict also counts as a variant.
        return kind == ActionKind.BinaryVariant || kind == ActionKind.BinaryStrict;
    }

    public static bool IsBinaryStrict ( ActionKind kind )
    {
        return kind == ActionKind.BinaryStrict;
    }

    public static bool IsTernary ( ActionKind kind )
    {
        // TernaryVariant and TernaryStrict both count as ternary.
        return kind == ActionKind.Ternary || kind == ActionKind.TernaryVariant || kind == ActionKind.TernaryStrict;
    }

    public static bool IsTernaryVariant ( ActionKind kind )
    {
        // TernaryStrict also counts as a variant.
        return kind == ActionKind.TernaryVariant || kind == ActionKind.TernaryStrict;
    }

    public static bool IsTernaryStrict ( ActionKind kind )
    {
        return kind == ActionKind.TernaryStrict;
    }

    /// <summary>
    /// True for any unary, binary or ternary kind, and false for None.
    /// </summary>
    public static bool IsOperator ( ActionKind kind )
    {
        return IsTernary( kind ) || IsBinary( kind ) || IsUnary( kind );
    }

    /// <summary>
    /// The raw factories are private; callers obtain tokens only through the named static methods
    /// below.
    /// </summary>
    private static OperatorToken CreateUnary ( string text )
    {
        return new OperatorToken( ActionKind.Unary , text );
    }

    private static OperatorToken CreateUnaryVariant ( string text )
    {
        return new OperatorToken( ActionKind.UnaryVariant , text );
    }

    private static OperatorToken CreateBinary ( string text )
    {
        return new OperatorToken( ActionKind.Binary , text );
    }

    private static OperatorToken CreateBinaryVariant ( string text )
    {
        return new OperatorToken( ActionKind.BinaryVariant, text );
    }

    private static OperatorToken CreateTernary ( string text )
    {
        return new OperatorToken( ActionKind.Ternary, text) ;
    }

    /// <summary>
    /// A token with kind None and null text, which IsOperator rejects.
    /// </summary>
    public static OperatorToken Empty ( )
    {
        return new OperatorToken( ActionKind.None, null ) ;
    }

    /// <summary>
    /// Each named factory returns a new token with fixed resolved text. Some string ids recur in
    /// both unary and binary factories, so the same text can appear with different arities.
    /// </summary>
    public static OperatorToken Unary01 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42252046) );
    }

    public static OperatorToken Unary02 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42252070) );
    }

    public static OperatorToken Unary03 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251997) );
    }

    public static OperatorToken Unary04 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42252031) );
    }

    public static OperatorToken Unary05 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251924) );
    }

    public static OperatorToken Unary06 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251957) );
    }

    public static OperatorToken Unary07 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251948) );
    }

    public static OperatorToken Unary08 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251847) );
    }

    public static OperatorToken Unary09 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251899) );
    }

    public static OperatorToken Unary10 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251784) );
    }

    public static OperatorToken Unary11 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251814) );
    }

    public static OperatorToken Unary12 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250720) );
    }

    public static OperatorToken Unary13 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250727) );
    }

    public static OperatorToken Unary14 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250644) );
    }

    public static OperatorToken Unary15 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250678) );
    }

    public static OperatorToken Unary16 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250667) );
    }

    public static OperatorToken Unary17 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250571) );
    }

    public static OperatorToken Unary18 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250519) );
    }

    public static OperatorToken Unary19 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250549) );
    }

    public static OperatorToken Unary20 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250540) );
    }

    public static OperatorToken Unary21 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250481) );
    }

    public static OperatorToken Unary22 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250474) );
    }

    public static OperatorToken Unary23 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250374) );
    }

    public static OperatorToken Unary24 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250407) );
    }

    public static OperatorToken Unary25 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250330) );
    }

    public static OperatorToken Unary26 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250353) );
    }

    /// <summary>
    /// The only unary factory that produces the UnaryVariant kind.
    /// </summary>
    public static OperatorToken UnaryVariant01 ( )
    {
        return CreateUnaryVariant( ManifestStrings.ResolveString(-42250257) );
    }

    public static OperatorToken Unary27 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250302) );
    }

    public static OperatorToken Unary28 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250283) );
    }

    public static OperatorToken Unary29 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251210) );
    }

    public static OperatorToken Unary30 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251158) );
    }

    public static OperatorToken Unary31 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251145) );
    }

    public static OperatorToken Unary32 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251182) );
    }

    public static OperatorToken Unary33 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251085) );
    }

    public static OperatorToken Unary34 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251025) );
    }

    public static OperatorToken Unary35 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251018) );
    }

    public static OperatorToken Unary36 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250962) );
    }

    public static OperatorToken Unary37 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42251000) );
    }

    public static OperatorToken Unary38 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250903) );
    }

    public static OperatorToken Unary39 ( )
    {
        return CreateUnary( ManifestStrings.ResolveString(-42250921) );
    }

    /// <summary>
    /// Same string id as Unary01, but with the binary kind.
    /// </summary>
    public static OperatorToken Binary01 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42252046) );
    }

    public static OperatorToken Binary02 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42252070) );
    }

    public static OperatorToken Binary03 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42250829) );
    }

    public static OperatorToken Binary04 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42250863) );
    }

    public static OperatorToken Binary05 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42252031) );
    }

    public static OperatorToken Binary06 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42250803) );
    }

    public static OperatorToken Binary07 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253785) );
    }

    public static OperatorToken Binary08 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253815) );
    }

    public static OperatorToken Binary09 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253718) );
    }

    public static OperatorToken Binary10 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253709) );
    }

    public static OperatorToken Binary11 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253738) );
    }

    public static OperatorToken Binary12 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253646) );
    }

    public static OperatorToken Binary13 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253672) );
    }

    public static OperatorToken Binary14 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253572) );
    }

    public static OperatorToken Binary15 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253602) );
    }

    public static OperatorToken Binary16 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253512) );
    }

    public static OperatorToken Binary17 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253564) );
    }

    public static OperatorToken Binary18 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253467) );
    }

    public static OperatorToken Binary19 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253477) );
    }

    public static OperatorToken Binary20 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253407) );
    }

    public static OperatorToken Binary21 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253425) );
    }

    public static OperatorToken Binary22 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253418) );
    }

    public static OperatorToken Binary23 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253363) );
    }

    public static OperatorToken Binary24 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254278) );
    }

    /// <summary>
    /// The only binary factory that produces BinaryVariant.
    /// </summary>
    public static OperatorToken BinaryVariant01 ( )
    {
        return CreateBinaryVariant( ManifestStrings.ResolveString(-42254330) );
    }

    public static OperatorToken Binary25 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254241) );
    }

    public static OperatorToken Binary26 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254152) );
    }

    public static OperatorToken Binary27 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254180) );
    }

    public static OperatorToken Binary28 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254093) );
    }

    public static OperatorToken Binary29 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254038) );
    }

    public static OperatorToken Binary30 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254020) );
    }

    public static OperatorToken Binary31 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42254056) );
    }

    public static OperatorToken Binary32 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253977) );
    }

    public static OperatorToken Binary33 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253985) );
    }

    public static OperatorToken Binary34 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253950) );
    }

    public static OperatorToken Binary35 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42253826) );
    }

    public static OperatorToken Binary36 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42252761) );
    }

    public static OperatorToken Binary37 ( )
    {
        return CreateBinary( ManifestStrings.ResolveString(-42252769) );
    }

    /// <summary>
    /// Same string id as Binary37, but with the ternary kind.
    /// </summary>
    public static OperatorToken Ternary01 ( )
    {
        return CreateTernary( ManifestStrings.ResolveString(-42252769) );
    }
}
/// <summary>
/// Holds only a static check on the document catalog.
/// </summary>
internal sealed class CatalogInspector {
    public CatalogInspector ( )
    { }

    public static bool HasEntries ( Document2 document )
    {
        Catalog catalog = document.IndirectObjectStore.Catalog;
        // Resolves one named catalog entry. When the entry is missing or not a dictionary, dict is
        // null and the method returns false.
        DictAtom dict = catalog.ResolveAtom( Atom.GetChild( catalog.Content, ManifestStrings.ResolveString(-42073717) ) ) as DictAtom;
        // True only when that dictionary exists and CountEntries with the two resolved keys is
        // above zero; the second key is the same one used for the lookup.
        return dict != null && dict.CountEntries( ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42073717) ) > 0;
    }
}
[StructLayout(LayoutKind.Auto)]
internal partial struct ColorEntry {
    /// <summary>
    /// Describes one content item: its owner, its streams with their matching operation queues, the
    /// ids that refer to it and its resource dictionary.
    /// </summary>
    public IndirectObject Owner;
    public IndirectObject[] Objects;
    public OperationQueue[] Queues;
    public int Id;
    /// <summary>
    /// Stays null until a second distinct id is added; see AddId.
    /// </summary>
    public List<int> Ids;
    public int ResourceId;
    public string Name;
    public DictAtom Resources;

    public ColorEntry ( IndirectObject owner , OperationQueue[] queues , int id , IndirectObject resource , string name , DictAtom resources )
    {
        Owner = owner;
        // Objects runs parallel to queues, with Objects[i] taken from queues[i].Source, so a null
        // queues array throws here.
        Objects = new IndirectObject[queues.Length];
        for (int i = 0; i < Objects.Length; ++i) {
            Objects[i] = queues[i].Source;
        }
        Queues = queues;
        Id = id;
        Ids = null;
        // Zero stands for no resource, and CreateResolver treats it that way.
        ResourceId = ((resource == null) ? 0 : resource.ObjectId);
        Name = name;
        Resources = resources;
    }

    /// <summary>
    /// With exactly one stream, the buffer is loaded immediately and read directly. Any other
    /// count, zero included, goes to MultiStreamLexer, which is given the loader to use later.
    /// Callers must expect null, which is returned after OnBeginContent when the single buffer
    /// cannot be loaded.
    /// </summary>
    public ContentStreamParserBase CreateParser ( ActionResolver resolver , Func<bool?, IndirectObject, NativeBuffer, NativeBuffer> loadBuffer )
    {
        ContentStreamParserBase parser;
        if (Objects.Length != 1) {
            MultiStreamLexer lexer = new MultiStreamLexer( Objects , Queues );
            lexer.SetBufferLoader( loadBuffer );
            parser = lexer;
        } else {
            IndirectObject obj = Objects[0];
            NativeBuffer buffer = loadBuffer( false, obj , null ) ;
            if (buffer == null) {
                resolver.OnBeginContent(obj);
                return null;
            }
            parser = new ResourceEntry.ResourceStream( Queues[0] , buffer.Address, buffer.Length);
        }
        // Both branches end with the same listener attached.
        parser.SetListener( resolver );
        return parser;
    }

    public ResolverBase CreateResolver ( ResolverBase.AtomResolveDelegate resolve )
    {
        ResolverBase resolver;
        // A non-empty resource dictionary gets a ChainedResolver. Otherwise NullGlyphCache is
        // keyed by ResourceId, or by the owner's object id when ResourceId is zero, which throws
        // if Owner is null.
        if (Resources != null && Resources.Count > 0) {
            resolver = new ChainedResolver( resolve , Resources , ResourceId , Name , null );
        } else {
            resolver = new NullGlyphCache( resolve , (ResourceId != 0) ? ResourceId : Owner.ObjectId );
        }
        return resolver;
    }

    /// <summary>
    /// Changes this struct's own fields, so it must be called on a variable; a call on a copy, such
    /// as a list indexer result, is lost.
    /// </summary>
    public bool AddId ( int id )
    {
        return AddId( ref Id , ref Ids , id );
    }

    /// <summary>
    /// Keeps the first id inline and builds a list only once a second one arrives; zero in first
    /// means empty. True is returned only for the empty-to-one and one-to-two steps. From empty:
    /// add 5 gives true, add 5 again gives false, add 7 gives list [5,7] and true, add 9 gives
    /// [5,7,9] and false.
    /// </summary>
    internal static bool AddId ( ref int first, ref List<int> list , int id )
    {
        bool bResult;
        if (first == id) {
            bResult = false;
        } else if (first == 0) {
            first = id;
            bResult = true;
        } else {
            if (list == null) {
                list = new List<int>();
                list.Add(first);
                list.Add(id);
                bResult = true;
            } else {
                // Once the list exists, a new id is still added without duplicates, but the result
                // is false.
                if (list.IndexOf(id) < 0) {
                    list.Add(id);
                }
                bResult = false;
            }
        }
        return bResult;
    }

    /// <summary>
    /// Lexer over several stream objects that exposes the queue matching the stream given by
    /// GetPreviousIndex.
    /// </summary>
    private sealed class MultiStreamLexer : LexerCore, IOptionsProvider {
        private OperationQueue[] queues;

        public MultiStreamLexer ( IndirectObject [ ] objects, OperationQueue[] queues ) : base( objects )
        {
            this.queues = queues;
        }

        [SpecialName]
        public OperationQueue GetOptions ( )
        {
            // Indexes queues with the base lexer's previous index, so queues must stay parallel to
            // the objects passed to the base.
            return queues[GetPreviousIndex()];
        }
    }

    /// <summary>
    /// Holds a copy of the entry taken when constructed, since a struct assigned to a field is
    /// copied; later changes to the caller's entry are not seen.
    /// </summary>
    internal sealed class EntryComparer {
        private ColorEntry entry;

        public EntryComparer ( ref ColorEntry entry )
        {
            this.entry = entry;
        }

        public bool Matches ( ColorEntry other )
        {
            return AreEqual( entry, other );
        }

        /// <summary>
        /// Entries match when they share the same Objects array, or both arrays are non-null,
        /// equally long and have equal Reference at every position. The resources must also match
        /// through Atom.AreEqual. Owner, Queues, Ids and Name are not compared.
        /// </summary>
        public static bool AreEqual ( ColorEntry first, ColorEntry second )
        {
            bool bResult;
            if (first.Objects != second.Objects) {
                if (first.Objects == null || second.Objects == null || first.Objects.Length != second.Objects.Length) {
                    bResult = false;
                } else {
                    bResult = true;
                    for (int i = 0; i < first.Objects.Length; i++) {
                        if (first.Objects[i].Reference != second.Objects[i].Reference) {
                            bResult = false;
                            break;
                        }
                    }
                }
            } else {
                bResult = true;
            }
            return bResult && Atom.AreEqual(first.Resources , second.Resources );
        }
    }
}
/// <summary>
/// Pairs a rectangle with the page number it was found on.
/// </summary>
internal sealed class ParsedElement : ItemData {
    public FloatRectangle Bounds;
    public int PageNumber;

    public ParsedElement ( )
    { }
}
/// <summary>
/// Assembles shader source for a point set with position and colour attributes, no uniforms and the
/// given lighting mode, by appending resolved text pieces with indentation.
/// </summary>
internal sealed class PointColorShaderWriter : ShaderCodeWriter {
    public PointColorShaderWriter ( LightingMode lighting ) : base( ShaderCodeWriter.ShaderKind.Pointset_Color , MeshAttributes.Position | MeshAttributes.Color , MeshUniforms.None , lighting )
    { }

    /// <summary>
    /// Each line is the current indent, then one or more resolved pieces, with ';' after
    /// statements, then one or two Bullet appends. Pieces declared early recur in the body
    /// statements, so their ids have to stay paired if one changes.
    /// </summary>
    public override void AppendDeclarations ( StringBuilder builder , in Indenter indenter )
    {
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463947)).Append(ManifestStrings.ResolveString(-42463969)).Append(';').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463895)).Append(ManifestStrings.ResolveString(-42463885)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463835)).Append(';').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463862)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463843)).Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet);
        // BulletLine with '{' opens a block that ItemText with '}' closes; the two must stay
        // matched.
        builder.Append(indenter.BulletLine(1, '{'));
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466627)).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463807)).Append(ManifestStrings.ResolveString(-42463885)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463788)).Append(ManifestStrings.ResolveString(-42463862)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466768)).Append(ManifestStrings.ResolveString(-42463969)).Append(ManifestStrings.ResolveString(-42466800)).Append(indenter.Bullet);
        builder.Append(indenter.ItemText(1, '}'));
    }

    /// <summary>
    /// Repeats two of the pieces that also begin the declarations, then writes one statement inside
    /// its own braces.
    /// </summary>
    public override void AppendFragmentSource ( StringBuilder builder , in Indenter indenter )
    {
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463843)).Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet);
        builder.Append(indenter.BulletLine(1, '{'));
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466718)).Append(indenter.Bullet);
        builder.Append(indenter.ItemText(1, '}'));
    }
}
/// <summary>
/// Layer element that reads its own attribute scope and its children when loaded. When written, it
/// applies that scope and wraps its optional local transform and its children between Concatenate
/// and ResetMatrix.
/// </summary>
internal sealed class GroupElement6 : Layer {
    private AttributeReader2 scope;

    public GroupElement6 ( ElementNode2 node ) : base( node , new Layer.LayerOptions() )
    {
        // Load runs from the constructor, so building the element already reads its children.
        Load();
    }

    public override void Load ( )
    {
        // ReadScope comes before base.Load and PopScope after ReadChildren, so the scope is in
        // effect for all attributes and children read in between. The order keeps the load context
        // balanced.
        scope = Context.GetLoadContext().ReadScope( Reader );
        base.Load();
        Context.ReadChildren( ManifestStrings.ResolveString(-42046290) , this , Children );
        Context.GetLoadContext().PopScope();
    }

    protected override void OnAdvance ( SessionState state , ElementNode2.PendingState inner )
    {
        // The scope is applied only around this advance, and Reset runs only when it was applied.
        if (scope != null) {
            state.Apply( scope );
        }
        OnAdvance( state , inner , false );
        if (scope != null) {
            state.Reset();
        }
    }

    public override void SetPending ( ElementNode2.PendingState pending )
    {
        SetPending( pending , false );
    }

    /// <summary>
    /// The scope push and pop share one condition, so the scope stack stays balanced. Pending state
    /// is captured only when scopes is given, and is handed back through SetPending after the
    /// children are written.
    /// </summary>
    public sealed override void Write ( ContentWriter writer , ContextHolder holder , ScopeStack scopes )
    {
        if (scopes != null && scope != null) {
            scopes.PushScope( scope );
        }
        ElementNode2.PendingState pending = (scopes == null) ? null : AdvanceState( scopes );
        // Concatenate and ResetMatrix are called as a pair on every write, with the transform and
        // children in between.
        writer.Concatenate( );
        if (LocalTransform != null) {
            writer.AppendMatrix( LocalTransform );
        }
	    for (int i = 0; i < Children.Count; i ++) {
        	ElementNode2 child = Children[i];
	        // A disabled child is still written when the context settings report enabled.
	        if (child.IsEnabled() || Context.GetSettings().IsEnabled() ) {
		        child.Write( writer , holder , scopes );
        	}
        }
        writer.ResetMatrix( );
        if (pending != null) {
            SetPending( pending );
        }
        if (scopes != null && scope != null) {
            scopes.PopScope( );
        }
    }
}
/// <summary>
/// Scanner whose Holder reports the Inline element kind.
/// </summary>
internal sealed class InlineScanner : ScannerBase {
    public InlineScanner ( )
    { }

    [SpecialName]
	public override ElementKind2 Holder( ) {
		return ElementKind2.Inline;
	}
}
/// <summary>
/// List of doubles kept in step with a PdfColor's components: inserts, removes, sets and clears are
/// written to the color and followed by a change notice. Setting color to null while work is under
/// way keeps list edits from writing back to the color.
/// </summary>
internal sealed class ComponentView : Collection<double> {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PdfColor color;

    public ComponentView ( PdfColor color )
    {
        this.color = color;
        Refresh();
    }

    /// <summary>
    /// Later items shift up, so every component from index to the end is rewritten. For [a,b,c],
    /// inserting x at 1 gives count 4 and components 1 to 3 set to x, b, c.
    /// </summary>
    protected override void InsertItem ( int index , double value )
    {
        base.InsertItem( index , value );
        if (color != null) {
            color.SetComponentCount( Count );
            for (int i = index; i < Count; i ++) {
                color.SetComponent( i , base[i] );
            }
            NotifyChanged();
        }
    }

    protected override void SetItem ( int index , double value )
    {
        base.SetItem( index , value );
        if (color != null) {
            // Replacing one value touches only that component.
            color.SetComponent( index , value );
            NotifyChanged();
        }
    }

    protected override void RemoveItem ( int index )
    {
        base.RemoveItem( index );
        if (color != null) {
            color.SetComponentCount( Count );
            // After a removal the later items shift down; for [a,b,c], removing 0 gives count 2
            // and components 0 and 1 set to b, c.
            for (int i = index; i < Count; i ++) {
                color.SetComponent( i , base[i] );
            }
            NotifyChanged();
        }
    }

    protected override void ClearItems ( )
    {
        base.ClearItems();
        if (color != null) {
            color.SetComponentCount( 0 );
            NotifyChanged();
        }
    }

    /// <summary>
    /// While RaiseChanged runs, color is null, so view edits made by handlers neither write back
    /// nor notify again. The finally block restores color even if a handler throws.
    /// </summary>
    private void NotifyChanged ( )
    {
        if (color != null) {
            PdfColor target = color;
            try {
                color = null;
                target.RaiseChanged( false );
            } finally {
                color = target;
            }
        }
    }

    /// <summary>
    /// With color null, Clear and Add go through the overrides but skip their color branches, so
    /// the color is only read. The view must have been constructed with a non-null color.
    /// </summary>
    public void Refresh ( )
    {
        PdfColor source = color;
        try {
            color = null;
            Clear();
            int num = source.GetComponentCount();
            for (int i = 0; i < num; i ++) {
                Add( source.GetComponent(i) );
            }
        } finally {
            color = source;
        }
    }

    /// <summary>
    /// The new count is set on the color first, and the list is then rebuilt from whatever
    /// components the color reports.
    /// </summary>
    public void Resize ( int count )
    {
        color.SetComponentCount( count );
        Refresh();
    }
}
internal sealed partial class Extensions : Element {
    /// <summary>
    /// Element over a dictionary atom with one string value key and one child key; this field
    /// caches the child field element and is cleared by ResetElements.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FieldElement2 fieldElement;

    public Extensions ( )
    {
        // Every other constructor chains here, so each instance is marked fixed.
        SetFixed( true );
    }

    public Extensions ( Atom atom , IndirectObject obj ) : this( )
    {
        // Fails when the base rejects the atom or when the atom is not a DictAtom.
        if (!Initialize( atom , obj )) {
            throw new ArgumentException( ManifestStrings.ResolveString(-42071591) );
        }
    }

    public Extensions ( IndirectObject obj ) : this( )
    {
        if (!Initialize( obj )) {
            throw new ArgumentException( ManifestStrings.ResolveString(-42070523) );
        }
    }

    public Extensions ( Element element , CreateMode mode = CreateMode.Default ) : this( )
    {
        // Default mode leaves atom ownership as the base sets it. The source element supplies only
        // its document.
        if (mode == CreateMode.Owned) {
            SetOwnsAtom( true );
        }
        if (mode == CreateMode.Shared) {
            SetOwnsAtom( false );
        }
        AttachDocument( element.GetDocument() );
    }

    public override bool Initialize ( Atom atom , IndirectObject obj )
    {
        // Short-circuits, so the atom type is checked only after the base succeeds.
        return base.Initialize( atom , obj ) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind ( string key )
    {
        // A kind from the base always wins. Otherwise the value key maps to Value, the child key
        // to Child, and any other key keeps the base's None.
        ElementFlags bResult = base.GetKeyKind( key );
        ElementFlags bResult1;
        if (bResult == ElementFlags.None) {
            if (!(key == ManifestStrings.ResolveString(-42045466))) {
                if (key == ManifestStrings.ResolveString(-42024260)) {
                    bResult1 = ElementFlags.Child;
                } else {
                    bResult1 = bResult;
                }
            } else {
                bResult1 = ElementFlags.Value;
            }
        } else {
            bResult1 = bResult;
        }
        return bResult1;
    }

    public override void Accept ( ContentVisitor visitor )
    {
        try {
            // Returning here still runs the finally block, so EndElement is called even when
            // BeginElement declines.
            if (!visitor.BeginElement( this )) {
                return;
            }
            base.Accept( visitor );
            SetVisitor( visitor );
            visitor.BeginKey( ManifestStrings.ResolveString(-42045466) );
            string text = GetEntryValue();
            // The value is passed on unless it is null or equals one resolved string; the child
            // key is announced either way.
            if (!(text == ManifestStrings.ResolveString(-42073951) || text == null)) {
                visitor.ProcessOperator( text );
            }
            visitor.BeginKey( ManifestStrings.ResolveString(-42024260) );
            FieldElement2 field = GetFieldElement();
            if (field != null) {
                field.Accept( visitor );
            }
        } catch(Exception ex) {
            visitor.ReportError( this , ex );
        } finally {
            SetVisitor( null );
            visitor.EndElement( this );
        }
    }

    public string GetEntryValue ( )
    {
        // Reads the same key that GetKeyKind reports as Value.
        return GetStringValue( ManifestStrings.ResolveString(-42045466) );
    }

    public void SetEntryValue ( string value )
    {
        SetStringValue( ManifestStrings.ResolveString(-42045466) , value );
    }

    /// <summary>
    /// Runs the base reset, then drops the cached field element.
    /// </summary>
    public override void ResetElements ( ) {
        base.ResetElements();
        fieldElement = null;
    }
}
[System.ComponentModel.Category("Settings")]
internal sealed partial class CancelArgs : System.ComponentModel.CancelEventArgs {
    /// <summary>
    /// Cancellable event data carrying the object to process, optional processing info and a Tag
    /// for the caller's own use.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IndirectObject target;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private object tag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ProcessingInfo info;

    /// <summary>
    /// Leaves info null.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("ProcessingObjectEventArgs constructor.")]
    public CancelArgs ( IndirectObject target ) : this( target , null )
    { }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("ProcessingObjectEventArgs constructor.")]
    public CancelArgs ( IndirectObject target , ProcessingInfo info )
    {
        this.target = target;
        this.info = info;
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets the IndirectObject to be processed.")]
    public IndirectObject Target {
        get { return target; }
    }

    /// <summary>
    /// Never read by this class; it is free storage for event handlers.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets or sets an object which can be used to save data about the event.")]
    public object Tag {
        get { return tag; }

        set { tag = value; }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets the info relative to the operation.")]
    public ProcessingInfo Info {
        get { return info; }
    }
}
