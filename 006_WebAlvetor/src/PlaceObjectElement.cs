/*
 * Holds an element whose keys mix numbers, strings, fixed-size arrays and child elements, with
 * typed accessors for the scalar keys. GetKeyKind first defers to the base class, then narrows the
 * key by its length and one character before an exact comparison. Accept visits the keys in a
 * fixed order: it checks array sizes, accepted string values and numeric ranges, and passes
 * unexpected or out-of-range values to ProcessOperator as text. It also recurses into the matrix
 * and color-transform children. Cached array elements receive the visitor only while they are
 * iterated, and ResetElements clears every cache.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class PlaceObjectElement : ElementBase3 {
    // Fields
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  AtomicArrayElement<double> scaleValues;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  GroupElement16 matrix;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  AtomicArrayElement<string> labels;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  AtomicArrayElement<double> ratioValues;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  SimpleElement2 colorTransform;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected  AtomicArrayElement<double> scaleLimits;
    // Nested Types
    private static class PlaceHolder {
        // Fields
        public static Element.ElementFactory DefaultTag;
    }

    // Methods
    public PlaceObjectElement() {
        // Instances start out owning their atom. The Element-based constructor can switch this off
        // with CreateMode.Shallow.
        SetOwnsAtom(true);
    }

    public PlaceObjectElement(Atom a, IndirectObject b) : this() {
        if (!Initialize(a, b)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Binds by indirect object alone. A failed Initialize throws ArgumentException with a
    /// different message from the two-argument form.
    /// </summary>
    public PlaceObjectElement(IndirectObject a) : this() {
        if (!Initialize(a)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// None keeps the ownership the default constructor set, which is true. Only the source's
    /// document is passed on here.
    /// </summary>
    public PlaceObjectElement(Element a, CreateMode b = CreateMode.None) : this() {
        if (b == CreateMode.Deep) {
            SetOwnsAtom(true);
        }
        else if (b == CreateMode.Shallow) {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }

    /// <summary>
    /// Appends three keys after the base class's list, in the order shown.
    /// </summary>
    internal override void CollectKeys(List<string> a) {
        base.CollectKeys(a);
        a.AddRange(new string[] {
            ManifestStrings.ResolveString(-42070989),
            ManifestStrings.ResolveString(-42054987),
            ManifestStrings.ResolveString(-42018663)
        });
    }

    /// <summary>
    /// Returns the base classification when it is not None. Otherwise the key's length and one
    /// character pick a single candidate constant, and only an exact string match sets the kind.
    /// </summary>
    public override ElementFlags GetKeyKind(string a) {
        ElementFlags b = base.GetKeyKind(a);
        if (b != ElementFlags.None) {
            return b;
        }
        // A null key skips the switch and returns None. So does any key whose length is not 1, 2,
        // 3 or 7.
        if (a != null) {
            switch (a.Length) {
                case 7:
                    // For length 7 the first character is tested. For example, a 7-character key
                    // starting with 'M' is compared only against its one constant and becomes
                    // Extended on a match.
                    switch (a[0]) {
                        case 'M':
                            if (a == ManifestStrings.ResolveString(-42023296)) {
                                b = ElementFlags.Extended;
                            }
                            break;
                        case 'S':
                            if (a == ManifestStrings.ResolveString(-42070989)) {
                                b = ElementFlags.Required;
                            }
                            break;
                    }
                    break;
                case 2:
                    // Two-character keys are told apart by their second character, not their
                    // first.
                    switch (a[1]) {
                        case 'C':
                            if (a == ManifestStrings.ResolveString(-42072924)) {
                                b = ElementFlags.Array;
                            }
                            break;
                        case 'E':
                            if (a == ManifestStrings.ResolveString(-42023202)) {
                                // This key's kind is not a fixed value. It is derived through
                                // CombineFlags from the current labels list together with Array.
                                b = PageElement2.CombineFlags(GetLabels(), ElementFlags.Array);
                            }
                            break;
                        case 'L':
                            if (a == ManifestStrings.ResolveString(-42018663)) {
                                b = ElementFlags.Optional;
                            }
                            break;
                        case 'O':
                            if (a == ManifestStrings.ResolveString(-42011760)) {
                                b = ElementFlags.Extended;
                            }
                            break;
                        case 'P':
                            if (a == ManifestStrings.ResolveString(-42018666)) {
                                b = ElementFlags.Extended;
                            }
                            break;
                        case 'S':
                            if (a == ManifestStrings.ResolveString(-42072913)) {
                                b = ElementFlags.Required;
                            }
                            break;
                        case 'T':
                            if (a == ManifestStrings.ResolveString(-42074012)) {
                                b = ElementFlags.Optional;
                            }
                            break;
                    }
                    break;
                case 3:
                    // Three-character keys are dispatched on their third character, and the match
                    // is case-sensitive, including the lowercase 'p'.
                    switch (a[2]) {
                        case 'E':
                            if (a == ManifestStrings.ResolveString(-42018577)) {
                                b = ElementFlags.Optional;
                            }
                            break;
                        case 'O':
                            if (a == ManifestStrings.ResolveString(-42018573)) {
                                b = ElementFlags.Extended;
                            }
                            break;
                        case 'p':
                            if (a == ManifestStrings.ResolveString(-42018587)) {
                                b = ElementFlags.Optional;
                            }
                            break;
                    }
                    break;
                case 1:
                    // The single one-character key is Required.
                    if (a == ManifestStrings.ResolveString(-42054987)) {
                        b = ElementFlags.Required;
                    }
                    break;
            }
        }
        return b;
    }

    public override void Accept(ContentVisitor a) {
        try {
            // If BeginElement declines, nothing is checked, but the finally block still clears the
            // visitor and calls EndElement.
            if (!a.BeginElement(this)) {
                return;
            }
            base.Accept(a);
            // From here until finally the element's visitor is set, and the array loops below pass
            // it on via GetVisitor.
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42070989));
            {
                string source = GetSource();
                // A missing source calls BeginBlock. A present source other than the single
                // accepted constant is passed to ProcessOperator.
                if (source == null) {
                    a.BeginBlock();
                }
                if (!(source == ManifestStrings.ResolveString(-42022440)) && source != null) {
                    a.ProcessOperator(source);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42054987));
            {
                IList<double> scales = GetScaleValues();
                // Missing scale values call BeginBlock. Present ones must number exactly 4;
                // otherwise SetSize receives 4 and the actual count, e.g. SetSize(4, 6) for six
                // values.
                if (scales == null) {
                    a.BeginBlock();
                }
                if (scales != null) {
                    int count = scales.Count;
                    if (count != 4) {
                        a.SetSize(4, count);
                    }
                    try {
                        // Requires the cached scaleValues field to be set whenever GetScaleValues
                        // returned a list. The visitor is lent to it only for the loop and removed
                        // in finally.
                        scaleValues.SetVisitor(GetVisitor());
                        for (int i = 0; i < count; i += 1) {
                            double value = scales[i];
                        }
                    } finally {
                        scaleValues.SetVisitor(null);
                    }
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42072913));
            {
                // The matrix child, when present, is visited recursively with the same visitor.
                // Its absence is not reported.
                GroupElement16 matrixElement = GetMatrix();
                if (matrixElement != null) {
                    matrixElement.Accept(a);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42023202));
            {
                IList<string> labelList = GetLabels();
                // Unlike the scale values, a missing label list is not reported. A present one
                // must hold exactly 2 entries, or SetSize(2, count) is called.
                if (labelList != null) {
                    int count = labelList.Count;
                    if (count != 2) {
                        a.SetSize(2, count);
                    }
                    try {
                        labels.SetVisitor(GetVisitor());
                        for (int i = 0; i < count; i += 1) {
                            string label = labelList[i];
                            // Each label is checked against ten accepted constants, first narrowed
                            // by its length and, for lengths 4 and 6, by its first character. An
                            // accepted label hits continue, which moves on to the next label
                            // rather than just leaving the switch.
                            if (label != null) {
                                switch (label.Length) {
                                    case 6:
                                        switch (label[0]) {
                                            case 'C':
                                                if (label == ManifestStrings.ResolveString(-42072950)) {
                                                    continue;
                                                }
                                                break;
                                            case 'S':
                                                if (label == ManifestStrings.ResolveString(-42021223)) {
                                                    continue;
                                                }
                                                break;
                                        }
                                        break;
                                    case 4:
                                        switch (label[0]) {
                                            case 'B':
                                                if (label == ManifestStrings.ResolveString(-42070877)) {
                                                    continue;
                                                }
                                                break;
                                            case 'N':
                                                if (label == ManifestStrings.ResolveString(-42046147)) {
                                                    continue;
                                                }
                                                break;
                                        }
                                        break;
                                    case 7:
                                        if (label == ManifestStrings.ResolveString(-42023162)) {
                                            continue;
                                        }
                                        break;
                                    case 9:
                                        if (label == ManifestStrings.ResolveString(-42023152)) {
                                            continue;
                                        }
                                        break;
                                    case 10:
                                        if (label == ManifestStrings.ResolveString(-42070850)) {
                                            continue;
                                        }
                                        break;
                                    case 5:
                                        if (label == ManifestStrings.ResolveString(-42070894)) {
                                            continue;
                                        }
                                        break;
                                    case 11:
                                        if (label == ManifestStrings.ResolveString(-42023072)) {
                                            continue;
                                        }
                                        break;
                                    case 12:
                                        if (label == ManifestStrings.ResolveString(-42070897)) {
                                            continue;
                                        }
                                        break;
                                }
                            }
                            // Reached only by labels that matched none of the constants, such as a
                            // 6-character label starting with 'X'. Null entries are skipped
                            // silently.
                            if (label != null) {
                                a.ProcessOperator(label);
                            }
                        }
                    } finally {
                        labels.SetVisitor(null);
                    }
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42072924));
            {
                IList<double> ratios = GetRatioValues();
                // There is no size check here. Each ratio must lie in [0, 1], so 1.5 or -0.2 is
                // passed to ProcessOperator as text while 0 and 1 pass. NaN fails both comparisons
                // and is never reported.
                if (ratios != null) {
                    int count = ratios.Count;
                    try {
                        ratioValues.SetVisitor(GetVisitor());
                        for (int i = 0; i < count; i += 1) {
                            double value = ratios[i];
                            if (value < 0.0) {
                                // ToString uses the current culture, so the reported text can use
                                // a comma as the decimal separator.
                                a.ProcessOperator(value.ToString());
                            }
                            if (value > 1.0) {
                                a.ProcessOperator(value.ToString());
                            }
                        }
                    } finally {
                        ratioValues.SetVisitor(null);
                    }
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42018663));
            {
                double? clipDepth = GetClipDepth();
                // Null is silent: GetValueOrDefault gives 0, which satisfies <= 0, but HasValue is
                // false. A stored 0 or negative value is reported, so the clip depth must be
                // strictly positive.
                if (clipDepth.GetValueOrDefault() <= 0.0 && clipDepth.HasValue) {
                    a.ProcessOperator(clipDepth.ToString());
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42018577));
            {
                double? ratio = GetRatio();
                // Only a present negative ratio is reported. Unlike the clip depth, 0 is accepted
                // here.
                if (ratio.GetValueOrDefault() < 0.0 && ratio.HasValue) {
                    a.ProcessOperator(ratio.ToString());
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42018587));
            {
                // The enabled flag is read and its value discarded. Only an exception from reading
                // it has any effect.
                GetEnabled();
            }
            a.BeginKey(ManifestStrings.ResolveString(-42074012));
            {
                string name = Text;
                // Null and two accepted constants pass. Any other text goes to ProcessOperator.
                if (!(name == ManifestStrings.ResolveString(-42018615)) && !(name == ManifestStrings.ResolveString(-42018599)) && name != null) {
                    a.ProcessOperator(name);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42018573));
            {
                double? depth = GetDepth();
                // Same rule as the ratio: a present negative depth is reported, while zero and
                // null are not.
                if (depth.GetValueOrDefault() < 0.0 && depth.HasValue) {
                    a.ProcessOperator(depth.ToString());
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42018666));
            {
                string className = GetClassName();
                // As with the text key, null and two accepted constants pass silently.
                if (!(className == ManifestStrings.ResolveString(-42073541)) && !(className == ManifestStrings.ResolveString(-42018515)) && className != null) {
                    a.ProcessOperator(className);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42023296));
            {
                SimpleElement2 transform = GetColorTransform();
                // The color-transform child is visited recursively when present.
                if (transform != null) {
                    transform.Accept(a);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42011760));
            {
                IList<double> limits = GetScaleLimits();
                // Every present limit must be strictly positive, so 0 or -1 is reported as text.
                // There is no count check.
                if (limits != null) {
                    int count = limits.Count;
                    try {
                        scaleLimits.SetVisitor(GetVisitor());
                        for (int i = 0; i < count; i += 1) {
                            double value = limits[i];
                            if (value <= 0.0) {
                                a.ProcessOperator(value.ToString());
                            }
                        }
                    } finally {
                        scaleLimits.SetVisitor(null);
                    }
                }
            }
            return;
        } catch (Exception ex) {
            a.ReportError(this, ex);
            return;
        } finally {
            SetVisitor(null);
            a.EndElement(this);
        }
    }

    public  double? GetClipDepth() {
        // Each typed accessor below reads or writes a single key through the base class's value
        // helpers, and these are the same keys Accept checks.
        return GetDoubleValue(ManifestStrings.ResolveString(-42018663));
    }

    public  void SetClipDepth(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42018663), a);
    }

    public  double? GetRatio() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42018577));
    }

    public  void SetRatio(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42018577), a);
    }

    public  bool? GetEnabled() {
        return GetBoolValue(ManifestStrings.ResolveString(-42018587));
    }

    public  void SetEnabled(bool? a) {
        SetBoolValue(ManifestStrings.ResolveString(-42018587), a);
    }

    /// <summary>
    /// Overrides the base Text so it reads and writes the key that Accept checks against its two
    /// accepted constants.
    /// </summary>
    public override string Text
    {
        get { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
        set { SetStringValue(ManifestStrings.ResolveString(-42074012), value); }
    }

    public  double? GetDepth() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42018573));
    }

    public  void SetDepth(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42018573), a);
    }

    /// <summary>
    /// Stored through the string accessor, unlike ObjectGroupElement's class name, which uses the
    /// name accessor.
    /// </summary>
    public  string GetClassName() {
        return GetStringValue(ManifestStrings.ResolveString(-42018666));
    }

    public  void SetClassName(string a) {
        SetStringValue(ManifestStrings.ResolveString(-42018666), a);
    }

    public override void ResetElements() {
        // After the base reset, all six cached array and child fields are set to null.
        base.ResetElements();
        scaleValues = null;
        matrix = null;
        labels = null;
        ratioValues = null;
        colorTransform = null;
        scaleLimits = null;
    }

}
