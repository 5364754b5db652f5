/*
 * Walks page content operators and tallies figures into a shared ImageInfo: paint, clip, text
 * object, raster, vector, tiling and shading counts, vector and raster alpha flags, and the color
 * spaces used. ExecuteOperator classifies each operator by its symbol and updates the matching
 * counter or set. When the operator refers to a form XObject or a tiling pattern, it starts a
 * child scanner over that nested content. Child scanners share the parent's ImageInfo, cancel
 * callback, ScanState, visited-pattern set and color-space set, so all results land in one place.
 * ProcessPage runs the scan first and only then turns the gathered color spaces into
 * ColorProfiles.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue9;

sealed internal class ImageInfoScanner : ContentInterpreter2
{
    /// <summary>
    /// A reference object rather than a bool field so that parent and child scanners hold the same
    /// instance. When any one of them sets Changed, every scanner sharing the instance cancels on
    /// its next operator. Nothing in this class resets it.
    /// </summary>
    private sealed class ScanState
    {
        public bool Changed;

        public ScanState()
        {
            Changed = false;
        }
    }

    /// <summary>
    /// The result of ClassifyOperator. None covers every symbol this scanner does not count.
    /// </summary>
    private enum OperatorKind
    {
        None,
        GraphicsState,
        Paint,
        Clip,
        TextObject,
        StrokeColor,
        FillColor,
        StrokePattern,
        FillPattern,
        InlineImage,
        XObject
    }

    /// <summary>
    /// Compared with the integer ProcessPattern reads from the resolved pattern. Only these two
    /// values are acted on; any other value is ignored.
    /// </summary>
    private const int TilingPatternType = 1;
    private const int ShadingPatternType = 2;

    private IndirectObject context;
    private WebAlvetor.ImageGlue9.ImageInfo imageInfo;
    private Func<bool> cancelCheck;
    private ScanState state;

    /// <summary>
    /// Holds resolved pattern atoms already scanned. This stops a pattern that is used again, or
    /// that refers back to itself, from being counted or rescanned.
    /// </summary>
    private HashSet<Atom> visitedPatterns;
    /// <summary>
    /// Collects color-space atoms from color operators and raster images. It is shared with child
    /// scanners and read by CollectColorProfiles.
    /// </summary>
    private HashSet<Atom> colorSpaces;
    /// <summary>
    /// These three instances are created once and reused by AddColorSpace, so repeated use of the
    /// same unresolved name adds the same object each time.
    /// </summary>
    private NameAtom defaultColorSpace1 = new NameAtom(ManifestStrings.ResolveString(-42045617));
    private NameAtom defaultColorSpace2 = new NameAtom(ManifestStrings.ResolveString(-42065539));
    private NameAtom defaultColorSpace3 = new NameAtom(ManifestStrings.ResolveString(-42067375));

    /// <summary>
    /// Builds the set given to SetSkipNames from one resolved name plus six of the base class's
    /// operator groups. The HashSet drops any name that appears in more than one group. Fresh state
    /// and fresh sets are created only here, making this the root scanner.
    /// </summary>
    public ImageInfoScanner(WebAlvetor.ImageGlue9.ImageInfo model, Func<bool> cb)
        : base()
    {
        List<string> rgs = new List<string>();
        rgs.Add( ManifestStrings.ResolveString(-42046403));
        rgs.AddRange( ContentInterpreter2.OperatorGroups.ColorOperators );
        rgs.AddRange( ContentInterpreter2.OperatorGroups.MarkedContentOperators );
        rgs.AddRange( ContentInterpreter2.OperatorGroups.TextBlockOperators );
        rgs.AddRange( ContentInterpreter2.OperatorGroups.PaintOperators );
        rgs.AddRange( ContentInterpreter2.OperatorGroups.MarkedPointOperators );
        rgs.AddRange( ContentInterpreter2.OperatorGroups.XObjectOperators );
        SetSkipNames( new HashSet<string>( rgs ) );
        SetImageInfo( model );
        SetCancelCheck(cb);
        state = new ScanState();
        visitedPatterns = new HashSet<Atom>();
        colorSpaces = new HashSet<Atom>();
    }
    /// <summary>
    /// Child constructor for nested content. It copies the parent's skip names, ImageInfo and
    /// cancel callback, and shares the parent's ScanState and both HashSets by reference. Nested
    /// finds therefore add to the root's counts and sets, and a visited pattern is never rescanned
    /// at any depth.
    /// </summary>
    protected ImageInfoScanner(ImageInfoScanner parent)
        : base(parent)
    {
        SetSkipNames( parent.GetSkipNames() );
        SetImageInfo( parent.GetImageInfo() );
        SetCancelCheck(parent.GetCancelCheck());
        state = parent.state;
        visitedPatterns = parent.visitedPatterns;
        colorSpaces = parent.colorSpaces;
    }

    public IndirectObject GetContext()
    {
        return context;
    }
    public void SetContext( IndirectObject value )
    {
        context = value;
    }
    public WebAlvetor.ImageGlue9.ImageInfo GetImageInfo()
    {
        return imageInfo;
    }
    private void SetImageInfo( WebAlvetor.ImageGlue9.ImageInfo value )
    {
        imageInfo = value;
    }
    public Func<bool> GetCancelCheck()
    {
        return cancelCheck;
    }
    private void SetCancelCheck(Func<bool> value)
    {
        cancelCheck = value;
    }

    /// <summary>
    /// Order matters: colorSpaces is filled while ProcessContent runs, so CollectColorProfiles must
    /// come after it.
    /// </summary>
    public void ProcessPage(PageRef value)
    {
        ArrayAtom rgo = ArrayAtom.FromBytes(value.GetContentBytes());
        SetContext(value);
        ProcessContent( value, rgo );
        CollectColorProfiles(value);
    }
    /// <summary>
    /// Resolves each gathered atom against the page and keeps only those that resolve to a
    /// ColorSpaceConverter. Using a HashSet collapses converters that compare equal before profiles
    /// are built. ColorProfiles is replaced by a new list each call. colorSpaces itself is not
    /// cleared here, so a later page on the same scanner also sees earlier pages' spaces.
    /// </summary>
    private void CollectColorProfiles(PageRef value)
    {
        HashSet<ColorSpaceConverter> rgSeen = new HashSet<ColorSpaceConverter>();
        foreach( Atom atom in colorSpaces )
        {
            ColorSpaceConverter converter = value.ResolveObject( atom ) as ColorSpaceConverter;
            if( converter != null )
            {
                rgSeen.Add( converter );
            }
        }
        GetImageInfo().ColorProfiles = new List<WebAlvetor.ImageGlue9.ColorProfile>();
        foreach( var rg in rgSeen )
        {
            GetImageInfo().ColorProfiles.Add( new WebAlvetor.ImageGlue9.ColorProfile( rg ) );
        }
    }

    /// <summary>
    /// The base handler runs first, so the graphics state read through PeekGraphicsState already
    /// reflects this operator. Each counting case then polls the cancel callback and records a true
    /// answer in the shared ScanState. The final check calls Cancel whenever that state is set,
    /// including when it was set inside a child scanner.
    /// </summary>
    public override void ExecuteOperator(
                                                    IndirectObject emitter, ArrayAtom ops,
                                                    string opsymb, int index
                                                    )
    {
        base.ExecuteOperator( emitter, ops, opsymb, index );

        if (opsymb != null)
        {
            switch (ClassifyOperator(opsymb))
            {
                case OperatorKind.GraphicsState:
                {
                    // Once vector alpha is known, further graphics-state dictionaries are not
                    // looked up.
                    if (GetImageInfo().HasVectorAlpha)
                    {
                        break;
                    }
                    // The operand just before the operator (index - 1) names the ExtGState
                    // resource. A name that does not resolve gives a null atom, and in that case
                    // HasVectorAlpha becomes false.
                    AtomContextPair rf = GetResolver().Lookup( emitter, LookupKind.ExtGState, ops.GetEnum(index - 1, null) );
                    DictAtom rgo2 = emitter.ResolveAtom( rf != null ? rf.GetAtom() : null ) as DictAtom;
                    GetImageInfo().HasVectorAlpha = rgo2 != null && ( rgo2.HasKey(ManifestStrings.ResolveString(-42046207)) || rgo2.HasKey( ManifestStrings.ResolveString(-42046200)) );
                    // In this case the callback is polled only after alpha has been found.
                    if (GetImageInfo().HasVectorAlpha && GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                }
                case OperatorKind.Paint:
                    GetImageInfo().PathPaintCount++;
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.Clip:
                    GetImageInfo().PathClipCount++;
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.TextObject:
                    GetImageInfo().TextObjectCount++;
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.StrokeColor:
                    AddColorSpace( emitter, PeekGraphicsState().GetStrokeColorSpace() );
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.FillColor:
                    AddColorSpace( emitter, PeekGraphicsState().GetFillColorSpace() );
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.StrokePattern:
                    ProcessPattern( emitter, PeekGraphicsState().GetStrokePatternName() );
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.FillPattern:
                    ProcessPattern( emitter, PeekGraphicsState().GetFillPatternName() );
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.InlineImage:
                    GetImageInfo().RasterImageCount++;
                    if (GetCancelCheck() != null && GetCancelCheck()())
                    {
                        state.Changed = true;
                    }
                    break;
                case OperatorKind.XObject:
                    // This case does not poll the callback itself. Polling happens in the child
                    // scanners through their own ExecuteOperator calls.
                    ProcessXObject( emitter, ops, opsymb, index );
                    break;
            }
        }

        if (state.Changed)
        {
            Cancel();
        }
    }

    /// <summary>
    /// Dispatches on the symbol's length and then on its first character, so most symbols are
    /// rejected without a string comparison. Single-character symbols are decided by the character
    /// alone; for example, "f" and "n" give Paint and "k" gives FillColor. Two- and three-character
    /// symbols must also equal a resolved string. Any other length gives None.
    /// </summary>
    private static OperatorKind ClassifyOperator( string opsymb )
    {
        switch (opsymb.Length)
        {
            case 2:
                switch (opsymb[0])
                {
                    case 'B':
                        if (opsymb == ManifestStrings.ResolveString(-42061320)) return OperatorKind.Paint;
                        if (opsymb == ManifestStrings.ResolveString(-42046223)) return OperatorKind.TextObject;
                        if (opsymb == ManifestStrings.ResolveString(-42060110)) return OperatorKind.InlineImage;
                        break;
                    case 'C':
                        if (opsymb == ManifestStrings.ResolveString(-42045578)) return OperatorKind.StrokeColor;
                        break;
                    case 'D':
                        if (opsymb == ManifestStrings.ResolveString(-42046454)) return OperatorKind.XObject;
                        break;
                    case 'R':
                        if (opsymb == ManifestStrings.ResolveString(-42046273)) return OperatorKind.StrokeColor;
                        break;
                    case 'W':
                        if (opsymb == ManifestStrings.ResolveString(-42046392)) return OperatorKind.Clip;
                        break;
                    case 'b':
                        if (opsymb == ManifestStrings.ResolveString(-42061341)) return OperatorKind.Paint;
                        break;
                    case 'c':
                        if (opsymb == ManifestStrings.ResolveString(-42046284)) return OperatorKind.FillColor;
                        break;
                    case 'f':
                        if (opsymb == ManifestStrings.ResolveString(-42046375)) return OperatorKind.Paint;
                        break;
                    case 'g':
                        if (opsymb == ManifestStrings.ResolveString(-42046403)) return OperatorKind.GraphicsState;
                        break;
                    case 'r':
                        if (opsymb == ManifestStrings.ResolveString(-42046298)) return OperatorKind.FillColor;
                        break;
                }
                break;
            case 1:
                switch (opsymb[0])
                {
                    case 'B':
                    case 'F':
                    case 'S':
                    case 'b':
                    case 'f':
                    case 'n':
                    case 's':
                        return OperatorKind.Paint;
                    case 'G':
                    case 'K':
                        return OperatorKind.StrokeColor;
                    case 'W':
                        return OperatorKind.Clip;
                    case 'g':
                    case 'k':
                        return OperatorKind.FillColor;
                }
                break;
            case 3:
                switch (opsymb[0])
                {
                    case 'S':
                        if (opsymb == ManifestStrings.ResolveString(-42046309)) return OperatorKind.StrokePattern;
                        break;
                    case 's':
                        if (opsymb == ManifestStrings.ResolveString(-42046323)) return OperatorKind.FillPattern;
                        break;
                }
                break;
        }
        return OperatorKind.None;
    }

    /// <summary>
    /// One name is ignored outright. Otherwise the name is looked up in the ColorSpace resources
    /// and the resolved atom is added. If it does not resolve, only three names are kept, each
    /// mapped to its preallocated NameAtom. Any other unresolved name is dropped.
    /// </summary>
    private void AddColorSpace( IndirectObject emitter,
                                string name )
    {
        if( name == ManifestStrings.ResolveString(-42067327) )
        {
            return;
        }
        AtomContextPair rgo = GetResolver().Lookup( emitter,
            LookupKind.ColorSpace,
            name
            );
        if( rgo == null || rgo.GetAtom() == null )
        {
            if( name == ManifestStrings.ResolveString(-42045617) )
            {
                colorSpaces.Add( defaultColorSpace1 );
            }
            else if( name == ManifestStrings.ResolveString(-42065539) )
            {
                colorSpaces.Add( defaultColorSpace2 );
            }
            else if( name == ManifestStrings.ResolveString(-42067375) )
            {
                colorSpaces.Add( defaultColorSpace3 );
            }
        }
        else
        {
            colorSpaces.Add( rgo.GetAtom() );
        }
    }

    /// <summary>
    /// An empty or null name, an unresolved pattern, or one already visited returns without
    /// counting. A pattern is marked visited before its type is read. If the type is missing, the
    /// pattern is still never retried, and a tiling pattern that uses itself stops at the second
    /// visit.
    /// </summary>
    private void ProcessPattern( IndirectObject emitter,
                                 string pattern )
    {
        if( string.IsNullOrEmpty( pattern ) )
        {
            return;
        }
        AtomContextPair rg = GetResolver().Lookup( emitter,
            LookupKind.Pattern,
            pattern
            );
        if( rg == null || rg.GetAtom() == null || visitedPatterns.Contains( rg.GetAtom() ) )
        {
            return;
        }

        visitedPatterns.Add( rg.GetAtom() );

        StreamObject p;
        // TryGetInt returns null when the value is missing, which ends processing here.
        int? n = emitter.ObjectSoup.AtomConverter.TryGetInt( rg.GetAtom(), ManifestStrings.ResolveString(-42020968) );
        if ( !n.HasValue )
        {
            return;
        }
        if( n.Value == TilingPatternType )
        {
            GetImageInfo().TilingPatternCount++;
            p = rg.GetContext() as StreamObject;
            if( p != null )
            {
                // The first Read, with a null buffer, is used only for its return value as the
                // array size. The second Read fills that array.
                byte[] rgb = new byte[p.Read( null, 0, Int32.MaxValue )];
                p.Read( rgb, 0, Int32.MaxValue );
                ArrayAtom rgc = ArrayAtom.FromBytes( rgb );
                // The child scanner shares this scanner's counters and sets, so paint and color
                // operators inside the pattern add to the same totals.
                ImageInfoScanner analyze = new ImageInfoScanner(this);
                analyze.SetContext( p );
                analyze.ProcessContent( p, rgc );
            }
        }
        if( n.Value == ShadingPatternType )
        {
            GetImageInfo().ShadingPatternCount++;
            // Skipped once vector alpha is known. Otherwise a child dictionary of the pattern is
            // resolved and tested for the same two keys as the ExtGState case.
            if( !GetImageInfo().HasVectorAlpha )
            {
                DictAtom rgp = emitter.ResolveAtom( Atom.GetChild( emitter.ResolveAtom( rg.GetAtom() ), ManifestStrings.ResolveString(-42021927) ) ) as DictAtom;
                GetImageInfo().HasVectorAlpha = rgp != null && ( rgp.HasKey( ManifestStrings.ResolveString(-42046207)) || rgp.HasKey( ManifestStrings.ResolveString(-42046200)) );
            }
        }
    }

    /// <summary>
    /// The operand before the operator is cast straight to NameAtom, so a non-name operand throws
    /// InvalidCastException. A resource that is neither a FormXObject nor a PixMap changes nothing.
    /// </summary>
    private void ProcessXObject( IndirectObject emitter, ArrayAtom ops, string opsymb, int index )
    {
        string rgs = ( (NameAtom)ops[index - 1] ).Text;
        AtomContextPair rg = GetResolver().Lookup( emitter,
            LookupKind.XObject,
            rgs
            );
        // A name that does not resolve is skipped, as with the pattern lookup.
        if( rg == null )
        {
            return;
        }
        FormXObject rgo = rg.GetContext() as FormXObject;
        PixMap rgp = rg.GetContext() as PixMap;
        if( rgo != null )
        {
            byte[] rgb = new byte[rgo.Read( null, 0, Int32.MaxValue )];
            rgo.Read( rgb, 0, Int32.MaxValue );
            ArrayAtom rgc = ArrayAtom.FromBytes( rgb );
            ImageInfoScanner analyze = new ImageInfoScanner(this);
            // The child starts from a copy of the current path buffer, with the form's Matrix
            // appended when it has one. Nested content is therefore seen in the caller's
            // coordinate state.
            analyze.PeekGraphicsState().GetPathBuffer().Assign(PeekGraphicsState().GetPathBuffer());
            if (rgo.Matrix != null)
            {
                analyze.PeekGraphicsState().GetPathBuffer().Append(rgo.Matrix);
            }
            analyze.SetContext( rgo );
            analyze.ProcessContent( rgo, rgc );

            // Counted after the nested scan, so a cancel thrown during that scan leaves this form
            // uncounted.
            GetImageInfo().VectorImageCount++;
        }
        else if( rgp != null )
        {
            if( rgp.ColorSpace != null )
            {
                colorSpaces.Add( Atom.GetChild(rgp.Content, ManifestStrings.ResolveString(-42065587)));
            }
            GetImageInfo().RasterImageCount++;
            // Both flags are ORed with their earlier value, so once any image sets them they stay
            // true.
            GetImageInfo().HasRasterAlpha = GetImageInfo().HasRasterAlpha || rgp.SoftMask != null;
            GetImageInfo().HasRasterMatte = GetImageInfo().HasRasterMatte || rgp.ImageMask != null;
        }
    }
}
