internal partial class ScreenRule : ColorSpaceBase2
{
    /// <summary>
    /// Names the dictionary entry whose resolved value picks the result kind. NameListRule leaves
    /// it null and reads its own key arrays instead.
    /// </summary>
    public readonly string Key;
    /// <summary>
    /// Kind returned when the entry's value is a null or reference atom. Zero counts as unset, and
    /// ValueType is returned instead.
    /// </summary>
    public readonly PdfObjectKind MissingValue;
    /// <summary>
    /// Kind returned when the entry is present but matches no rule. Zero counts as unset, and
    /// ValueType is returned instead.
    /// </summary>
    public readonly PdfObjectKind FallbackValue;
    /// <summary>
    /// At most one of StringRules and IntegerRules is non-null. Each constructor builds only one of
    /// them, and the copy constructor takes both references from its source. ResolveValueType tests
    /// StringRules first.
    /// </summary>
    public readonly System.Collections.Generic.SortedList<string, PdfObjectKind> StringRules;
    public readonly System.Collections.Generic.SortedList<int, PdfObjectKind> IntegerRules;

    /// <summary>
    /// Builds a rule with no lookup table. ResolveValueType can then only yield MissingValue for a
    /// null or reference entry, FallbackValue, or ValueType.
    /// </summary>
    public ScreenRule(SpecVersion version, PdfObjectKind kind, string name, string key, PdfObjectKind missingValue, PdfObjectKind fallbackValue) : base(version, kind, name)
    {
        Key = key;
        MissingValue = missingValue;
        FallbackValue = fallbackValue;
    }

    public ScreenRule(SpecVersion version, PdfObjectKind kind, string name, string key, PdfObjectKind missingValue, PdfObjectKind fallbackValue, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules) : base(version, kind, name)
    {
        Key = key;
        MissingValue = missingValue;
        FallbackValue = fallbackValue;
        // Names are matched with the comparer from PdfLexerBase.GetOrdinalComparer. SortedList.Add
        // throws on a duplicate or null key, so each rule key must be unique.
        StringRules = new System.Collections.Generic.SortedList<string, PdfObjectKind>(rules.Length, (System.Collections.Generic.IComparer<string>)PdfLexerBase.GetOrdinalComparer());
        for (int index = 0; index < rules.Length; index++)
        {
            StringRules.Add(rules[index].Key, rules[index].Value);
        }
    }

    public ScreenRule(SpecVersion version, PdfObjectKind kind, string name, string key, PdfObjectKind missingValue, PdfObjectKind fallbackValue, System.Collections.Generic.KeyValuePair<int, PdfObjectKind>[] rules) : base(version, kind, name)
    {
        Key = key;
        MissingValue = missingValue;
        FallbackValue = fallbackValue;
        // Integer keys use the default int ordering, and a duplicate key makes Add throw.
        IntegerRules = new System.Collections.Generic.SortedList<int, PdfObjectKind>(rules.Length);
        for (int index = 0; index < rules.Length; index++)
        {
            IntegerRules.Add(rules[index].Key, rules[index].Value);
        }
    }

    /// <summary>
    /// Used by the CreateRule helpers. MissingValue and FallbackValue stay zero here, so an absent
    /// or unmatched entry resolves to ValueType.
    /// </summary>
    private ScreenRule(SpecVersion version, string name, string key, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules) : base(version, name)
    {
        Key = key;
        StringRules = new System.Collections.Generic.SortedList<string, PdfObjectKind>(rules.Length, (System.Collections.Generic.IComparer<string>)PdfLexerBase.GetOrdinalComparer());
        for (int index = 0; index < rules.Length; index++)
        {
            StringRules.Add(rules[index].Key, rules[index].Value);
        }
    }

    private ScreenRule(SpecVersion version, string name, string key, System.Collections.Generic.KeyValuePair<int, PdfObjectKind>[] rules) : base(version, name)
    {
        Key = key;
        IntegerRules = new System.Collections.Generic.SortedList<int, PdfObjectKind>(rules.Length);
        for (int index = 0; index < rules.Length; index++)
        {
            IntegerRules.Add(rules[index].Key, rules[index].Value);
        }
    }

