/*
 * Exposes an element's nineteen keyed entries to the rest of the element framework. GetKeyKind
 * gives each key its kind, CollectKeys adds seven of those keys to the base's list, and typed
 * getters and setters read and write the scalar entries by key. Accept walks all nineteen keys in
 * a fixed order, announcing each with BeginKey and then passing the same visitor into whatever
 * child element or value is present. Child elements live in protected fields that ResetElements
 * clears after the base reset. While Accept runs, the visitor is attached to this element, and a
 * finally block detaches it again; any exception goes to the visitor instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

partial class AppearanceStream : FormField2
{
    /// <summary>
    /// These child references are hidden from the debugger's variable view and are all set back to
    /// null by ResetElements. Matrix is also handed the visitor while Accept reads the matrix
    /// values.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement Alternate;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Matrix;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContainerElement8 Sub;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GraphicElement3 Sequence;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ListElement4 Channel;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<StringValueElement2> Entries;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PageContentElement Stream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Parent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SimpleElement2 Tint;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContainerElement2 Range;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<ColorSpaceElement2> Resources;

    /// <summary>
    /// Every constructor chains to this one first, so owning the atom is the starting state for all
    /// of them.
    /// </summary>
    public AppearanceStream()
    {
        SetOwnsAtom(true);
    }

    /// <summary>
    /// Wraps an existing atom for owner. A false result from Initialize becomes an
    /// ArgumentException, so any instance this constructor returns has initialized.
    /// </summary>
    public AppearanceStream(Atom atom, IndirectObject owner)
        : this()
    {
        if (!Initialize(atom, owner))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Builds from the owner alone, with the same rule: a failed Initialize throws.
    /// </summary>
    public AppearanceStream(IndirectObject owner)
        : this()
    {
        if (!Initialize(owner))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Only the parent's document is used; the parent itself is not stored. Get leaves ownership
    /// on, as the chained constructor already set it. Ignore turns ownership off, and Normal keeps
    /// the default. A null parent throws NullReferenceException at GetDocument.
    /// </summary>
    public AppearanceStream(Element parent, CreateMode mode = CreateMode.Normal)
        : this()
    {
        if (mode == CreateMode.Get)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Ignore)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }

    /// <summary>
    /// The base's keys come first, then seven of this class's keys are appended. The other twelve
    /// keys that GetKeyKind knows are not added here.
    /// </summary>
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42045524), ManifestStrings.ResolveString(-42045604), ManifestStrings.ResolveString(-42023255), ManifestStrings.ResolveString(-42071022), ManifestStrings.ResolveString(-42023236), ManifestStrings.ResolveString(-42008641) });
    }

    /// <summary>
    /// The base decides first: any kind it returns other than Invalid wins, so this table can never
    /// override a base classification. Otherwise the key is narrowed by length, then by first
    /// character, and only then compared with a single string, so each lookup makes at most one
    /// comparison. A null key, or one that matches nothing, returns the base result, which at that
    /// point is Invalid.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.Invalid)
        {
            return kind;
        }
        if (key != null)
        {
            // A new key must go under the case for its length and its first character. Anywhere
            // else, the comparison that would find it never runs.
            switch (key.Length)
            {
                case 7:
                    switch (key[0])
                    {
                        case 'S':
                            if (key == ManifestStrings.ResolveString(-42070989))
                            {
                                return ElementFlags.Value;
                            }
                            break;
                        case 'M':
                            if (key == ManifestStrings.ResolveString(-42023296))
                            {
                                return ElementFlags.Array;
                            }
                            break;
                    }
                    break;
                case 8:
                    switch (key[0])
                    {
                        case 'F':
                            if (key == ManifestStrings.ResolveString(-42023278))
                            {
                                return ElementFlags.Value;
                            }
                            break;
                        case 'M':
                            if (key == ManifestStrings.ResolveString(-42073780))
                            {
                                return ElementFlags.Indirect;
                            }
                            break;
                    }
                    break;
                case 4:
                    switch (key[0])
                    {
                        case 'B':
                            if (key == ManifestStrings.ResolveString(-42045524))
                            {
                                return ElementFlags.Value;
                            }
                            break;
                        case 'N':
                            if (key == ManifestStrings.ResolveString(-42008641))
                            {
                                // This is the only key flagged Special, Text and Value together.
                                // GetTitle and SetTitle read and write it.
                                return ElementFlags.Special | ElementFlags.Text | ElementFlags.Value;
                            }
                            break;
                    }
                    break;
                case 6:
                    switch (key[0])
                    {
                        case 'M':
                            if (key == ManifestStrings.ResolveString(-42045357))
                            {
                                return ElementFlags.Value;
                            }
                            break;
                        case 'P':
                            if (key == ManifestStrings.ResolveString(-42022370))
                            {
                                return ElementFlags.Array;
                            }
                            break;
                    }
                    break;
                case 9:
                    switch (key[0])
                    {
                        case 'C':
                            if (key == ManifestStrings.ResolveString(-42012446))
                            {
                                return ElementFlags.Indirect;
                            }
                            break;
                        case 'M':
                            if (key == ManifestStrings.ResolveString(-42023187))
                            {
                                return ElementFlags.Indirect;
                            }
                            break;
                        case 'P':
                            if (key == ManifestStrings.ResolveString(-42073611))
                            {
                                // This is the Entries key, which Accept walks as a dictionary of
                                // string values.
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'R':
                            if (key == ManifestStrings.ResolveString(-42045604))
                            {
                                return ElementFlags.Dictionary;
                            }
                            break;
                    }
                    break;
                case 3:
                    switch (key[0])
                    {
                        case 'O':
                            if (key == ManifestStrings.ResolveString(-42023221))
                            {
                                // Accept visits the PageContentElement stored under this key.
                                return ElementFlags.Special | ElementFlags.Dictionary;
                            }
                            break;
                        case 'R':
                            if (key == ManifestStrings.ResolveString(-42023171))
                            {
                                return ElementFlags.Indirect;
                            }
                            break;
                    }
                    break;
                case 12:
                    switch (key[0])
                    {
                        case 'L':
                            if (key == ManifestStrings.ResolveString(-42023255))
                            {
                                // The Label, Depth and Rank keys are all classed Optional. Each is
                                // also one of the seven keys that CollectKeys adds.
                                return ElementFlags.Optional;
                            }
                            break;
                        case 'S':
                            if (key == ManifestStrings.ResolveString(-42071022))
                            {
                                return ElementFlags.Optional;
                            }
                            break;
                    }
                    break;
                case 5:
                    if (key == ManifestStrings.ResolveString(-42045574))
                    {
                        return ElementFlags.Indirect;
                    }
                    break;
                case 13:
                    if (key == ManifestStrings.ResolveString(-42023236))
                    {
                        return ElementFlags.Optional;
                    }
                    break;
                case 2:
                    if (key == ManifestStrings.ResolveString(-42070047))
                    {
                        // This is the only Inheritable key. Accept visits the element stored under
                        // it through GetParent.
                        return ElementFlags.Inheritable;
                    }
                    break;
            }
        }
        return kind;
    }

    /// <summary>
    /// Visits the same nineteen keys that GetKeyKind lists, in a fixed order. If BeginElement
    /// declines, the early return still runs the finally block, so EndElement is called for every
    /// BeginElement.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            // Base entries are visited before this class's keys, and before this element takes the
            // visitor.
            base.Accept(visitor);
            // Stored so that GetVisitor returns it for the Matrix and action steps below; the
            // finally block clears it.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string text = GetKind();
            // A missing Kind opens a block. A present Kind is passed on as an operator unless it
            // equals one particular string, which is passed over.
            if (text == null)
            {
                visitor.BeginBlock();
            }
            if (text != ManifestStrings.ResolveString(-42022410) && text != null)
            {
                visitor.ProcessOperator(text);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023278));
            // Version is reported only when it is set to something other than 1. For example, 2
            // goes out as "2", while null or 1 produce nothing.
            int? version = GetVersion();
            if (version != null && version != 1)
            {
                visitor.ProcessOperator(version.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045524));
            RectangleElement alternate = GetAlternate();
            // A missing Alternate opens a block, and a present one visits itself instead.
            if (alternate == null)
            {
                visitor.BeginBlock();
            }
            if (alternate != null)
            {
                alternate.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045357));
            IList<double> matrix = GetMatrix();
            if (matrix != null)
            {
                // Six numbers are expected. Any other count, say 4, is reported through SetSize(6,
                // 4), and the values are still read.
                int count = matrix.Count;
                if (count != 6)
                {
                    visitor.SetSize(6, count);
                }
                // Matrix holds the visitor only while its entries are read. The finally block
                // clears it even if a read throws.
                try
                {
                    Matrix.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        double item = matrix[i];
                    }
                }
                finally
                {
                    Matrix.SetVisitor(null);
                }
            }
            // Each child below is announced with its key even when absent. Only a present child is
            // visited, and it receives the same visitor.
            visitor.BeginKey(ManifestStrings.ResolveString(-42045604));
            ContainerElement8 sub = GetSub();
            if (sub != null)
            {
                sub.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045574));
            GraphicElement3 sequence = GetSequence();
            if (sequence != null)
            {
                sequence.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023171));
            ListElement4 channel = GetChannel();
            if (channel != null)
            {
                channel.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073780));
            UriAction action = GetUriAction();
            if (action != null)
            {
                // An action with no reference makes this element's visitor end its current block
                // before the action is visited.
                if (action.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                action.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073611));
            DictElement<StringValueElement2> entries = GetEntries();
            if (entries != null)
            {
                // Values are visited in enumerator order, and null values are skipped. The using
                // block disposes the enumerator even if a visit throws.
                using (DictElement<StringValueElement2>.DictionaryEnumerator enumerator = entries.GetDictEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<string, StringValueElement2> keyValuePair = enumerator.Current;
                        if (keyValuePair.Value != null)
                        {
                            keyValuePair.Value.Accept(visitor);
                        }
                    }
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023255));
            GetLabel();
            visitor.BeginKey(ManifestStrings.ResolveString(-42071022));
            GetDepth();
            visitor.BeginKey(ManifestStrings.ResolveString(-42023236));
            GetRank();
            visitor.BeginKey(ManifestStrings.ResolveString(-42023221));
            PageContentElement stream = GetStream();
            if (stream != null)
            {
                stream.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070047));
            Element parent = GetParent();
            if (parent != null)
            {
                Element element = parent;
                if (element != null)
                {
                    element.Accept(visitor);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
            GetTitle();
            visitor.BeginKey(ManifestStrings.ResolveString(-42023296));
            SimpleElement2 tint = GetTint();
            if (tint != null)
            {
                tint.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42022370));
            ContainerElement2 range = GetRange();
            if (range != null)
            {
                range.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023187));
            GetPrefix();
            visitor.BeginKey(ManifestStrings.ResolveString(-42012446));
            DictElement<ColorSpaceElement2> resources = GetResources();
            if (resources != null)
            {
                // Resources are walked like Entries: value by value, with nulls skipped.
                using (DictElement<ColorSpaceElement2>.DictionaryEnumerator enumerator2 = resources.GetDictEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        KeyValuePair<string, ColorSpaceElement2> keyValuePair2 = enumerator2.Current;
                        if (keyValuePair2.Value != null)
                        {
                            keyValuePair2.Value.Accept(visitor);
                        }
                    }
                }
            }
        }
        catch (Exception failure)
        {
            // A failure anywhere in the walk is handed to the visitor together with this element
            // and is not rethrown, so Accept itself returns normally.
            visitor.ReportError(this, failure);
        }
        finally
        {
            // The visitor is detached before EndElement runs, so it is no longer reachable through
            // this element at that point.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetKind()
    {
        // Kind is read and written as a plain string under the same key that Accept reports
        // through ProcessOperator.
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetKind(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public int? GetVersion()
    {
        // Returns null when the entry is unset, which Accept treats the same as absent.
        return GetIntValue(ManifestStrings.ResolveString(-42023278));
    }

    public void SetVersion(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42023278), value);
    }

    public string GetLabel()
    {
        // Label and Prefix go through the name accessors rather than the string ones, although
        // both take and return a plain string.
        return GetNameValue(ManifestStrings.ResolveString(-42023255));
    }

    public void SetLabel(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42023255), value);
    }

    public int? GetDepth()
    {
        // Depth and Rank use the same nullable integer accessors as Version, under keys that
        // GetKeyKind classes as Optional.
        return GetIntValue(ManifestStrings.ResolveString(-42071022));
    }

    public void SetDepth(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42071022), value);
    }

    public int? GetRank()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42023236));
    }

    public void SetRank(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42023236), value);
    }

    public string GetTitle()
    {
        // Title is a string value, stored under the key that GetKeyKind flags Special, Text and
        // Value.
        return GetStringValue(ManifestStrings.ResolveString(-42008641));
    }

    public void SetTitle(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42008641), value);
    }

    public string GetPrefix()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42023187));
    }

    public void SetPrefix(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42023187), value);
    }

    public override void ResetElements()
    {
        // The base reset runs first. Then all eleven child references held here are dropped, so
        // none of them survives a reset.
        base.ResetElements();
        Alternate = null;
        Matrix = null;
        Sub = null;
        Sequence = null;
        Channel = null;
        Entries = null;
        Stream = null;
        Parent = null;
        Tint = null;
        Range = null;
        Resources = null;
    }

    private static class KeyFactories
    {
        public static Element.ElementFactory PrimaryWriter;

        public static Element.ElementFactory SecondaryWriter;

        public static Element.ElementFactory TertiaryWriter;
    }
}
