/*
 * Classifies a PDF-style dictionary atom into one of several object kinds and returns the matching
 * child expression. Apply first checks a type name entry against values known for the matcher's
 * Mode; when that gives no answer, it falls back to which keys are present. SelectChild then picks
 * the first child DerivedStyleNode whose layout kind matches and records this matcher in the
 * caller's map. Non-dictionary atoms and dictionaries that cannot be classified yield null.
 * CreateStructureTag builds the matcher for structure elements, with children for StructElem, MCR
 * and OBJR.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed partial class TagMatcher : CompositeMatcher
{
    /// <summary>
    /// Chooses which group of object kinds Apply distinguishes; it is fixed at construction.
    /// </summary>
    public readonly TagMatcher.TagMode Mode;

    public TagMatcher(AtomFlag relation, TagMatcher.TagMode mode, params ExpressionBuilder3[] criteria) : base(relation, criteria)
    {
        Mode = mode;
    }

    private TagMatcher(AtomFlag relation, FlaggedBase[] source, FlagBase[] work, TagMatcher.TagMode mode, ExpressionBuilder3[] criteria) : base(relation, source, work, criteria)
    {
        Mode = mode;
    }

    /// <summary>
    /// Declares that this matcher works on dictionary atoms.
    /// </summary>
    public override AtomKind CreateFormat()
    {
        return AtomKind.Dictionary;
    }

    public override ExpressionBuilder3 Apply(DocumentContext document, IndirectObject reference, Atom me, Atom impo, List<ExpressionBuilder3> map, ref ExpressionBuilder3.StatePair maxe)
    {
        // Any other atom kind, including null, cannot be classified and yields null without
        // touching map.
        DictAtom dictionary = me as DictAtom;

        if (dictionary == null)
        {
            return null;
        }

        NameAtom resolution;
        string value;

        switch (Mode)
        {
        case TagMatcher.TagMode.Pages:
            // The type name is tested first. In the checks below, a key counts as present when
            // IsNullOrReferenceAtom is false for its resolved value.
            resolution = document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
            if (resolution != null)
            {
                value = resolution.Text;
                if (value == ManifestStrings.ResolveString(-42074039))
                {
                    return SelectChild(map, PdfObjectKind.Pages);
                }
                if (value == ManifestStrings.ResolveString(-42070943))
                {
                    return SelectChild(map, PdfObjectKind.Page);
                }
            }
            // With no recognized type name, one key marks Pages and, failing that, another marks
            // Page. If neither is present the case breaks and Apply returns null.
            if (!PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42021727)])))
            {
                return SelectChild(map, PdfObjectKind.Pages);
            }
            if (!PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42058550)])))
            {
                return SelectChild(map, PdfObjectKind.Page);
            }
            break;
        case TagMatcher.TagMode.Outlines:
            resolution = document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
            // By operator precedence this reads as (the type name matches) or (both keys are
            // absent). So a dictionary with neither key becomes Outlines, and anything else, even
            // one without a type, becomes OutlineItem.
            if (resolution != null && resolution.Text == ManifestStrings.ResolveString(-42073758) ||
                (PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42010767)])) &&
                 PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42010631)]))))
            {
                return SelectChild(map, PdfObjectKind.Outlines);
            }
            // This mode never reaches the final null, though SelectChild can still return null
            // when no child has the kind.
            return SelectChild(map, PdfObjectKind.OutlineItem);
        case TagMatcher.TagMode.StructTreeRoot:
            resolution = document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
            if (resolution != null)
            {
                value = resolution.Text;
                if (value == ManifestStrings.ResolveString(-42073717))
                {
                    return SelectChild(map, PdfObjectKind.StructTreeRoot);
                }
                if (value == ManifestStrings.ResolveString(-42022271))
                {
                    return SelectChild(map, PdfObjectKind.StructElem);
                }
            }
            // Either of these two keys marks the root. They are checked before the next pair, so a
            // dictionary holding keys from both pairs is treated as the root.
            if (!PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42032802)])) ||
                !PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42032725)])))
            {
                return SelectChild(map, PdfObjectKind.StructTreeRoot);
            }
            if (!PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045496)])) ||
                !PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42071027)])))
            {
                return SelectChild(map, PdfObjectKind.StructElem);
            }
            break;
        case TagMatcher.TagMode.StructElem:
            resolution = document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
            if (resolution != null)
            {
                value = resolution.Text;
                if (value == ManifestStrings.ResolveString(-42022271))
                {
                    return SelectChild(map, PdfObjectKind.StructElem);
                }
                if (value == ManifestStrings.ResolveString(-42022905))
                {
                    return SelectChild(map, PdfObjectKind.MCR);
                }
                if (value == ManifestStrings.ResolveString(-42022298))
                {
                    return SelectChild(map, PdfObjectKind.OBJR);
                }
            }
            // The key pair that marks a StructElem in StructTreeRoot mode is checked first here
            // too, so it wins over the MCR and OBJR keys.
            if (!PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045496)])) ||
                !PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42071027)])))
            {
                return SelectChild(map, PdfObjectKind.StructElem);
            }
            if (!PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42018472)])))
            {
                return SelectChild(map, PdfObjectKind.MCR);
            }
            if (!PdfLexerBase.IsNullOrReferenceAtom(document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42019993)])))
            {
                return SelectChild(map, PdfObjectKind.OBJR);
            }
            break;
        // Geo mode relies only on the type name and has no key-based fallback.
        case TagMatcher.TagMode.Geo:
            resolution = document.ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
            if (resolution != null)
            {
                value = resolution.Text;
                if (value == ManifestStrings.ResolveString(-42022387))
                {
                    return SelectChild(map, PdfObjectKind.GEOGCS);
                }
                if (value == ManifestStrings.ResolveString(-42022352))
                {
                    return SelectChild(map, PdfObjectKind.PROJCS);
                }
            }
            break;
        }

        return null;
    }

    /// <summary>
    /// Children are scanned in order and the first DerivedStyleNode with the requested kind wins.
    /// Map gets this matcher only on a match, so a miss leaves it unchanged.
    /// </summary>
    private ExpressionBuilder3 SelectChild(List<ExpressionBuilder3> map, PdfObjectKind kind)
    {
        for (int i = 0; i < Children.Length; i++)
        {
            DerivedStyleNode filter = Children[i] as DerivedStyleNode;
            if (filter != null && filter.CreateLayout() == kind)
            {
                map.Add(this);
                return filter;
            }
        }

        return null;
    }

    public static ExpressionBuilder3 CreateStructureTag(AtomFlag n)
    {
        // Only the Embodies bits of n are passed to the children, and the StructElem child also
        // carries Prefers. The children are listed in the order SelectChild scans them.
        AtomFlag ingredient = n & AtomFlag.Embodies;
        return new TagMatcher(n,
                              TagMatcher.TagMode.StructElem,
                              new ExpressionBuilder3[]
                              {
                                  new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.StructElem, ingredient | AtomFlag.Prefers, null, null),
                                  new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.MCR, ingredient, null, null),
                                  new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.OBJR, ingredient, null, null)
                              });
    }
}
