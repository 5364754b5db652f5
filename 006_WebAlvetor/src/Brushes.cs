/*
 * Defines three unrelated pieces: a brush that keeps a shading and two colours in the slots of a
 * StyleKey; two dictionary-backed elements that expose typed properties over fixed keys, classify
 * those keys, and walk them with a ContentVisitor; and a feature set chosen by an ActionKind.
 * During a walk, each element calls BeginKey before reading each key and reports values outside
 * accepted sets or ranges through ProcessOperator or SetSize. Errors thrown during the walk go to
 * ReportError rather than out of Accept. The feature set fixes its four masks once, in its
 * constructor, from a conformity table, and afterwards answers each query with a constant string
 * chosen by its kind.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue9;
using WebAlvetor.ImageGlue.Internal;

#pragma warning disable CS1591

/// <summary>
/// A brush whose whole state lives in a StyleKey root: the Font slot holds the Shading, Fill holds
/// the start colour and Stroke holds the end colour.
/// </summary>
internal sealed class GradientBrush : Brush
{
    /// <summary>
    /// Creates the brush with an empty StyleKey and sets no slots; the public constructors and
    /// Clone fill the slots afterwards.
    /// </summary>
    internal GradientBrush()
        : base(new StyleKey())
    {
    }
    /// <summary>
    /// With only one colour given, the end colour is set to the value from
    /// ColorValue.CreateOpaque() rather than being left unset.
    /// </summary>
    public GradientBrush(Shading a, Color b)
        : this()
    {
        this.GetRoot().Font = a;
        this.GetRoot().Fill = b._color;
        this.GetRoot().Stroke = ColorValue.CreateOpaque();
    }
    public GradientBrush(Shading a, Color b, Color e)
        : this()
    {
        this.GetRoot().Font = a;
        this.GetRoot().Fill = b._color;
        this.GetRoot().Stroke = e._color;
    }
    /// <summary>
    /// Uses an as-cast, so if the root is not a StyleKey this returns null and every getter and
    /// setter that calls it throws NullReferenceException.
    /// </summary>
    internal StyleKey GetRoot()
    {
        return this._root as StyleKey;
    }
    /// <summary>
    /// Returns the root's Font slot (a Shading) as it is; a null Font returns null.
    /// </summary>
    public Shading GetPattern()
    {
        return GetRoot().Font;
    }
    public void SetPattern(Shading a)
    {
        this.GetRoot().Font = a;
    }
    /// <summary>
    /// Builds a Color from a reference to the root's Fill slot; SetStartColor writes the slot from
    /// the colour's _color field.
    /// </summary>
    public Color GetStartColor()
    {
        return new Color(ref this.GetRoot().Fill);
    }
    public void SetStartColor(Color a)
    {
        this.GetRoot().Fill = a._color;
    }
    /// <summary>
    /// Reads and writes the Stroke slot in the same way that the start-colour pair uses Fill.
    /// </summary>
    public Color GetEndColor()
    {
        return new Color(ref this.GetRoot().Stroke);
    }
    public void SetEndColor(Color a)
    {
        this.GetRoot().Stroke = a._color;
    }
    /// <summary>
    /// The clone gets its own GradientBrush object and its own StyleKey, holding the same pattern
    /// and colours. Calling SetPattern or SetStartColor on one brush does not change the other.
    /// </summary>
    public override Brush Clone()
    {
        // Clone uses the internal constructor so that CopyTo fills a fresh, empty StyleKey rather
        // than one already holding a default end colour.
        GradientBrush c = new GradientBrush();
        this.GetRoot().CopyTo(c.GetRoot());
        return c;
    }
}

internal sealed partial class ColorSpaceElement : Element
{
    /// <summary>
    /// Per-key child elements for the array- and element-valued keys; Accept attaches the visitor
    /// to each array while reading it, and ResetElements sets every one of these fields back to
    /// null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> Names;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> Flags;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<NestedElement> Items;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> Sizes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Pending;
    /// <summary>
    /// Every constructor chains here, so an element owns its atom unless CreateMode.Shared later
    /// clears that.
    /// </summary>
    public ColorSpaceElement()
    {
        SetOwnsAtom(true);
    }
    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom, for example when it is not a
    /// dictionary.
    /// </summary>
    public ColorSpaceElement(Atom a, IndirectObject b)
        : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public ColorSpaceElement(IndirectObject a)
        : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// The source element is used only for its document, so a null argument throws.
    /// CreateMode.Default keeps the ownership set by the parameterless constructor, which is owned.
    /// </summary>
    public ColorSpaceElement(Element a, CreateMode b = CreateMode.Default)
        : this()
    {
        if (b == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (b == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }
    /// <summary>
    /// Succeeds only when base initialisation succeeds and the resulting atom is a DictAtom;
    /// otherwise returns false, and the constructors turn that into an exception.
    /// </summary>
    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Appends four keys of this element after whatever keys the base class collected.
    /// </summary>
    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);
        a.AddRange(new string[] { ManifestStrings.ResolveString(-42058400), ManifestStrings.ResolveString(-42058550), ManifestStrings.ResolveString(-42024013), ManifestStrings.ResolveString(-42030801) });
    }
    /// <summary>
    /// The base classification takes precedence; only keys the base returns None for are classified
    /// here, and a null or unknown key returns None.
    /// </summary>
    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);
        if (b != ElementFlags.None)
        {
            return b;
        }

        if (a != null)
        {
            if (a == "M"
                || a == ManifestStrings.ResolveString(-42045466)
                || a == ManifestStrings.ResolveString(-42024013)
                || a == ManifestStrings.ResolveString(-42008641)
                || a == ManifestStrings.ResolveString(-42058400)
                || a == ManifestStrings.ResolveString(-42030785)
                || a == ManifestStrings.ResolveString(-42030801)
                || a == ManifestStrings.ResolveString(-42058550)
                || a == ManifestStrings.ResolveString(-42030824)
                || a == ManifestStrings.ResolveString(-42030747)
                || a == ManifestStrings.ResolveString(-42030741))
            {
                b = ElementFlags.Text;
            }
            else if (a == ManifestStrings.ResolveString(-42024437))
            {
                // This key's kind depends on the element's current RegistryName: it is always
                // Flags, and Range is added when RegistryName equals one of two specific values.
                b = ElementFlags.Flags;
                string e = RegistryName;
                if (e != null && (e == ManifestStrings.ResolveString(-42030613) || e == ManifestStrings.ResolveString(-42030608)))
                {
                    b |= ElementFlags.Range;
                }
            }
            else if (a == "R")
            {
                // "R" is the only key classified as both Text and Range.
                b = ElementFlags.Text | ElementFlags.Range;
            }
            else if (a == "V"
                || a == ManifestStrings.ResolveString(-42030840)
                || a == ManifestStrings.ResolveString(-42030759)
                || a == ManifestStrings.ResolveString(-42030674)
                || a == ManifestStrings.ResolveString(-42030670))
            {
                // "V" and four other keys are arrays with no element kind; the next branch marks
                // two keys as arrays of numbers.
                b = ElementFlags.Array;
            }
            else if (a == ManifestStrings.ResolveString(-42030773)
                || a == ManifestStrings.ResolveString(-42030714))
            {
                b = ElementFlags.Array | ElementFlags.Number;
            }
        }
        return b;
    }
    /// <summary>
    /// Visits each key in a fixed order. Before each key, a.Enter(key) is called, so any later
    /// report is attributed to that key. Reading a property that is then discarded still happens
    /// while the visitor is attached. Any exception is passed to ReportError rather than thrown.
    /// The finally block always detaches the visitor and calls EndElement, even when BeginElement(this)
    /// returns false.
    /// </summary>
    public override void Accept(ContentVisitor a)
    {
        try
        {
            if (!a.BeginElement(this))
            {
                return;
            }

            base.Accept(a);
            SetVisitor(a);
            // Title is reported only when present and different from its one accepted value.
            a.BeginKey(ManifestStrings.ResolveString(-42045466));
            string title = Title;
            if (title != ManifestStrings.ResolveString(-42022903) && title != null)
            {
                a.ProcessOperator(title);
            }

            a.BeginKey(ManifestStrings.ResolveString(-42058400));
            // A missing Identifier triggers BeginBlock under its key; the same rule applies to
            // Info below.
            if (Identifier == null)
            {
                a.BeginBlock();
            }

            a.BeginKey(ManifestStrings.ResolveString(-42024437));
            // RegistryName is read only for its side effects while the visitor is attached; no
            // value check is made here.
            _ = RegistryName;
            a.BeginKey(ManifestStrings.ResolveString(-42058550));
            if (Info == null)
            {
                a.BeginBlock();
            }

            a.BeginKey(ManifestStrings.ResolveString(-42024013));
            // For each array key, the matching child field gets the visitor for the duration of
            // the loop and is cleared in a finally, so an exception while reading entries leaves
            // no visitor attached to the array.
            IList<string> names = NameList;
            if (names != null)
            {
                int count = names.Count;
                try
                {
                    Names.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        _ = names[i];
                    }
                }
                finally
                {
                    Names.SetVisitor(null);
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42030801));
            IList<int> flags = FlagList;
            if (flags != null)
            {
                int count = flags.Count;
                try
                {
                    Flags.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        _ = flags[i];
                    }
                }
                finally
                {
                    Flags.SetVisitor(null);
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42030840));
            // Each non-null nested item is walked recursively with the same visitor, so its own
            // BeginElement and EndElement calls nest inside this element's walk.
            ArrayElement<NestedElement> items = ItemList;
            if (items != null)
            {
                int count = items.Count;
                try
                {
                    Items.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        NestedElement item = items[i];
                        if (item != null)
                        {
                            item.Accept(a);
                        }
                    }
                }
                finally
                {
                    Items.SetVisitor(null);
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42030741));
            IList<int> sizes = SizeList;
            if (sizes != null)
            {
                int count = sizes.Count;
                // The sizes array is expected to hold exactly three entries. With four entries,
                // SetSize(3, 4) is reported and all four entries are still read.
                if (count != 3)
                {
                    a.SetSize(3, count);
                }

                try
                {
                    Sizes.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        _ = sizes[i];
                    }
                }
                finally
                {
                    Sizes.SetVisitor(null);
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42008641));
            // These keys are read with no check, so only their BeginKey call and the reads through
            // the attached visitor reach the visitor.
            _ = Profile;
            a.BeginKey(ManifestStrings.ResolveString(-42046231));
            _ = ProfileKind;
            a.BeginKey(ManifestStrings.ResolveString(-42030824));
            _ = Colorant;
            a.BeginKey(ManifestStrings.ResolveString(-42030785));
            _ = Signature;
            a.BeginKey(ManifestStrings.ResolveString(-42030747));
            _ = Version;
            a.BeginKey(ManifestStrings.ResolveString(-42055027));
            _ = Components;
            a.BeginKey(ManifestStrings.ResolveString(-42073366));
            _ = Depth;
            a.BeginKey(ManifestStrings.ResolveString(-42030759));
            Element pending = PendingValue;
            // The pending element is reported as a resource by its reference only when it exists
            // and a visitor is attached.
            if (pending != null && GetVisitor() != null)
            {
                GetVisitor().ProcessResource(pending.GetReference());
            }

            a.BeginKey(ManifestStrings.ResolveString(-42030674));
            _ = Intent;
            a.BeginKey(ManifestStrings.ResolveString(-42030670));
            string description = Description;
            // Description is reported unless it is null or equals one of three accepted values.
            if (description != ManifestStrings.ResolveString(-42030630) && description != ManifestStrings.ResolveString(-42030640) && description != ManifestStrings.ResolveString(-42029533) && description != null)
            {
                a.ProcessOperator(description);
            }
        }
        catch (Exception ex)
        {
            a.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            a.EndElement(this);
        }
    }
    /// <summary>
    /// Title, Identifier, RegistryName and Description use the string accessors, while Info through
    /// Version use the name accessors; each setter writes under the same key its getter reads.
    /// </summary>
    public string Title
    {
        get
        {
            return GetStringValue(ManifestStrings.ResolveString(-42045466));
        }
        set
        {
            SetStringValue(ManifestStrings.ResolveString(-42045466), value);
        }
    }
    public string Identifier
    {
        get
        {
            return GetStringValue(ManifestStrings.ResolveString(-42058400));
        }
        set
        {
            SetStringValue(ManifestStrings.ResolveString(-42058400), value);
        }
    }
    public string RegistryName
    {
        get
        {
            return GetStringValue(ManifestStrings.ResolveString(-42024437));
        }
        set
        {
            SetStringValue(ManifestStrings.ResolveString(-42024437), value);
        }
    }
    public string Info
    {
        get
        {
            return GetNameValue(ManifestStrings.ResolveString(-42058550));
        }
        set
        {
            SetNameValue(ManifestStrings.ResolveString(-42058550), value);
        }
    }
    public string Profile
    {
        get
        {
            return GetNameValue(ManifestStrings.ResolveString(-42008641));
        }
        set
        {
            SetNameValue(ManifestStrings.ResolveString(-42008641), value);
        }
    }
    public string ProfileKind
    {
        get
        {
            return GetNameValue(ManifestStrings.ResolveString(-42046231));
        }
        set
        {
            SetNameValue(ManifestStrings.ResolveString(-42046231), value);
        }
    }
    public string Colorant
    {
        get
        {
            return GetNameValue(ManifestStrings.ResolveString(-42030824));
        }
        set
        {
            SetNameValue(ManifestStrings.ResolveString(-42030824), value);
        }
    }
    public string Signature
    {
        get
        {
            return GetNameValue(ManifestStrings.ResolveString(-42030785));
        }
        set
        {
            SetNameValue(ManifestStrings.ResolveString(-42030785), value);
        }
    }
    public string Version
    {
        get
        {
            return GetNameValue(ManifestStrings.ResolveString(-42030747));
        }
        set
        {
            SetNameValue(ManifestStrings.ResolveString(-42030747), value);
        }
    }
    /// <summary>
    /// Components, Depth and Intent are integer keys exposed as int? through GetIntValue and
    /// SetIntValue.
    /// </summary>
    public int? Components
    {
        get
        {
            return GetIntValue(ManifestStrings.ResolveString(-42055027));
        }
        set
        {
            SetIntValue(ManifestStrings.ResolveString(-42055027), value);
        }
    }
    public int? Depth
    {
        get
        {
            return GetIntValue(ManifestStrings.ResolveString(-42073366));
        }
        set
        {
            SetIntValue(ManifestStrings.ResolveString(-42073366), value);
        }
    }
    public int? Intent
    {
        get
        {
            return GetIntValue(ManifestStrings.ResolveString(-42030674));
        }
        set
        {
            SetIntValue(ManifestStrings.ResolveString(-42030674), value);
        }
    }
    public string Description
    {
        get
        {
            return GetStringValue(ManifestStrings.ResolveString(-42030670));
        }
        set
        {
            SetStringValue(ManifestStrings.ResolveString(-42030670), value);
        }
    }
    /// <summary>
    /// Clears all five child-element fields after the base reset.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        Names = null;
        Flags = null;
        Items = null;
        Sizes = null;
        Pending = null;
    }
}

internal sealed partial class RangedValueElement : Element
{
    /// <summary>
    /// Child elements for the start and finish keys and for the two-entry integer and double
    /// arrays; ResetElements sets all four fields to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Start;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Finish;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> Bounds;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Values;
    /// <summary>
    /// Unlike ColorSpaceElement, the parameterless constructor here makes no ownership call, so
    /// CreateMode.Default leaves ownership as the base class sets it.
    /// </summary>
    public RangedValueElement()
    {
    }
    public RangedValueElement(Atom a, IndirectObject b)
        : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public RangedValueElement(IndirectObject a)
        : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public RangedValueElement(Element a, CreateMode b = CreateMode.Default)
        : this()
    {
        if (b == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (b == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }
    /// <summary>
    /// Accepts only atoms that are dictionaries; the throwing constructors rely on this result.
    /// </summary>
    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Unordered is added to every non-None result, both keys the base recognises and the nine keys
    /// listed here, which are all Text. Other keys return None.
    /// </summary>
    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);
        if (b != ElementFlags.None)
        {
            return b | ElementFlags.Unordered;
        }

        if (a != null)
        {
            if (a == ManifestStrings.ResolveString(-42017114)
                || a == ManifestStrings.ResolveString(-42017109)
                || a == ManifestStrings.ResolveString(-42010681)
                || a == ManifestStrings.ResolveString(-42017192)
                || a == ManifestStrings.ResolveString(-42017091)
                || a == ManifestStrings.ResolveString(-42017138)
                || a == ManifestStrings.ResolveString(-42017123)
                || a == ManifestStrings.ResolveString(-42017053)
                || a == ManifestStrings.ResolveString(-42017027))
            {
                b = ElementFlags.Unordered | ElementFlags.Text;
            }
        }
        return b;
    }
    /// <summary>
    /// Walks the keys in a fixed order, range-checking numeric values and recursing into array
    /// values. The walk has the same BeginElement, ReportError and EndElement framing as
    /// ColorSpaceElement.Accept.
    /// </summary>
    public override void Accept(ContentVisitor a)
    {
        try
        {
            if (!a.BeginElement(this))
            {
                return;
            }

            base.Accept(a);
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42010681));
            Element start = StartValue;
            // The start value may be a number, a string or an array element. A negative integer is
            // reported; for example, -2 is reported as "-2" and 0 is not reported.
            if (start != null && start.GetAtom() is NumberAtom)
            {
                int value = ((NumberAtom)start.GetAtom()).IntValue;
                if (value < 0)
                {
                    a.ProcessOperator(value.ToString());
                }
            }
            if (start != null && start.GetAtom() is StringAtom)
            {
                _ = ((StringAtom)start.GetAtom()).Text;
            }
            // Only a constructed ArrayElement type passes this test; the list is then walked, and
            // each non-null entry accepts the visitor.
            if (start != null && start.GetType().IsGenericType && start.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
            {
                IList<Element> list = (IList<Element>)(object)start;
                if (list != null)
                {
                    for (int count = list.Count, i = 0; i < count; i++)
                    {
                        Element item = list[i];
                        if (item != null)
                        {
                            item.Accept(a);
                        }
                    }
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42017192));
            Element finish = FinishValue;
            // The finish value gets the same shape handling as the start value, but its number is
            // read without any range check.
            if (finish != null && finish.GetAtom() is NumberAtom)
            {
                _ = ((NumberAtom)finish.GetAtom()).IntValue;
            }
            if (finish != null && finish.GetAtom() is StringAtom)
            {
                _ = ((StringAtom)finish.GetAtom()).Text;
            }
            if (finish != null && finish.GetType().IsGenericType && finish.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
            {
                IList<Element> list = (IList<Element>)(object)finish;
                if (list != null)
                {
                    for (int count = list.Count, i = 0; i < count; i++)
                    {
                        Element item = list[i];
                        if (item != null)
                        {
                            item.Accept(a);
                        }
                    }
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42017109));
            _ = Opacity;
            a.BeginKey(ManifestStrings.ResolveString(-42017091));
            double? threshold = Threshold;
            // Comparisons on the nullable threshold are false when it is null, so a missing value
            // reports nothing. A value of 1.5 fails the upper bound and is reported as its
            // ToString text.
            if (threshold < 0d)
            {
                a.ProcessOperator(threshold.ToString());
            }
            if (threshold > 1d)
            {
                a.ProcessOperator(threshold.ToString());
            }

            a.BeginKey(ManifestStrings.ResolveString(-42017138));
            _ = Invert;
            a.BeginKey(ManifestStrings.ResolveString(-42017114));
            string mode = Mode;
            // Mode is reported unless it is null or one of four accepted values.
            if (mode != ManifestStrings.ResolveString(-42017086) && mode != ManifestStrings.ResolveString(-42017063) && mode != ManifestStrings.ResolveString(-42017068) && mode != ManifestStrings.ResolveString(-42016991) && mode != null)
            {
                a.ProcessOperator(mode);
            }

            a.BeginKey(ManifestStrings.ResolveString(-42017123));
            _ = Smooth;
            a.BeginKey(ManifestStrings.ResolveString(-42017053));
            IList<int> bounds = BoundsList;
            if (bounds != null)
            {
                int count = bounds.Count;
                // The bounds array should hold two entries; any other count is reported through
                // SetSize(2, count) before the entries are checked.
                if (count != 2)
                {
                    a.SetSize(2, count);
                }

                try
                {
                    Bounds.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        int bound = bounds[i];
                        // Each bound must be at least 1. For bounds of 0 and 3, only "0" is
                        // reported.
                        if (bound < 1)
                        {
                            a.ProcessOperator(bound.ToString());
                        }
                    }
                }
                finally
                {
                    Bounds.SetVisitor(null);
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42017027));
            IList<double> values = ValueList;
            if (values != null)
            {
                int count = values.Count;
                if (count != 2)
                {
                    a.SetSize(2, count);
                }

                try
                {
                    Values.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        double value = values[i];
                        // Each value must lie in the closed range 0 to 1. A value of -0.5 fails
                        // the first test and 1.2 fails the second; the ends 0 and 1 both pass.
                        if (value < 0d)
                        {
                            a.ProcessOperator(value.ToString());
                        }

                        if (value > 1d)
                        {
                            a.ProcessOperator(value.ToString());
                        }
                    }
                }
                finally
                {
                    Values.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            a.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            a.EndElement(this);
        }
    }
    /// <summary>
    /// Opacity and Threshold are double? keys; Invert and Smooth are bool? keys; Mode is read and
    /// written through the string accessors.
    /// </summary>
    public double? Opacity
    {
        get
        {
            return GetDoubleValue(ManifestStrings.ResolveString(-42017109));
        }
        set
        {
            SetDoubleValue(ManifestStrings.ResolveString(-42017109), value);
        }
    }
    public double? Threshold
    {
        get
        {
            return GetDoubleValue(ManifestStrings.ResolveString(-42017091));
        }
        set
        {
            SetDoubleValue(ManifestStrings.ResolveString(-42017091), value);
        }
    }
    public bool? Invert
    {
        get
        {
            return GetBoolValue(ManifestStrings.ResolveString(-42017138));
        }
        set
        {
            SetBoolValue(ManifestStrings.ResolveString(-42017138), value);
        }
    }
    public string Mode
    {
        get
        {
            return GetStringValue(ManifestStrings.ResolveString(-42017114));
        }
        set
        {
            SetStringValue(ManifestStrings.ResolveString(-42017114), value);
        }
    }
    public bool? Smooth
    {
        get
        {
            return GetBoolValue(ManifestStrings.ResolveString(-42017123));
        }
        set
        {
            SetBoolValue(ManifestStrings.ResolveString(-42017123), value);
        }
    }
    /// <summary>
    /// Clears the four child-element fields after the base reset.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        Start = null;
        Finish = null;
        Bounds = null;
        Values = null;
    }

    /// <summary>
    /// Static holder for a single Element.ElementFactory field shared across all instances.
    /// </summary>
    private static class SharedDefinitions
    {
        public static Element.ElementFactory Definitions;
    }
}

/// <summary>
/// A feature set whose ActionKind decides, once, which four masks it uses and which constant
/// strings the Read methods return.
/// </summary>
internal sealed class PlatformRecord : FeatureSetBase
{
    private ActionKind kind;
    /// <summary>
    /// The switch maps each accepted kind to a level e and a starting index g into the mask table.
    /// Any other kind, including the Part3 kinds, throws ArgumentException before any state is set.
    /// </summary>
    public PlatformRecord(Document2 a, ActionKind b)
        : base(a)
    {
        kind = b;
        int e, g;
        switch (kind)
        {
            case ActionKind.None:
                e = 0;
                g = 0;
                break;
            case ActionKind.Part1B:
                e = 1;
                g = 0;
                break;
            case ActionKind.Part1A:
                e = 1;
                g = 4;
                break;
            case ActionKind.Part2B:
                e = 3;
                g = 0;
                break;
            case ActionKind.Part2U:
                e = 3;
                g = 4;
                break;
            case ActionKind.Part2A:
                e = 3;
                g = 8;
                break;
            default:
                throw new ArgumentException(ManifestStrings.ResolveString(-42252700), ManifestStrings.ResolveString(-42252723));
        }

        // At level 1, alpha is turned off in the document's save options before the masks are
        // read.
        if (e == 1)
        {
            a.SaveOptionsProperty.Alpha = false;
        }

        // Requests level-e conformity flags into a 12-entry buffer. The constructor throws unless
        // the returned count covers the four entries starting at g. For Part2A (e = 3, g = 8), the
        // call must return at least 12, and Mask0 through Mask3 take i[8] through i[11].
        long[] i = new long[12];
        if (g + 4 > ValidationFlags.GetConformityFlags(4, e, i, i.Length))
        {
            throw IGException.Create(ManifestStrings.ResolveString(-42252712));
        }

        Mask0 = i[g];
        Mask1 = i[g + 1];
        Mask2 = i[g + 2];
        Mask3 = i[g + 3];
        // Called only after all four masks are assigned.
        InitializeState();
    }
    /// <summary>
    /// Returns the same resolved string for every kind.
    /// </summary>
    public override string ReadNext()
    {
        return ManifestStrings.ResolveString(-42041679);
    }
    /// <summary>
    /// The result depends only on the part number of the kind: Part1, Part2 and Part3 each have
    /// their own string, and None returns null. The out value is always null.
    /// </summary>
    public override string ReadToken(out string a)
    {
        switch (kind)
        {
            case ActionKind.Part1B:
            case ActionKind.Part1A:
                a = null;
                return ManifestStrings.ResolveString(-42061333);
            case ActionKind.Part2B:
            case ActionKind.Part2U:
            case ActionKind.Part2A:
                a = null;
                return ManifestStrings.ResolveString(-42239137);
            case ActionKind.Part3B:
            case ActionKind.Part3U:
            case ActionKind.Part3A:
                a = null;
                return ManifestStrings.ResolveString(-42252620);
        }

        a = null;
        return null;
    }
    /// <summary>
    /// ReadSection and ReadKey return null with a null out value for every kind.
    /// </summary>
    public override string ReadSection(out string a)
    {
        a = null;
        return null;
    }
    public override string ReadKey(out string a)
    {
        a = null;
        return null;
    }
    /// <summary>
    /// The result depends only on the letter suffix of the kind, so B, U and A each share one
    /// string across parts. None returns null, and the out value is always null.
    /// </summary>
    public override string ReadValue(out string a)
    {
        switch (kind)
        {
            case ActionKind.Part1B:
            case ActionKind.Part2B:
            case ActionKind.Part3B:
                a = null;
                return ManifestStrings.ResolveString(-42055011);
            case ActionKind.Part2U:
            case ActionKind.Part3U:
                a = null;
                return ManifestStrings.ResolveString(-42070981);
            case ActionKind.Part1A:
            case ActionKind.Part2A:
            case ActionKind.Part3A:
                a = null;
                return ManifestStrings.ResolveString(-42067397);
        }

        a = null;
        return null;
    }
}

#pragma warning restore CS1591