    /// <summary>
    /// The rule tables are shared by reference with the source rather than copied, so a change to
    /// one instance's table is seen by both.
    /// </summary>
    private ScreenRule(ScreenRule source, NumberedNode[] nodes) : base(source, nodes)
    {
        Key = source.Key;
        MissingValue = source.MissingValue;
        FallbackValue = source.FallbackValue;
        StringRules = source.StringRules;
        IntegerRules = source.IntegerRules;
    }

    /// <summary>
    /// Halftone kinds are chosen by the integer value of the entry named by the resolved key. For
    /// example, 6 yields Type6Halftone. A value of 3 matches nothing, and because CreateRule leaves
    /// FallbackValue zero, it resolves to ValueType.
    /// </summary>
    public static readonly ExpressionBuilder3 Halftones = CreateRule(ColorSpaceBase2.CreateMinValue(), AtomFlag.Optional, ManifestStrings.ResolveString(-42020882), new System.Collections.Generic.KeyValuePair<int, PdfObjectKind>[]{
Entry(1, PdfObjectKind.Type1Halftone),
Entry(6, PdfObjectKind.Type6Halftone),
Entry(10, PdfObjectKind.Type10Halftone),
Entry(16, PdfObjectKind.Type16Halftone)
});

    /// <summary>
    /// Reports that this rule describes a dictionary atom.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override AtomKind CreateWriter()
    {
        return AtomKind.Dictionary;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsIndirect()
    {
        return true;
    }

    /// <summary>
    /// Chooses the kind from one entry of the dictionary atom; a non-dictionary atom keeps
    /// ValueType. The entry is resolved through the context before it is matched against whichever
    /// table is set.
    /// </summary>
    public override PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject source, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parent, PdfObjectKind current)
    {
        DictAtom dict = atom as DictAtom;
        if (dict == null)
        {
            return ValueType;
        }
        atom = context.ResolveAtom(dict[Key]);
        PdfObjectKind kind;
        if (StringRules != null)
        {
            NameAtom name = atom as NameAtom;
            // A value that is neither a name nor null or a reference, such as a number under a
            // string table, skips the MissingValue branch and ends at FallbackValue.
            if (name == null)
            {
                if (PdfLexerBase.IsNullOrReferenceAtom(atom))
                {
                    if (MissingValue != 0)
                    {
                        return MissingValue;
                    }
                    return ValueType;
                }
            }
            else if (StringRules.TryGetValue(name.Text, out kind))
            {
                return kind;
            }
        }
        else if (IntegerRules != null)
        {
            // Follows the same scheme as the name branch, keyed by NumberAtom.IntValue. A name or
            // any other non-number value falls through to FallbackValue.
            NumberAtom number = atom as NumberAtom;
            if (number == null)
            {
                if (PdfLexerBase.IsNullOrReferenceAtom(atom))
                {
                    if (MissingValue != 0)
                    {
                        return MissingValue;
                    }
                    return ValueType;
                }
            }
            else if (IntegerRules.TryGetValue(number.IntValue, out kind))
            {
                return kind;
            }
        }
        else if (MissingValue != 0 && PdfLexerBase.IsNullOrReferenceAtom(atom))
        {
            return MissingValue;
        }
        // Reached for unmatched names or numbers, for values of the wrong type, and for present
        // entries when no table is set.
        if (FallbackValue != 0)
        {
            return FallbackValue;
        }
        return ValueType;
    }

    /// <summary>
    /// These factories map to the private nested subclasses. Each subclass overrides
    /// ResolveValueType with its own lookup rule.
    /// </summary>
    public static ScreenRule CreateWithNames(PdfObjectKind kind, string name, string[] sourceKeys, string[] targetKeys, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules)
    {
        return new ScreenRule.NameListRule(kind, name, sourceKeys, targetKeys, rules);
    }

    public static ScreenRule CreateKeyed(PdfObjectKind kind, string name, string key, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules)
    {
        return new ScreenRule.NameRule(kind, name, key, rules);
    }

