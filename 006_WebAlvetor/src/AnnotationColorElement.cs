/*
 * Wraps an annotation dictionary as a typed element. String, double and integer accessors read and
 * write single keys, and lazily built wrapper fields cache array and link values. GetKeyKind sorts
 * the keys it knows into required, optional, inheritable or deprecated. Accept walks the keys in a
 * fixed order for a ContentVisitor, announcing each with BeginKey and reporting values outside an
 * allowed set, out-of-range numbers and arrays of the wrong length. The wrapper fields are shared
 * by the accessors and Accept, and ResetElements clears them so they are rebuilt from the
 * dictionary.
 */
#nullable disable
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System;
using System.Collections.Generic;

internal sealed partial class AnnotationColorElement : AnnotationElement
{
    /// <summary>
    /// These cached wrappers are hidden from the debugger's variable view. ColorComponents holds
    /// the visitor while Accept checks the first three-component list, and ResetElements sets it
    /// and every sibling field back to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> ColorComponents;
    /// <summary>
    /// Wrapper for the nullable three-entry list; Accept skips null entries in that list and
    /// range-checks the rest.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double?> OptionalComponents;
    /// <summary>
    /// Wrapper for the four-entry list of names that Accept compares against a fixed set of allowed
    /// values.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> ColorSpaceNames;
    /// <summary>
    /// Wrapper for the four-entry nullable list, whose entries only have a lower bound of zero.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double?> OptionalLevels;
    /// <summary>
    /// Wrapper for the numeric list that has no length or range rule in Accept.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Coordinates;
    /// <summary>
    /// Wrapper for a second three-component list that Accept limits to the range 0 through 1.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Tint;
    /// <summary>
    /// Cached rectangle field that ResetElements clears.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RectangleElement Appearance;
    /// <summary>
    /// Cache filled by Source on its first successful lookup.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element ParentLink;
    /// <summary>
    /// Cache filled by Target on its first successful lookup.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element PageLink;
    /// <summary>
    /// Wrapper for a name list that uses the same allowed names as ColorSpaceNames but accepts any
    /// count.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> Modes;
    /// <summary>
    /// Wrapper for the integer list whose entries must be at least 1.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> Indices;
    /// <summary>
    /// Cache filled by Anchor on its first successful lookup.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element TargetLink;
    /// <summary>
    /// Wrapper for the third three-component list limited to 0 through 1.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Extents;
    /// <summary>
    /// Wrapper for a numeric list that has no length or range rule.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Weights;
    /// <summary>
    /// Wrapper for a numeric list that has no length or range rule.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Offsets;
    /// <summary>
    /// Parameterless constructor that the other constructors chain to through this(). It sets
    /// nothing itself, so every cached field starts as null.
    /// </summary>
    public AnnotationColorElement()
    {
    }
    /// <summary>
    /// Builds the element from an atom and its indirect object. A false result from Initialize
    /// becomes an ArgumentException, so any instance built this way has passed initialization.
    /// </summary>
    public AnnotationColorElement(Atom a, IndirectObject b)
        : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    /// <summary>
    /// Builds the element from an indirect object alone, using the same rule: a failed Initialize
    /// throws instead of leaving a half-built element.
    /// </summary>
    public AnnotationColorElement(IndirectObject a)
        : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Creates an element that shares the document of a. Because a.GetDocument() is dereferenced, a
    /// must not be null. Owned and NotOwned set atom ownership explicitly; Default makes neither
    /// call and leaves ownership as the base class set it.
    /// </summary>
    public AnnotationColorElement(Element a, CreateMode b = CreateMode.Default)
        : this()
    {
        if (b == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (b == CreateMode.NotOwned)
        {
            SetOwnsAtom(false);
        }
        // Source, Target and Anchor resolve atoms through GetDocument(), so they depend on the
        // document attached here.
        AttachDocument(a.GetDocument());
    }
    /// <summary>
    /// Adds one key after the base keys; calling base first keeps the inherited keys ahead of it.
    /// This key is the one GetKeyKind marks Optional in its length-4 branch and the one Accept uses
    /// for the appearance rectangle.
    /// </summary>
    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);
        a.AddRange(new string[1] {
            ManifestStrings.ResolveString(-42045524)
        });
    }
    /// <summary>
    /// A non-zero base classification is returned unchanged, so base rules win over anything here.
    /// Otherwise the key is dispatched first by length and then by one character position that
    /// separates keys of that length. Only an exact string match returns a flag. A null key, an
    /// unknown length or a failed match returns the base result, which is zero at that point.
    /// </summary>
    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags result = base.GetKeyKind(a);
        if (result != 0)
        {
            return result;
        }
        if (a != null)
        {
            // Reading a[0], a[1] or a[3] inside each case is always in range, because the outer
            // case has already fixed the length.
            switch (a.Length)
            {
                // Example: a nine-character key starting with 'R' is compared with exactly one
                // resolved string and yields Required if it matches. A nine-character key starting
                // with 'X' falls out of the inner switch and ends with zero.
                case 9:
                    switch (a[0])
                    {
                        case 'C':
                            if (a == ManifestStrings.ResolveString(-42029102))
                            {
                                return ElementFlags.Inheritable;
                            }
                            break;
                        case 'E':
                            if (a == ManifestStrings.ResolveString(-42029086))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'P':
                            if (a == ManifestStrings.ResolveString(-42029166))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'R':
                            if (a == ManifestStrings.ResolveString(-42029118))
                            {
                                return ElementFlags.Required;
                            }
                            break;
                        case 'T':
                            if (a == ManifestStrings.ResolveString(-42029070))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                    }
                    break;
                // Eleven-character keys are split on their fourth character, a[3], rather than the
                // first.
                case 11:
                    switch (a[3])
                    {
                        case 'c':
                            if (a == ManifestStrings.ResolveString(-42030060))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'r':
                            if (a == ManifestStrings.ResolveString(-42029958))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'i':
                            if (a == ManifestStrings.ResolveString(-42030008))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        // Two different eleven-character keys share 'd' at a[3], so both are tried
                        // in turn; a match on either returns Required.
                        case 'd':
                            if (a == ManifestStrings.ResolveString(-42030032))
                            {
                                return ElementFlags.Required;
                            }
                            if (a == ManifestStrings.ResolveString(-42030074))
                            {
                                return ElementFlags.Required;
                            }
                            break;
                        case 'u':
                            if (a == ManifestStrings.ResolveString(-42029986))
                            {
                                return ElementFlags.Inheritable;
                            }
                            break;
                        case 't':
                            if (a == ManifestStrings.ResolveString(-42030046))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                    }
                    break;
                // Fifteen-character keys are split on the second character, a[1].
                case 15:
                    switch (a[1])
                    {
                        case 'a':
                            if (a == ManifestStrings.ResolveString(-42029908))
                            {
                                return ElementFlags.Required;
                            }
                            break;
                        case 'o':
                            if (a == ManifestStrings.ResolveString(-42029898))
                            {
                                return ElementFlags.Required;
                            }
                            break;
                    }
                    break;
                case 5:
                    switch (a[0])
                    {
                        case 'C':
                            if (a == ManifestStrings.ResolveString(-42048983))
                            {
                                return ElementFlags.Required;
                            }
                            break;
                        case 'W':
                            if (a == ManifestStrings.ResolveString(-42065499))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                    }
                    break;
                case 10:
                    switch (a[0])
                    {
                        case 'S':
                            if (a == ManifestStrings.ResolveString(-42029846))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'T':
                            if (a == ManifestStrings.ResolveString(-42029829))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'B':
                            if (a == ManifestStrings.ResolveString(-42029880))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'L':
                            if (a == ManifestStrings.ResolveString(-42029863))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                    }
                    break;
                // Twelve-character keys are also split on a[1]; one of them is the only key this
                // method marks Deprecated.
                case 12:
                    switch (a[1])
                    {
                        case 'u':
                            if (a == ManifestStrings.ResolveString(-42029763))
                            {
                                return ElementFlags.Required;
                            }
                            break;
                        case 'B':
                            if (a == ManifestStrings.ResolveString(-42029778))
                            {
                                return ElementFlags.Required;
                            }
                            break;
                        case 'o':
                            if (a == ManifestStrings.ResolveString(-42029801))
                            {
                                return ElementFlags.Inheritable;
                            }
                            break;
                        case 'e':
                            if (a == ManifestStrings.ResolveString(-42029824))
                            {
                                return ElementFlags.Deprecated;
                            }
                            break;
                    }
                    break;
                // Lengths that have a single known key skip the character switch and go straight
                // to the exact comparison.
                case 7:
                    if (a == ManifestStrings.ResolveString(-42029928))
                    {
                        return ElementFlags.Required;
                    }
                    break;
                // This is the key that CollectKeys appends.
                case 4:
                    if (a == ManifestStrings.ResolveString(-42045524))
                    {
                        return ElementFlags.Optional;
                    }
                    break;
                case 6:
                    if (a == ManifestStrings.ResolveString(-42065487))
                    {
                        return ElementFlags.Optional;
                    }
                    break;
                case 8:
                    if (a == ManifestStrings.ResolveString(-42029702))
                    {
                        return ElementFlags.Required;
                    }
                    break;
                case 13:
                    if (a == ManifestStrings.ResolveString(-42029707))
                    {
                        return ElementFlags.Optional;
                    }
                    break;
                case 19:
                    if (a == ManifestStrings.ResolveString(-42029735))
                    {
                        return ElementFlags.Required;
                    }
                    break;
                case 23:
                    if (a == ManifestStrings.ResolveString(-42029657))
                    {
                        return ElementFlags.Required;
                    }
                    break;
                case 18:
                    if (a == ManifestStrings.ResolveString(-42029695))
                    {
                        return ElementFlags.Optional;
                    }
                    break;
                case 24:
                    if (a == ManifestStrings.ResolveString(-42029586))
                    {
                        return ElementFlags.Required;
                    }
                    break;
            }
        }
        // Reached for every unmatched or null key; result still holds the zero from the base call.
        return result;
    }
    /// <summary>
    /// Validates this element for a visitor. Once BeginElement accepts the element, the base keys
    /// are visited first and then each key here in a fixed order. For each key, BeginKey names it,
    /// the value is read, and problems are reported through ProcessOperator or SetSize. An
    /// exception stops the walk at that key and goes to ReportError instead of propagating.
    /// </summary>
    public override void Accept(ContentVisitor a)
    {
        try
        {
            // Returning here still runs the finally block, so SetVisitor(null) and EndElement are
            // called even when the visitor declined the element.
            if (!a.BeginElement(this))
            {
                return;
            }
            base.Accept(a);
            // Stores the visitor so that GetVisitor() can pass it to each array wrapper below; the
            // finally block clears it again.
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42029166));
            string text = Caption();
            // A string value is reported only when it is non-null and differs from every listed
            // allowed value. A null value passes without a report.
            if (text != ManifestStrings.ResolveString(-42029623) && text != ManifestStrings.ResolveString(-42073541) && text != ManifestStrings.ResolveString(-42024050) && text != ManifestStrings.ResolveString(-42010681) && text != ManifestStrings.ResolveString(-42063711) && text != null)
            {
                a.ProcessOperator(text);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42030046));
            string text2 = Tooltip();
            if (text2 != ManifestStrings.ResolveString(-42029627) && text2 != ManifestStrings.ResolveString(-42029616) && text2 != ManifestStrings.ResolveString(-42032593) && text2 != null)
            {
                a.ProcessOperator(text2);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029908));
            // The expected length is three. A list of two entries triggers SetSize(3, 2), and the
            // two entries are still checked. Each value must lie in the closed range 0 to 1, so
            // 0.0 and 1.0 pass while -0.5 or 1.2 are reported by their ToString text. NaN fails
            // both comparisons and is not reported.
            IList<double> list = ColorComponentList();
            if (list != null)
            {
                int count = list.Count;
                if (count != 3)
                {
                    a.SetSize(3, count);
                }
                // The wrapper holds the visitor only for this loop. The finally block resets it
                // even if reading an entry throws, before the exception reaches the outer catch.
                try
                {
                    ColorComponents.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        double num = list[i];
                        if (num < 0.0)
                        {
                            a.ProcessOperator(num.ToString());
                        }
                        if (num > 1.0)
                        {
                            a.ProcessOperator(num.ToString());
                        }
                    }
                }
                finally
                {
                    ColorComponents.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42030032));
            // Same three-entry and 0-to-1 rules as the first list, except that null entries are
            // skipped entirely.
            IList<double?> list2 = OptionalComponentList();
            if (list2 != null)
            {
                int count2 = list2.Count;
                if (count2 != 3)
                {
                    a.SetSize(3, count2);
                }
                try
                {
                    OptionalComponents.SetVisitor(GetVisitor());
                    for (int j = 0; j < count2; j++)
                    {
                        double? num2 = list2[j];
                        if (num2.HasValue)
                        {
                            double? num3 = num2;
                            double num4 = 0.0;
                            // The GetValueOrDefault-and-HasValue test is the lifted form of num2 <
                            // 0; HasValue is already known to be true inside this branch.
                            if (num3.GetValueOrDefault() < num4 && num3.HasValue)
                            {
                                a.ProcessOperator(num2.ToString());
                            }
                            num3 = num2;
                            num4 = 1.0;
                            if (num3.GetValueOrDefault() > num4 && num3.HasValue)
                            {
                                a.ProcessOperator(num2.ToString());
                            }
                        }
                    }
                }
                finally
                {
                    OptionalComponents.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42030074));
            // Four names are expected. Each non-null name must equal one of the listed allowed
            // values, and null entries are skipped.
            IList<string> list3 = ColorSpaceNameList();
            if (list3 != null)
            {
                int count3 = list3.Count;
                if (count3 != 4)
                {
                    a.SetSize(4, count3);
                }
                try
                {
                    ColorSpaceNames.SetVisitor(GetVisitor());
                    for (int k = 0; k < count3; k++)
                    {
                        string text3 = list3[k];
                        if (text3 != null && text3 != ManifestStrings.ResolveString(-42032582) && text3 != ManifestStrings.ResolveString(-42032585) && text3 != ManifestStrings.ResolveString(-42032640) && text3 != ManifestStrings.ResolveString(-42032611) && text3 != ManifestStrings.ResolveString(-42032530) && text3 != ManifestStrings.ResolveString(-42032517) && text3 != ManifestStrings.ResolveString(-42019461) && text3 != ManifestStrings.ResolveString(-42032524) && text3 != ManifestStrings.ResolveString(-42032576) && text3 != ManifestStrings.ResolveString(-42046147))
                        {
                            a.ProcessOperator(text3);
                        }
                    }
                }
                finally
                {
                    ColorSpaceNames.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029898));
            // Four entries are expected and only a lower bound applies, so 5.0 passes while -1.0
            // is reported. Null entries are skipped.
            IList<double?> list4 = OptionalLevelList();
            if (list4 != null)
            {
                int count4 = list4.Count;
                if (count4 != 4)
                {
                    a.SetSize(4, count4);
                }
                try
                {
                    OptionalLevels.SetVisitor(GetVisitor());
                    for (int l = 0; l < count4; l++)
                    {
                        double? num5 = list4[l];
                        if (num5.HasValue)
                        {
                            double? num6 = num5;
                            double num7 = 0.0;
                            if (num6.GetValueOrDefault() < num7 && num6.HasValue)
                            {
                                a.ProcessOperator(num5.ToString());
                            }
                        }
                    }
                }
                finally
                {
                    OptionalLevels.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029928));
            // No length or range rule applies to this array; its entries are only read while the
            // wrapper holds the visitor.
            IList<double> list5 = CoordinateList();
            if (list5 != null)
            {
                int count5 = list5.Count;
                try
                {
                    Coordinates.SetVisitor(GetVisitor());
                    for (int m = 0; m < count5; m++)
                    {
                        double num8 = list5[m];
                    }
                }
                finally
                {
                    Coordinates.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42048983));
            // Checked exactly like the first three-component array: a length of three and each
            // value between 0 and 1 inclusive.
            IList<double> list6 = TintList();
            if (list6 != null)
            {
                int count6 = list6.Count;
                if (count6 != 3)
                {
                    a.SetSize(3, count6);
                }
                try
                {
                    Tint.SetVisitor(GetVisitor());
                    for (int n = 0; n < count6; n++)
                    {
                        double num9 = list6[n];
                        if (num9 < 0.0)
                        {
                            a.ProcessOperator(num9.ToString());
                        }
                        if (num9 > 1.0)
                        {
                            a.ProcessOperator(num9.ToString());
                        }
                    }
                }
                finally
                {
                    Tint.SetVisitor(null);
                }
            }
            // For the numeric keys that follow, the value is read but no range rule applies. An
            // exception thrown by a read is still caught and reported below.
            a.BeginKey(ManifestStrings.ResolveString(-42030060));
            Width();
            a.BeginKey(ManifestStrings.ResolveString(-42029846));
            Height();
            a.BeginKey(ManifestStrings.ResolveString(-42029958));
            Opacity();
            a.BeginKey(ManifestStrings.ResolveString(-42029086));
            Rotation();
            a.BeginKey(ManifestStrings.ResolveString(-42029829));
            Scale();
            a.BeginKey(ManifestStrings.ResolveString(-42029070));
            // Checked against its own list of allowed values; the same resolved strings recur
            // across several of these lists.
            string text4 = Layout();
            if (text4 != ManifestStrings.ResolveString(-42010681) && text4 != ManifestStrings.ResolveString(-42056974) && text4 != ManifestStrings.ResolveString(-42063711) && text4 != ManifestStrings.ResolveString(-42032548) && text4 != null)
            {
                a.ProcessOperator(text4);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42045524));
            // The rectangle is visited as a nested element with the same visitor, so its own
            // BeginElement and EndElement calls bracket its checks inside this key.
            RectangleElement appearance = AppearanceElement();
            if (appearance != null)
            {
                appearance.Accept(a);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42065499));
            // The value may be a number or a name. A number is read without any rule, while a name
            // is reported unless it equals the single allowed value.
            Element element = Source();
            if (element != null && element.GetAtom() is NumberAtom numberAtom)
            {
                object realValue = numberAtom.RealValue;
            }
            if (element != null && element.GetAtom() is NameAtom nameAtom)
            {
                string name = nameAtom.Text;
                if (name != ManifestStrings.ResolveString(-42032466) && name != null)
                {
                    a.ProcessOperator(name);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42065487));
            // Target follows the same number-or-name rule as Source, with the same single allowed
            // name.
            Element element2 = Target();
            if (element2 != null && element2.GetAtom() is NumberAtom numberAtom2)
            {
                object realValue2 = numberAtom2.RealValue;
            }
            if (element2 != null && element2.GetAtom() is NameAtom nameAtom2)
            {
                string name2 = nameAtom2.Text;
                if (name2 != ManifestStrings.ResolveString(-42032466) && name2 != null)
                {
                    a.ProcessOperator(name2);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029880));
            string text5 = Format();
            if (text5 != ManifestStrings.ResolveString(-42024050) && text5 != ManifestStrings.ResolveString(-42032475) && text5 != ManifestStrings.ResolveString(-42024037) && text5 != ManifestStrings.ResolveString(-42032548) && text5 != null)
            {
                a.ProcessOperator(text5);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42030008));
            string text6 = Encoding();
            if (text6 != ManifestStrings.ResolveString(-42010681) && text6 != ManifestStrings.ResolveString(-42056974) && text6 != ManifestStrings.ResolveString(-42063711) && text6 != null)
            {
                a.ProcessOperator(text6);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029778));
            // Entries are checked against the same allowed names as the color-space array, but any
            // count is accepted.
            IList<string> list7 = ModeList();
            if (list7 != null)
            {
                int count7 = list7.Count;
                try
                {
                    Modes.SetVisitor(GetVisitor());
                    for (int num10 = 0; num10 < count7; num10++)
                    {
                        string text7 = list7[num10];
                        if (text7 != null && text7 != ManifestStrings.ResolveString(-42032582) && text7 != ManifestStrings.ResolveString(-42032585) && text7 != ManifestStrings.ResolveString(-42032640) && text7 != ManifestStrings.ResolveString(-42032611) && text7 != ManifestStrings.ResolveString(-42032530) && text7 != ManifestStrings.ResolveString(-42032517) && text7 != ManifestStrings.ResolveString(-42019461) && text7 != ManifestStrings.ResolveString(-42032524) && text7 != ManifestStrings.ResolveString(-42032576) && text7 != ManifestStrings.ResolveString(-42046147))
                        {
                            a.ProcessOperator(text7);
                        }
                    }
                }
                finally
                {
                    Modes.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029702));
            // Each index must be at least 1, so 0 or -3 is reported while 1 and above pass. There
            // is no length rule.
            IList<int> list8 = IndexList();
            if (list8 != null)
            {
                int count8 = list8.Count;
                try
                {
                    Indices.SetVisitor(GetVisitor());
                    for (int num11 = 0; num11 < count8; num11++)
                    {
                        int num12 = list8[num11];
                        if (num12 < 1)
                        {
                            a.ProcessOperator(num12.ToString());
                        }
                    }
                }
                finally
                {
                    Indices.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029707));
            // Thickness is read with no range rule.
            Thickness();
            a.BeginKey(ManifestStrings.ResolveString(-42029863));
            // Anchor accepts numbers without a check and allows two names, one more than Source
            // and Target.
            Element element3 = Anchor();
            if (element3 != null && element3.GetAtom() is NumberAtom numberAtom3)
            {
                object realValue3 = numberAtom3.RealValue;
            }
            if (element3 != null && element3.GetAtom() is NameAtom nameAtom3)
            {
                string name3 = nameAtom3.Text;
                if (name3 != ManifestStrings.ResolveString(-42046178) && name3 != ManifestStrings.ResolveString(-42032466) && name3 != null)
                {
                    a.ProcessOperator(name3);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029735));
            // Same rules as the other three-component arrays: a length of three and values from 0
            // to 1.
            IList<double> list9 = ExtentList();
            if (list9 != null)
            {
                int count9 = list9.Count;
                if (count9 != 3)
                {
                    a.SetSize(3, count9);
                }
                try
                {
                    Extents.SetVisitor(GetVisitor());
                    for (int num13 = 0; num13 < count9; num13++)
                    {
                        double num14 = list9[num13];
                        if (num14 < 0.0)
                        {
                            a.ProcessOperator(num14.ToString());
                        }
                        if (num14 > 1.0)
                        {
                            a.ProcessOperator(num14.ToString());
                        }
                    }
                }
                finally
                {
                    Extents.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029657));
            // A negative value such as -2.5 is reported. Zero passes, and so does null, because
            // HasValue is false.
            double? num15 = Spacing();
            double? num16 = num15;
            double num17 = 0.0;
            if (num16.GetValueOrDefault() < num17 && num16.HasValue)
            {
                a.ProcessOperator(num15.ToString());
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029695));
            // Kind and the string keys after it each have their own allowed list, and a null value
            // always passes.
            string text8 = Kind();
            if (text8 != ManifestStrings.ResolveString(-42046147) && text8 != ManifestStrings.ResolveString(-42021207) && text8 != ManifestStrings.ResolveString(-42032458) && text8 != ManifestStrings.ResolveString(-42032511) && text8 != null)
            {
                a.ProcessOperator(text8);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029118));
            string text9 = Border();
            if (text9 != ManifestStrings.ResolveString(-42010681) && text9 != ManifestStrings.ResolveString(-42056974) && text9 != ManifestStrings.ResolveString(-42063711) && text9 != ManifestStrings.ResolveString(-42032548) && text9 != ManifestStrings.ResolveString(-42032489) && text9 != null)
            {
                a.ProcessOperator(text9);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029763));
            string text10 = Filter();
            if (text10 != ManifestStrings.ResolveString(-42024050) && text10 != ManifestStrings.ResolveString(-42024037) && text10 != ManifestStrings.ResolveString(-42032412) && text10 != ManifestStrings.ResolveString(-42073541) && text10 != null)
            {
                a.ProcessOperator(text10);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029586));
            string text11 = Bookmark();
            if (text11 != ManifestStrings.ResolveString(-42043342) && text11 != ManifestStrings.ResolveString(-42032466) && text11 != null)
            {
                a.ProcessOperator(text11);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029824));
            string text12 = Hint();
            if (text12 != ManifestStrings.ResolveString(-42032394) && text12 != ManifestStrings.ResolveString(-42032436) && text12 != ManifestStrings.ResolveString(-42046178) && text12 != null)
            {
                a.ProcessOperator(text12);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029986));
            // Priority is read as a nullable integer and has no rule.
            Priority();
            a.BeginKey(ManifestStrings.ResolveString(-42029102));
            // Weights, and the offsets after them, have no length or range rule.
            IList<double> list10 = WeightList();
            if (list10 != null)
            {
                int count10 = list10.Count;
                try
                {
                    Weights.SetVisitor(GetVisitor());
                    for (int num18 = 0; num18 < count10; num18++)
                    {
                        double num19 = list10[num18];
                    }
                }
                finally
                {
                    Weights.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029801));
            IList<double> list11 = OffsetList();
            if (list11 != null)
            {
                int count11 = list11.Count;
                try
                {
                    Offsets.SetVisitor(GetVisitor());
                    for (int num20 = 0; num20 < count11; num20++)
                    {
                        double num21 = list11[num20];
                    }
                }
                finally
                {
                    Offsets.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            // An exception from a getter, a nested Accept or the visitor ends the walk. Keys after
            // the failing one are not visited, and the error is attributed to this element.
            a.ReportError(this, ex);
        }
        finally
        {
            // This runs on every exit path, including the early return and a reported exception,
            // so each BeginElement call is matched by EndElement.
            SetVisitor(null);
            a.EndElement(this);
        }
    }
    /// <summary>
    /// Caption reads the first key Accept checks after the base keys, and SetCaption writes that
    /// key. Both resolve the key string on every call.
    /// </summary>
    public string Caption()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029166));
    }
    public void SetCaption(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029166), a);
    }
    /// <summary>
    /// Tooltip and SetTooltip share the key that Accept checks second.
    /// </summary>
    public string Tooltip()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42030046));
    }
    public void SetTooltip(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42030046), a);
    }
    /// <summary>
    /// Width, Height, Opacity, Rotation and Scale each read a nullable double for their own key;
    /// Accept reads them without range checks.
    /// </summary>
    public double? Width()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42030060));
    }
    public void SetWidth(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42030060), a);
    }
    public double? Height()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42029846));
    }
    public void SetHeight(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42029846), a);
    }
    public double? Opacity()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42029958));
    }
    public void SetOpacity(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42029958), a);
    }
    public double? Rotation()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42029086));
    }
    /// <summary>
    /// SetRotation2 writes the same key that Rotation reads.
    /// </summary>
    public void SetRotation2(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42029086), a);
    }
    public double? Scale()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42029829));
    }
    public void SetScale(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42029829), a);
    }
    /// <summary>
    /// Layout and SetLayout share the key whose value Accept checks against its own allowed list.
    /// </summary>
    public string Layout()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029070));
    }
    public void SetLayout(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029070), a);
    }
    /// <summary>
    /// Builds the Source wrapper lazily. The raw dictionary atom is resolved through the document,
    /// and a wrapper is created only if the resolved value is a number or a name. The wrapper holds
    /// the raw atom, not the resolved atom2. Any other type, or a null result, leaves ParentLink
    /// null, so the lookup repeats on the next call. Once set, the wrapper is returned until
    /// ResetElements clears it.
    /// </summary>
    public Element Source()
    {
        if (ParentLink == null)
        {
            Atom atom = GetDictionary()[ManifestStrings.ResolveString(-42065499)];
            Atom atom2 = GetDocument().ResolveAtom(atom);
            if (atom2 != null)
            {
                // Both branches build the same wrapper; the type tests only decide which resolved
                // kinds are accepted.
                if (atom2 is NumberAtom)
                {
                    ParentLink = new Element(atom, GetDocument());
                }
                else if (atom2 is NameAtom)
                {
                    ParentLink = new Element(atom, GetDocument());
                }
            }
        }
        return ParentLink;
    }
    /// <summary>
    /// Uses the same lazy number-or-name caching as Source, stored in PageLink.
    /// </summary>
    public Element Target()
    {
        if (PageLink == null)
        {
            Atom atom = GetDictionary()[ManifestStrings.ResolveString(-42065487)];
            Atom atom2 = GetDocument().ResolveAtom(atom);
            if (atom2 != null)
            {
                if (atom2 is NumberAtom)
                {
                    PageLink = new Element(atom, GetDocument());
                }
                else if (atom2 is NameAtom)
                {
                    PageLink = new Element(atom, GetDocument());
                }
            }
        }
        return PageLink;
    }
    /// <summary>
    /// Format and SetFormat share one key whose value Accept checks against an allowed list.
    /// </summary>
    public string Format()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029880));
    }
    public void SetFormat(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029880), a);
    }
    /// <summary>
    /// Encoding and SetEncoding share one key whose value Accept checks against an allowed list.
    /// </summary>
    public string Encoding()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42030008));
    }
    public void SetEncoding(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42030008), a);
    }
    /// <summary>
    /// Thickness and SetThickness share one nullable double key, which Accept only reads.
    /// </summary>
    public double? Thickness()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42029707));
    }
    public void SetThickness(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42029707), a);
    }
    /// <summary>
    /// Uses the same lazy number-or-name caching as Source, stored in TargetLink.
    /// </summary>
    public Element Anchor()
    {
        if (TargetLink == null)
        {
            Atom atom = GetDictionary()[ManifestStrings.ResolveString(-42029863)];
            Atom atom2 = GetDocument().ResolveAtom(atom);
            if (atom2 != null)
            {
                if (atom2 is NumberAtom)
                {
                    TargetLink = new Element(atom, GetDocument());
                }
                else if (atom2 is NameAtom)
                {
                    TargetLink = new Element(atom, GetDocument());
                }
            }
        }
        return TargetLink;
    }
    /// <summary>
    /// Spacing and SetSpacing share the nullable double key that Accept rejects when negative.
    /// </summary>
    public double? Spacing()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42029657));
    }
    public void SetSpacing(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42029657), a);
    }
    /// <summary>
    /// Kind, Border, Filter, Bookmark and Hint each map one string key; Accept checks each one
    /// against its own allowed list.
    /// </summary>
    public string Kind()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029695));
    }
    public void SetKind(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029695), a);
    }
    public string Border()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029118));
    }
    public void SetBorder(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029118), a);
    }
    public string Filter()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029763));
    }
    /// <summary>
    /// SetFilter2 writes the same key that Filter reads.
    /// </summary>
    public void SetFilter2(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029763), a);
    }
    public string Bookmark()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029586));
    }
    public void SetBookmark(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029586), a);
    }
    public string Hint()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029824));
    }
    public void SetHint(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029824), a);
    }
    /// <summary>
    /// Priority is stored and read as a nullable int, unlike the double-valued keys.
    /// </summary>
    public int? Priority()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42029986));
    }
    public void SetPriority(int? a)
    {
        SetIntValue(ManifestStrings.ResolveString(-42029986), a);
    }
    /// <summary>
    /// After the base cleanup, drops every cached wrapper so that accessors such as Source rebuild
    /// from the current dictionary instead of returning a wrapper built from earlier contents.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        ColorComponents = null;
        OptionalComponents = null;
        ColorSpaceNames = null;
        OptionalLevels = null;
        Coordinates = null;
        Tint = null;
        Appearance = null;
        ParentLink = null;
        PageLink = null;
        Modes = null;
        Indices = null;
        TargetLink = null;
        Extents = null;
        Weights = null;
        Offsets = null;
    }
    /// <summary>
    /// Holds a single static Element.ElementFactory slot shared by all instances of this class; as
    /// a static class it cannot be instantiated.
    /// </summary>
    private static class FactoryHolder
    {
        public static Element.ElementFactory Factory;
    }
}