    /// <summary>
    /// PresenceRule receives defaultValue as both its MissingValue and its FallbackValue.
    /// </summary>
    public static ScreenRule CreateDefaulted(PdfObjectKind kind, string name, string key, PdfObjectKind defaultValue, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules)
    {
        return new ScreenRule.PresenceRule(kind, name, key, defaultValue, rules);
    }

    /// <summary>
    /// MaskRule also uses defaultValue for both MissingValue and FallbackValue, and it applies mask
    /// to the number before lookup.
    /// </summary>
    public static ScreenRule CreateMasked(PdfObjectKind kind, string name, string key, PdfObjectKind defaultValue, int mask, System.Collections.Generic.KeyValuePair<int, PdfObjectKind>[] rules)
    {
        return new ScreenRule.MaskRule(kind, name, key, defaultValue, mask, rules);
    }

    /// <summary>
    /// Wraps a table-only rule (a version and a resolved name, with no kind or defaults) in a
    /// ColorSpaceWrapper that carries flag. Both overloads use the same resolved name string.
    /// </summary>
    public static ExpressionBuilder3 CreateRule(SpecVersion version, AtomFlag flag, string key, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules)
    {
        return new ColorSpaceBase2.ColorSpaceWrapper(new ScreenRule(version, ManifestStrings.ResolveString(-42206508), key, rules), flag);
    }

    public static ExpressionBuilder3 CreateRule(SpecVersion version, AtomFlag flag, string key, System.Collections.Generic.KeyValuePair<int, PdfObjectKind>[] rules)
    {
        return new ColorSpaceBase2.ColorSpaceWrapper(new ScreenRule(version, ManifestStrings.ResolveString(-42206508), key, rules), flag);
    }

    private static System.Collections.Generic.KeyValuePair<string, PdfObjectKind> Entry(string key, PdfObjectKind kind)
    {
        return new System.Collections.Generic.KeyValuePair<string, PdfObjectKind>(key, kind);
    }

    private static System.Collections.Generic.KeyValuePair<int, PdfObjectKind> Entry(int key, PdfObjectKind kind)
    {
        return new System.Collections.Generic.KeyValuePair<int, PdfObjectKind>(key, kind);
    }

    /// <summary>
    /// Integer-table rule that masks the entry's number before looking it up.
    /// </summary>
    private sealed class MaskRule : ScreenRule
    {
        /// <summary>
        /// Bitwise AND mask applied to the number. For example, a mask of 6 turns 13 into 4, so the
        /// rule for key 4 is used.
        /// </summary>
        public readonly int Mask;

        public MaskRule(PdfObjectKind kind, string name, string key, PdfObjectKind defaultValue, int mask, System.Collections.Generic.KeyValuePair<int, PdfObjectKind>[] rules) : base(ColorSpaceBase2.CreateMinValue(), kind, name, key, defaultValue, defaultValue, rules)
        {
            Mask = mask;
        }

        /// <summary>
        /// If the dictionary entry is not a number, the context's atom for the same key is tried
        /// next.
        /// </summary>
        public override PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject source, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parent, PdfObjectKind current)
        {
            DictAtom dict = atom as DictAtom;
            if (dict == null)
            {
                return ValueType;
            }
            atom = context.ResolveAtom(dict[Key]);
            NumberAtom number = atom as NumberAtom;
            // Returns early only when both sources fail to give a number, current is not Field and
            // the context's Field rule gives something other than this rule's ValueType. The
            // current test stops a Field resolution from calling the Field rule again. The early
            // result is FallbackValue for a non-null, non-reference entry and MissingValue
            // otherwise.
            if (number == null && (number = context.GetAtom(Key) as NumberAtom) == null && current != PdfObjectKind.Field && ((ScreenRule)context.Resolve(PdfObjectKind.Field)).ResolveValueType(context, source, atom, parent, current) != ValueType)
            {
                if (!PdfLexerBase.IsNullOrReferenceAtom(atom))
                {
                    return FallbackValue;
                }
                return MissingValue;
            }
            PdfObjectKind kind;
            // When the early return is not taken and there is still no number, key 0 is looked up.
            // Any unmatched value gives FallbackValue.
            if (IntegerRules.TryGetValue(number == null ? 0 : number.IntValue & Mask, out kind))
            {
                return kind;
            }
            return FallbackValue;
        }
    }

    /// <summary>
    /// Name-table rule that reads the key from the parent dictionary rather than from the atom
    /// itself.
    /// </summary>
    private sealed class NameRule : ScreenRule
    {
        public NameRule(PdfObjectKind kind, string name, string key, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules) : base(ColorSpaceBase2.CreateMinValue(), kind, name, key, PdfObjectKind.None, PdfObjectKind.None, rules)
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsCustom()
        {
            return true;
        }

        /// <summary>
        /// Both parent and atom must be dictionaries. Otherwise, and for any missing or unlisted
        /// name, the result is ValueType, because this rule has no MissingValue or FallbackValue.
        /// </summary>
        public override PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject source, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parent, PdfObjectKind current)
        {
            DictAtom dict = parent as DictAtom;
            if (dict == null)
            {
                return ValueType;
            }
            if (!(atom is DictAtom))
            {
                return ValueType;
            }
            NameAtom name = context.ResolveAtom(dict[Key]) as NameAtom;
            PdfObjectKind kind;
            if (name != null && StringRules.TryGetValue(name.Text, out kind))
            {
                return kind;
            }
            return ValueType;
        }
    }

    /// <summary>
    /// Rule that finds the position the atom holds among the parent's target entries, then reads
    /// the kind name at the same position in a source entry.
    /// </summary>
    private sealed class NameListRule : ScreenRule
    {
        /// <summary>
        /// Tried in order. Only the first key that holds a non-null, non-reference value is used.
        /// </summary>
        public readonly string[] SourceKeys;
        /// <summary>
        /// Keys whose values are compared with the atom. Each value may be the atom itself or an
        /// array that contains it.
        /// </summary>
        public readonly string[] TargetKeys;

        public NameListRule(PdfObjectKind kind, string name, string[] sourceKeys, string[] targetKeys, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules) : base(ColorSpaceBase2.CreateMinValue(), kind, name, null, PdfObjectKind.None, PdfObjectKind.None, rules)
        {
            SourceKeys = sourceKeys;
            TargetKeys = targetKeys;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsCustom()
        {
            return true;
        }

        /// <summary>
        /// For example, if a target entry is an array whose third element equals the atom, the
        /// third name in the chosen source array is looked up in StringRules.
        /// </summary>
        public override PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject source, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parent, PdfObjectKind current)
        {
            DictAtom dict = parent as DictAtom;
            if (dict == null)
            {
                return ValueType;
            }
            if (!(atom is DictAtom))
            {
                return ValueType;
            }
            for (int keyIndex = 0; keyIndex < SourceKeys.Length; keyIndex++)
            {
                WebAlvetor.IG.Atoms.Atom value = context.ResolveAtom(dict[SourceKeys[keyIndex]]);
                if (!PdfLexerBase.IsNullOrReferenceAtom(value))
                {
                    for (int targetIndex = 0; targetIndex < TargetKeys.Length; targetIndex++)
                    {
                        WebAlvetor.IG.Atoms.Atom target = context.ResolveAtom(dict[TargetKeys[targetIndex]]);
                        PdfObjectKind kind;
                        // TryMatch succeeds as soon as the atom is found, even if LookupAt then
                        // yields ValueType. Once one target key contains the atom, later target
                        // keys are not tried.
                        if (!PdfLexerBase.IsNullOrReferenceAtom(target) && TryMatch(context, atom, value, target, out kind))
                        {
                            return kind;
                        }
                    }
                    // Ends the search after the first present source key, whether or not any
                    // target matched.
                    break;
                }
            }
            return ValueType;
        }

        /// <summary>
        /// A direct match counts as position 0. Inside an array, the first element that equals the
        /// atom after resolving gives the position.
        /// </summary>
        private bool TryMatch(DocumentContext context, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom value, WebAlvetor.IG.Atoms.Atom target, out PdfObjectKind kind)
        {
            if (WebAlvetor.IG.Atoms.Atom.AreEqual(target, atom))
            {
                kind = LookupAt(context, value, 0);
                return true;
            }
            ArrayAtom array = target as ArrayAtom;
            if (array != null)
            {
                for (int index = 0, count = array.Count; index < count; index++)
                {
                    if (WebAlvetor.IG.Atoms.Atom.AreEqual(context.ResolveAtom(array[index]), atom))
                    {
                        kind = LookupAt(context, value, index);
                        return true;
                    }
                }
            }
            kind = ValueType;
            return false;
        }

        /// <summary>
        /// At position 0, a single name is looked up directly. Otherwise, or when the value is not
        /// a name, the value must be an array longer than index whose element at index is a listed
        /// name. A single name with index 2 therefore yields ValueType.
        /// </summary>
        private PdfObjectKind LookupAt(DocumentContext context, WebAlvetor.IG.Atoms.Atom atom, int index)
        {
            PdfObjectKind kind;
            NameAtom name;
            if (index <= 0)
            {
                name = atom as NameAtom;
                if (name != null)
                {
                    if (!StringRules.TryGetValue(name.Text, out kind))
                    {
                        return ValueType;
                    }
                    return kind;
                }
            }
            ArrayAtom array = atom as ArrayAtom;
            if (array != null && array.Count > index)
            {
                name = context.ResolveAtom(array[index]) as NameAtom;
                if (name != null && StringRules.TryGetValue(name.Text, out kind))
                {
                    return kind;
                }
            }
            return ValueType;
        }
    }

    /// <summary>
    /// Name-table rule that, when no listed name is found, checks for required companion entries
    /// and then returns defaultValue.
    /// </summary>
    private sealed class PresenceRule : ScreenRule
    {
        public PresenceRule(PdfObjectKind kind, string name, string key, PdfObjectKind defaultValue, System.Collections.Generic.KeyValuePair<string, PdfObjectKind>[] rules) : base(ColorSpaceBase2.CreateMinValue(), kind, name, key, defaultValue, defaultValue, rules)
        {
        }

        public override PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject source, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parent, PdfObjectKind current)
        {
            NameAtom name;
            DictAtom dict = atom as DictAtom;
            if (dict == null)
            {
                return ValueType;
            }
            // Reassigns atom to the resolved entry value; the final null-or-reference test
            // examines this value.
            atom = context.ResolveAtom(dict[Key]);
            name = atom as NameAtom;
            if (name == null)
            {
                // Falls back to the context's atom for Key when the dictionary entry is not a
                // name.
                name = context.GetAtom(Key) as NameAtom;
            }
            ArrayAtom array;
            int index;
            DictAtom entry;
            int count;
            PdfObjectKind kind;
            if (name != null && StringRules.TryGetValue(name.Text, out kind))
            {
                return kind;
            }
            // Without a listed name, the dictionary must pass one of the checks below, and each
            // failure gives FallbackValue.
            array = context.ResolveAtom(dict[ManifestStrings.ResolveString(-42021727)]) as ArrayAtom;
            if (array == null)
            {
                // With no array, a name under the first checked key must equal its expected
                // string. Only when that name is absent is the second key tried, and it must be
                // present and equal its own expected string.
                name = context.ResolveAtom(dict[ManifestStrings.ResolveString(-42070989)]) as NameAtom;
                if (name != null)
                {
                    if (name.Text != ManifestStrings.ResolveString(-42021142))
                    {
                        return FallbackValue;
                    }
                }
                else
                {
                    name = context.ResolveAtom(dict[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
                    if (name == null || name.Text != ManifestStrings.ResolveString(-42070802))
                    {
                        return FallbackValue;
                    }
                }
            }
            else if (array.Count > 0)
            {
                // A non-empty array passes if any dictionary element passes the same two-key test.
                // Non-dictionary elements are skipped, and an empty array fails.
                index = 0;
                count = array.Count;
                for (; index < count; index++)
                {
                    entry = context.ResolveAtom(array[index]) as DictAtom;
                    if (entry != null)
                    {
                        name = context.ResolveAtom(entry[ManifestStrings.ResolveString(-42070989)]) as NameAtom;
                        if (name != null)
                        {
                            // The double negation means the names are equal, which stops the scan
                            // at the element that passes.
                            if (!(name.Text != ManifestStrings.ResolveString(-42021142)))
                            {
                                break;
                            }
                        }
                        else if ((name = context.ResolveAtom(entry[ManifestStrings.ResolveString(-42045466)]) as NameAtom) != null && !(name.Text != ManifestStrings.ResolveString(-42070802)))
                        {
                            break;
                        }
                    }
                }
                // The index reaches count only when no element passed.
                if (index >= count)
                {
                    return FallbackValue;
                }
            }
            else
            {
                return FallbackValue;
            }
            // The public constructor sets MissingValue and FallbackValue to the same defaultValue,
            // so both outcomes here are equal for rules built by CreateDefaulted.
            if (!PdfLexerBase.IsNullOrReferenceAtom(atom))
            {
                return FallbackValue;
            }
            return MissingValue;
        }
    }
}

internal sealed partial class ChoiceFieldNode : CompositeElement5
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SourceElement Source;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StyledElement3 Annotation;

    /// <summary>
    /// New instances own their atom. The element-based constructor can override this through
    /// CreateMode.
    /// </summary>
    public ChoiceFieldNode()
    {
        SetOwnsAtom(true);
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom and reference pair.
    /// </summary>
    public ChoiceFieldNode(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this()
    {
        if (!Initialize(atom, reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ChoiceFieldNode(IndirectObject reference) : this()
    {
        if (!Initialize(reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// CreateMode.Owned and Shared set atom ownership explicitly, while Default keeps the setting
    /// made by the parameterless constructor. Only the element's document is taken, not its
    /// content.
    /// </summary>
    public ChoiceFieldNode(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// The base class's classification wins whenever it is nonzero. Only otherwise are the two
    /// child keys marked Indirect.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42029519) || key == ManifestStrings.ResolveString(-42022492))
        {
            flags = ElementFlags.Indirect;
        }
        return flags;
    }

    /// <summary>
    /// The finally block runs even when BeginElement declines and the method returns early, so
    /// EndElement always pairs with BeginElement and the stored visitor is cleared. Exceptions are
    /// reported to the visitor rather than rethrown.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            // The visitor is stored after base.Accept, and the finally block clears it again.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42029519));
            SourceElement source = GetSource();
            if (source != null)
            {
                // A child with no reference is written inline, so EndBlock is called on the stored
                // visitor before the child is visited. A referenced child is visited without that
                // call.
                if (source.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                source.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42022492));
            StyledElement3 annotation = GetAnnotation();
            if (annotation != null)
            {
                if (annotation.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                annotation.Accept(visitor);
            }
        }
        catch (System.Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();
        Source = null;
        Annotation = null;
    }
}

internal sealed partial class SignatureFieldNode : AttributedElement2
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Content;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PropertyElement2 Properties;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<string> OptionValues;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ChildGroupElement Children;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Auxiliary;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Additional;

    /// <summary>
    /// Unlike ChoiceFieldNode, this constructor does not set atom ownership, so CreateMode.Default
    /// keeps whatever the base class sets.
    /// </summary>
    public SignatureFieldNode()
    {
    }

    public SignatureFieldNode(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this()
    {
        if (!Initialize(atom, reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public SignatureFieldNode(IndirectObject reference) : this()
    {
        if (!Initialize(reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public SignatureFieldNode(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// Appends two key names after the base class's keys.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{
ManifestStrings.ResolveString(-42045496),
ManifestStrings.ResolveString(-42071005)
});
    }

    /// <summary>
    /// The base classification takes priority. Otherwise the listed keys, including the literal
    /// single-letter ones, are marked Simple.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466)
            || key == "S"
            || key == "D"
            || key == ManifestStrings.ResolveString(-42018408)
            || key == "P"
            || key == ManifestStrings.ResolveString(-42018329)
            || key == ManifestStrings.ResolveString(-42018415)
            || key == ManifestStrings.ResolveString(-42018322)
            || key == ManifestStrings.ResolveString(-42072899))
        {
            flags = ElementFlags.Simple;
        }
        return flags;
    }

    /// <summary>
    /// Visits the keys in a fixed order, calling BeginKey for each one before its value. The
    /// finally block pairs EndElement with BeginElement even on an early return, and exceptions go
    /// to ReportError.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string description;
            int index;
            string title = GetTitle();
            // The title is passed on only when it is non-null and differs from one resolved
            // string.
            if (!(title == ManifestStrings.ResolveString(-42018307)) && title != null)
            {
                visitor.ProcessOperator(title);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            description = GetDescription();
            // A null description opens a block instead of passing text.
            if (description == null)
            {
                visitor.BeginBlock();
            }
            if (!(description == ManifestStrings.ResolveString(-42021068)) && description != null)
            {
                visitor.ProcessOperator(description);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
            System.Collections.Generic.IList<string> options;
            WebAlvetor.IG.Elements.Element content = GetContent();
            if (content != null)
            {
                content.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018408));
            GetFieldName();
            visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
            PropertyElement2 properties = GetProperties();
            if (properties != null)
            {
                properties.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018329));
            options = GetOptionValues();
            ChildGroupElement children;
            WebAlvetor.IG.Elements.Element auxiliary, additional;
            // Each option value is read while OptionValues carries this element's visitor. The
            // finally block resets it even if a read throws.
            if (options != null)
            {
                int count = options.Count;
                try
                {
                    OptionValues.SetVisitor(GetVisitor());
                    for (index = 0; index < count; index++)
                    {
                        _ = options[index];
                    }
                }
                finally
                {
                    OptionValues.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018415));
            children = GetChildren();
            if (children != null)
            {
                children.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018322));
            auxiliary = GetAuxiliary();
            if (auxiliary != null)
            {
                auxiliary.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42072899));
            additional = GetAdditional();
            if (additional != null)
            {
                additional.Accept(visitor);
            }
        }
        catch (System.Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// Reads the name value stored under the same key that Accept announces before calling this
    /// method.
    /// </summary>
    public string GetFieldName()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42018408));
    }

    public void SetFieldName(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42018408), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        Content = null;
        Properties = null;
        OptionValues = null;
        Children = null;
        Auxiliary = null;
        Additional = null;
    }

    private static class SharedDescriptors
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory PrimaryDescriptor;

        public static WebAlvetor.IG.Elements.Element.ElementFactory SecondaryDescriptor;
    }
}

/// <summary>
/// Named text element whose visit emits a name, a text value and an export name, in that order.
/// </summary>
internal sealed class ReferenceNode : NamedTextElement
{
    public ReferenceNode()
    {
    }

    public ReferenceNode(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this()
    {
        if (!Initialize(atom, reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ReferenceNode(IndirectObject reference) : this()
    {
        if (!Initialize(reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public ReferenceNode(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// Adds two keys after the base keys; the second is the export-name key.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{
ManifestStrings.ResolveString(-42045496),
ManifestStrings.ResolveString(-42046231)
});
    }

    /// <summary>
    /// The base classification wins. Otherwise three keys, including the export-name key, are
    /// marked Simple.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466) || key == ManifestStrings.ResolveString(-42045496) || key == ManifestStrings.ResolveString(-42046231))
        {
            flags = ElementFlags.Simple;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string textName = GetTextName();
            // The text name is skipped when it is null or equals one resolved string.
            if (!(textName == ManifestStrings.ResolveString(-42018350)) && textName != null)
            {
                visitor.ProcessOperator(textName);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            string textValue = GetTextValue();
            if (textValue == null)
            {
                visitor.BeginBlock();
            }
            // The text value is skipped when it is null or equals the same resolved string that
            // serves as the export-name key.
            if (!(textValue == ManifestStrings.ResolveString(-42046231)) && textValue != null)
            {
                visitor.ProcessOperator(textValue);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42046231));
            // Only a missing export name produces output here, by opening a block. A present name
            // emits nothing further.
            if (GetExportName() == null)
            {
                visitor.BeginBlock();
            }
        }
        catch (System.Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// The export name is stored as a name value under its key, and SetExportName writes the same
    /// key.
    /// </summary>
    public string GetExportName()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42046231));
    }

    public void SetExportName(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42046231), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}

/// <summary>
/// Lock-guarded key/value cache that evicts the least recently accessed entries once it grows past
/// a limit.
/// </summary>
internal sealed class TimedCache<TKey, TValue>
{
    /// <summary>
    /// Trim acts only when the count is above this value, so the cache holds up to maxCount + 1
    /// entries before an Add trims it.
    /// </summary>
    private int maxCount = 1000;

    /// <summary>
    /// Share of the current count removed by each trim, truncated to an integer. For example, 1001
    /// entries give (int)(1001 * 0.2) = 200 removals.
    /// </summary>
    private double trimFraction = 0.2;

    private System.Collections.Generic.Dictionary<TKey, TimedCache<TKey, TValue>.CacheEntry> entries = new System.Collections.Generic.Dictionary<TKey, TimedCache<TKey, TValue>.CacheEntry>();

    /// <summary>
    /// A hit refreshes LastAccess, which moves the entry later in Trim's eviction order.
    /// </summary>
    public bool TryGet(TKey key, out TValue value)
    {
        lock (this)
        {
            TimedCache<TKey, TValue>.CacheEntry entry = null;
            entries.TryGetValue(key, out entry);
            if (entry != null)
            {
                entry.LastAccess = System.DateTime.Now;
                value = entry.Value;
                return true;
            }
            value = default(TValue);
            return false;
        }
    }

    /// <summary>
    /// Trimming happens before insertion, so with maxCount 1000 and 1001 entries an Add leaves 801
    /// + 1 = 802. An existing key is overwritten with a new entry, which resets its access time.
    /// </summary>
    public void Add(TKey key, TValue value)
    {
        Trim();
        lock (this)
        {
            entries[key] = new TimedCache<TKey, TValue>.CacheEntry(value);
        }
    }

    public void Trim()
    {
        // This count check runs before the lock is taken.
        if (entries.Count <= maxCount)
        {
            return;
        }
        lock (this)
        {
            int index;
            // Entries are copied into a list, bounded by the count, so they can be sorted by
            // access time.
            System.Collections.Generic.Dictionary<TKey, TimedCache<TKey, TValue>.CacheEntry>.Enumerator enumerator = entries.GetEnumerator();
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TimedCache<TKey, TValue>.CacheEntry>> list = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TimedCache<TKey, TValue>.CacheEntry>>();
            for (int i = 0; i < entries.Count; i++)
            {
                if (!enumerator.MoveNext())
                {
                    break;
                }
                list.Add(enumerator.Current);
            }
            // Ascending order puts the oldest LastAccess first. The order among equal timestamps
            // is not defined, because List.Sort is unstable.
            list.Sort((x, y) => x.Value.LastAccess.CompareTo(y.Value.LastAccess));
            // Truncation means small caches may remove nothing. With maxCount 0, counts from 1 to
            // 4 give a removal count of 0, and 5 gives 1.
            int removeCount = (int)(entries.Count * trimFraction);
            for (index = 0; index < removeCount; index++)
            {
                entries.Remove(list[index].Key);
            }
        }
    }

    /// <summary>
    /// Replaces the field's default of 1000.
    /// </summary>
    public TimedCache(int maxCount = 1000)
    {
        this.maxCount = maxCount;
    }

    private sealed class CacheEntry
    {
        public TValue Value;

        /// <summary>
        /// Set to the local DateTime.Now at creation and again on each successful TryGet.
        /// </summary>
        public System.DateTime LastAccess;

        public CacheEntry(TValue value)
        {
            Value = value;
            LastAccess = System.DateTime.Now;
        }
    }
}
