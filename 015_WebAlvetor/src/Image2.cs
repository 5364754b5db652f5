/*
 * Defines element and annotation types that share one pattern: constructors validate their source
 * atom or context and throw ArgumentException when that check fails. The name-collecting overrides
 * append the keys each type registers. The name-lookup overrides return the base class's flags
 * when they are nonzero, and otherwise return a flag for each recognised key. WriteTo and
 * Serialize announce those keys in a fixed order through an ElementWriter, inside a bracket: the
 * writer first decides whether to visit the element, and a finally block always clears algk and
 * calls the writer's closing method. StrokeStyle2 stands apart: it holds a colour, width and
 * label, filled or resolved through ButtonEventController.ButtonEventState, and emits them to a
 * ContentStreamWriter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Annotation subtype with a kind key and a text key. Only the kind key is added by
/// CollectPropertyNames, while GetPropertyCode recognises both.
/// </summary>
internal sealed class TextNode : Annotation
{
    public TextNode()
    {
        // Every other constructor chains to this one, so this algc(true) call runs first and can
        // be overridden only by the element-based constructor.
        algc(true);
    }

    public TextNode(Atom atom, ParseContext context) : this()
    {
        // An atom and context that fail the base check cause an ArgumentException whose message
        // comes from the string table, so no half-built node escapes.
        if (!__nd9102399f31803ef01d79549(atom, context))
        {
            throw new ArgumentException(StringTable.adwg(1990498551));
        }
    }

    public TextNode(ParseContext context) : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new ArgumentException(StringTable.adwg(1990500139));
        }
    }

    /// <summary>
    /// The mode argument picks the algc value: InitMode.cus passes true again, InitMode.cut
    /// switches to false, and any other mode keeps the true set by this(). The source element's
    /// algm() result is then handed to __ne206b58d82add01ce440cdd3.
    /// </summary>
    public TextNode(Element element, InitMode mode = 0) : this()
    {
        if (mode == InitMode.cus)
        {
            algc(true);
        }

        if (mode == InitMode.cut)
        {
            algc(false);
        }

        __ne206b58d82add01ce440cdd3(element.algm());
    }

    internal override void CollectPropertyNames(List<string> names)
    {
        // Base names are added first, so the combined list keeps the base class's keys ahead of
        // this type's.
        base.CollectPropertyNames(names);
        names.AddRange(new string[] { StringTable.adwg(1990499613) });
    }

    public override ElementFlags GetPropertyCode(string name)
    {
        // A nonzero base flag wins outright. Only a zero result lets this type's keys be compared,
        // and an unrecognised name returns that same zero.
        ElementFlags flags = base.GetPropertyCode(name);
        if (flags != 0)
        {
            return flags;
        }

        if (name == StringTable.adwg(1990499613))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990477185))
        {
            return ElementFlags.cip;
        }

        return flags;
    }

    public override void Serialize(ElementWriter writer)
    {
        try
        {
            // The writer decides whether this node is visited. Returning here still runs the
            // finally block, so algk(null) and the writer's closing call happen on every path,
            // including this one.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.Serialize(writer);
            // algk holds the writer while the keys are walked, and the finally block resets it to
            // null even after an exception.
            algk(writer);
            // Each key is announced to the writer by name before its value is examined, so the
            // writer sees keys in exactly this order.
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
            string text = GetKind();
            // A null kind is reported through __n939bf9a9f8b22deef6899a7c. A kind equal to the
            // table constant causes no call, and any other kind is passed to
            // __nb37deacc37298ade0c624e89 as text.
            if (text == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (!(text == StringTable.adwg(1990483965)) && text != null)
            {
                writer.__nb37deacc37298ade0c624e89(text);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477185));
            GetText();
        }
        catch (Exception ex)
        {
            // Exceptions from any step are handed to the writer together with this node instead of
            // propagating, so callers of Serialize do not see them.
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    /// <summary>
    /// The text key is read through alhb, and SetText stores under the same key through alhc.
    /// </summary>
    public string GetText()
    {
        return alhb(StringTable.adwg(1990477185));
    }

    public void SetText(string value)
    {
        alhc(StringTable.adwg(1990477185), value);
    }

    public override void Reset()
    {
        base.Reset();
    }
}

internal sealed partial class NumericListElement : ModeElement
{
    /// <summary>
    /// Only during the numbers loop in WriteTo does this field's algk carry algj(); the finally
    /// block clears it again, and Reset drops the reference.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Numbers;

    /// <summary>
    /// The item array gets the same bracketing, and each non-null item writes itself with the same
    /// writer.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<DoubleArrayElement2> Items;

    public NumericListElement()
    {
        algc(true);
    }

    public NumericListElement(Atom atom, ParseContext context) : this()
    {
        // IsValidParent adds a ContentStream requirement on algq() to the base check, so an atom
        // the base class accepts can still be rejected here.
        if (!IsValidParent(atom, context))
        {
            throw new ArgumentException(StringTable.adwg(1990498551));
        }
    }

    public NumericListElement(ParseContext context) : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new ArgumentException(StringTable.adwg(1990500139));
        }
    }

    public NumericListElement(Element element, InitMode mode = 0) : this()
    {
        if (mode == InitMode.cus)
        {
            algc(true);
        }

        if (mode == InitMode.cut)
        {
            algc(false);
        }

        __ne206b58d82add01ce440cdd3(element.algm());
    }

    /// <summary>
    /// A new ContentStream built from context.amul is passed to __nd9102399f31803ef01d79549 instead
    /// of the context itself. IsValidParent separately requires algq() to be a ContentStream.
    /// </summary>
    protected override void __ne206b58d82add01ce440cdd3(ParseContext context)
    {
        __nd9102399f31803ef01d79549(new ContentStream(context.amul));
    }

    public override bool IsValidParent(Atom atom, ParseContext context)
    {
        return base.IsValidParent(atom, context) && algq() is ContentStream;
    }

    internal override void CollectNames(List<string> names)
    {
        base.CollectNames(names);
        // Five keys are appended, in the same relative order that WriteTo announces them.
        names.AddRange(new string[] { StringTable.adwg(1990506060), StringTable.adwg(1990472876), StringTable.adwg(1990504572), StringTable.adwg(1990478613), StringTable.adwg(1990472900) });
    }

    public override ElementFlags ResolveMember(string name)
    {
        ElementFlags flags = base.ResolveMember(name);
        if (flags != 0)
        {
            return flags;
        }

        // After the base class, the header group gets a chance to claim the name. Only when
        // neither claims it are this type's own keys compared, each returning cip.
        ElementGroup6 header = GetHeader();
        if (header != null)
        {
            flags = header.GetFlagsForName(name);
            if (flags != 0)
            {
                return flags;
            }
        }

        if (name == StringTable.adwg(1990506060))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990472876))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990504572))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990478613))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990520042))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990472900))
        {
            return ElementFlags.cip;
        }

        return flags;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.WriteTo(writer);
            algk(writer);
            ElementGroup6 header = GetHeader();
            // Exactly one of two things happens: a present header writes itself inline, or an
            // absent one is reported through __n939bf9a9f8b22deef6899a7c.
            if (header != null)
            {
                header.WriteTo(writer);
            }

            if (header == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990506060));
            // Mode trace: null is reported as missing, 6 writes nothing, and 4 is passed on as the
            // string "4".
            int? num = Mode();
            if (!num.HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (num.HasValue && num.GetValueOrDefault() != 6)
            {
                writer.__nb37deacc37298ade0c624e89(num.ToString());
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472876));
            // For the first and last index, only absence causes a writer call; a present value
            // produces none here.
            if (!GetFirstIndex().HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504572));
            if (!GetLastIndex().HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478613));
            IList<double> list = GetNumbers();
            if (list == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (list != null)
            {
                int count = list.Count;
                // Numbers.algk carries algj() only for the duration of the loop, and the finally
                // block clears it even if indexing throws.
                try
                {
                    Numbers.algk(algj());
                    for (int i = 0; i < count; i++)
                    {
                        _ = list[i];
                    }
                }
                finally
                {
                    Numbers.algk(null);
                }
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990520042));
            ArrayElement<DoubleArrayElement2> arrayElement = GetItems();
            // A null item array is not reported as missing; the block is simply skipped, as are
            // null entries inside the array.
            if (arrayElement != null)
            {
                int count2 = arrayElement.Count;
                try
                {
                    Items.algk(algj());
                    DoubleArrayElement2 item;
                    for (int j = 0; j < count2; j++)
                    {
                        item = arrayElement[j];
                        if (item != null)
                        {
                            item.WriteTo(writer);
                        }
                    }
                }
                finally
                {
                    Items.algk(null);
                }
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472900));
            // Level is passed on only outside 0..3. For example, -1 or 5 reach
            // __nb37deacc37298ade0c624e89, while 0, 3 or null do not; null is reported as missing
            // instead.
            int? num2 = GetLevel();
            if (!num2.HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            int? num3 = num2;
            int num4 = 0;
            if (num3.GetValueOrDefault() < num4 && num3.HasValue)
            {
                writer.__nb37deacc37298ade0c624e89(num2.ToString());
            }

            // num4 is reassigned to 3 inside this comparison, so the upper bound differs from the
            // lower bound of 0 used just above.
            if (num3.GetValueOrDefault() > (num4 = 3) && num3.HasValue)
            {
                writer.__nb37deacc37298ade0c624e89(num2.ToString());
            }
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    /// <summary>
    /// The header comes from alht(), and WriteTo and ResolveMember each fetch it again on every
    /// call.
    /// </summary>
    public ElementGroup6 GetHeader()
    {
        return alht();
    }

    /// <summary>
    /// The index and level accessors read through alhd and write through alhe, each under its own
    /// table key, and pass a null value on to alhe unchanged.
    /// </summary>
    public int? GetFirstIndex()
    {
        return alhd(StringTable.adwg(1990472876));
    }

    public void SetFirstIndex(int? value)
    {
        alhe(StringTable.adwg(1990472876), value);
    }

    public int? GetLastIndex()
    {
        return alhd(StringTable.adwg(1990504572));
    }

    public void SetLastIndex(int? value)
    {
        alhe(StringTable.adwg(1990504572), value);
    }

    public int? GetLevel()
    {
        return alhd(StringTable.adwg(1990472900));
    }

    public void SetLevel(int? value)
    {
        alhe(StringTable.adwg(1990472900), value);
    }

    /// <summary>
    /// After the base reset, the references held for the numbers and items are dropped.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        Numbers = null;
        Items = null;
    }

    private static class DescriptorCache
    {
        public static Element.ElementDefault Descriptor;
    }
}

/// <summary>
/// Holds stroke settings: a colour, a width and a label. Width starts at defaultWidth, 1.0, and is
/// then read or resolved through ButtonEventController.ButtonEventState.
/// </summary>
internal sealed class StrokeStyle2
{
    public string Label;

    public ColorParser Color;

    public double Width;

    private double defaultWidth = 1.0;

    public StrokeStyle2(ButtonEventController controller)
    {
        // Width is assigned before ReadFromStream because it is passed by ref, so the default of
        // 1.0 stays if the reader leaves it unchanged.
        Width = defaultWidth;
        ButtonEventController.ButtonEventState.ReadFromStream(controller, ref Color, ref Width, ref Label);
    }

    /// <summary>
    /// The flags argument is never read. Only the default width is set, leaving Color and Label
    /// null.
    /// </summary>
    public StrokeStyle2(LookupFlags flags)
    {
        Width = defaultWidth;
    }

    public void Update(ButtonEventController controller, ParseContext2 context, StrokeStyle2 parent)
    {
        // parent must not be null, because its Color, Width and Label are read directly. Those
        // values and defaultWidth are passed alongside this instance's ref fields for
        // ResolveFromStream to resolve.
        ButtonEventController.ButtonEventState.ResolveFromStream(controller, context, ref Color, ref Width, ref Label, parent.Color, parent.Width, parent.Label, defaultWidth);
    }

    public void WriteStyle(ContentStreamWriter writer)
    {
        // A null colour emits nothing, and a negative width is skipped. A width of 0 or more, such
        // as the default 1.0, is written through AppendYDestination.
        if (Color != null)
        {
            writer.SetStrokeColor(Color.GetComponents());
        }

        if (Width >= 0.0)
        {
            writer.AppendYDestination(Width);
        }
    }
}

internal sealed partial class GroupElement11 : Element
{
    /// <summary>
    /// Changed only through SetFlagged. WriteTo combines it with whether a parent exists to decide
    /// how the parent key is written.
    /// </summary>
    private bool flagged;

    /// <summary>
    /// Parent, Children, Layout and both margins are cleared by Reset. Of these fields, only
    /// Children is touched in WriteTo, where it receives algj() around its loop.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement11 Parent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> Children;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderElement Layout;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement LeftMargin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement RightMargin;

    public GroupElement11()
    {
        algc(true);
    }

    public GroupElement11(Atom atom, ParseContext context) : this()
    {
        // IsValidFor requires algo() to be an AtomDictionary in addition to passing the base
        // check.
        if (!IsValidFor(atom, context))
        {
            throw new ArgumentException(StringTable.adwg(1990498551));
        }
    }

    public GroupElement11(ParseContext context) : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new ArgumentException(StringTable.adwg(1990500139));
        }
    }

    public GroupElement11(Element element, InitMode mode = 0) : this()
    {
        if (mode == InitMode.cus)
        {
            algc(true);
        }

        if (mode == InitMode.cut)
        {
            algc(false);
        }

        __ne206b58d82add01ce440cdd3(element.algm());
    }

    public override bool IsValidFor(Atom atom, ParseContext context)
    {
        return base.IsValidFor(atom, context) && algo() is AtomDictionary;
    }

    internal override void CollectFieldNames(List<string> names)
    {
        base.CollectFieldNames(names);
        // Four keys are registered here; ResolveKind and WriteTo handle four further keys beyond
        // these.
        names.AddRange(new string[] { StringTable.adwg(1990524616), StringTable.adwg(1990485719), StringTable.adwg(1990483343), StringTable.adwg(1990475800) });
    }

    public override ElementFlags ResolveKind(string name)
    {
        ElementFlags flags = base.ResolveKind(name);
        if (flags != 0)
        {
            return flags;
        }

        // A null name skips the switch and returns the base class's zero. Switching on length,
        // then sometimes on the first character, rejects most names without a full string
        // comparison. The character tested and the table string must agree, or that key can never
        // match.
        if (name != null)
        {
            switch (name.Length)
            {
                case 4:
                    if (name[0] == 'T' && name == StringTable.adwg(1990524616))
                    {
                        return ElementFlags.cip;
                    }

                    if (name[0] == 'K' && name == StringTable.adwg(1990483343))
                    {
                        return ElementFlags.cip;
                    }

                    break;
                case 6:
                    if (name[0] == 'P' && name == StringTable.adwg(1990485719))
                    {
                        return ElementFlags.cip;
                    }

                    if (name[0] == 'R' && name == StringTable.adwg(1990479405))
                    {
                        return ElementFlags.cip;
                    }

                    break;
                case 5:
                    // Lengths 5, 7, 8 and 9 each have a single candidate, so no first-character
                    // test precedes the comparison.
                    if (name == StringTable.adwg(1990475800))
                    {
                        return ElementFlags.cip;
                    }

                    break;
                case 9:
                    if (name == StringTable.adwg(1990524530))
                    {
                        return ElementFlags.cip;
                    }

                    break;
                case 8:
                    if (name == StringTable.adwg(1990477599))
                    {
                        return ElementFlags.cip;
                    }

                    break;
                case 7:
                    if (name == StringTable.adwg(1990497239))
                    {
                        return ElementFlags.cip;
                    }

                    break;
            }
        }

        return flags;
    }

    internal bool IsFlagged()
    {
        return flagged;
    }

    internal void SetFlagged(bool value)
    {
        flagged = value;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.WriteTo(writer);
            algk(writer);
            // A null title is reported as missing, a title equal to the table constant causes no
            // call, and any other title is passed on as text.
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            GroupElement11 parent;
            string text = GetTitle();
            if (text == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (!(text == StringTable.adwg(1990496615)) && text != null)
            {
                writer.__nb37deacc37298ade0c624e89(text);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485719));
            parent = GetParent();
            // The parent key has four cases. Flagged with a parent sends the key name to
            // __n1919b435c3f8623bea9d3592, and unflagged without a parent reports it missing.
            // Flagged without a parent, or unflagged with one, makes neither call.
            if (IsFlagged() && parent != null)
            {
                writer.__n1919b435c3f8623bea9d3592(StringTable.adwg(1990485719));
            }
            else if (!IsFlagged() && parent == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (parent != null)
            {
                // Before the parent is written, a parent whose algn() is null triggers
                // algj().__ne3881a5bc3975940b2d1c5f9, provided algj() is set.
                if (parent.algn() == null && algj() != null)
                {
                    algj().__ne3881a5bc3975940b2d1c5f9();
                }

                // This recurses into the parent GroupElement11, whose WriteTo runs its own visit
                // check and its own finally block.
                parent.WriteTo(writer);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483343));
            ArrayElement<Element> arrayElement = GetChildren();
            if (arrayElement == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (arrayElement != null)
            {
                int count = arrayElement.Count;
                try
                {
                    // Children.algk carries algj() only while the children are written through
                    // __nb9b449f3254bc431ac4e9941. Null children are skipped, and the finally
                    // block clears it even if a child throws.
                    Children.algk(algj());
                    Element child;
                    for (int i = 0; i < count; i++)
                    {
                        child = arrayElement[i];
                        if (child != null)
                        {
                            child.__nb9b449f3254bc431ac4e9941(writer);
                        }
                    }
                }
                finally
                {
                    Children.algk(null);
                }
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475800));
            // A present count produces no writer call; only absence is reported.
            if (!GetCount().HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524530));
            // Layout and both margins write themselves when present, and their absence is never
            // reported, unlike the title, children and count keys.
            BorderElement layout = GetLayout();
            if (layout != null)
            {
                layout.__nb9b449f3254bc431ac4e9941(writer);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477599));
            RectangleElement leftMargin = GetLeftMargin();
            if (leftMargin != null)
            {
                leftMargin.WriteTo(writer);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497239));
            RectangleElement rightMargin = GetRightMargin();
            if (rightMargin != null)
            {
                rightMargin.WriteTo(writer);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479405));
            GetDepth();
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public string GetTitle()
    {
        return alhb(StringTable.adwg(1990524616));
    }

    public void SetTitle(string value)
    {
        alhc(StringTable.adwg(1990524616), value);
    }

    public int? GetCount()
    {
        return alhd(StringTable.adwg(1990475800));
    }

    public void SetCount(int? value)
    {
        alhe(StringTable.adwg(1990475800), value);
    }

    public int? GetDepth()
    {
        return alhd(StringTable.adwg(1990479405));
    }

    public void SetDepth(int? value)
    {
        alhe(StringTable.adwg(1990479405), value);
    }

    public override void Reset()
    {
        base.Reset();
        Parent = null;
        Children = null;
        Layout = null;
        LeftMargin = null;
        RightMargin = null;
    }

    private static class StyleDescriptors
    {
        public static Element.ElementDefault Descriptor;
    }
}

internal sealed partial class RangeListElement : DoubleArrayElement2
{
    /// <summary>
    /// Each of the index, weight and offset lists gets algj() through algk only while its loop in
    /// WriteTo runs. ClearReferences sets all three to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> Indices;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Weights;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Offsets;

    public RangeListElement()
    {
        algc(true);
    }

    public RangeListElement(Atom atom, ParseContext context) : this()
    {
        // CanAdopt adds the ContentStream requirement on algq() to the base check before the
        // constructor accepts the atom.
        if (!CanAdopt(atom, context))
        {
            throw new ArgumentException(StringTable.adwg(1990498551));
        }
    }

    public RangeListElement(ParseContext context) : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new ArgumentException(StringTable.adwg(1990500139));
        }
    }

    public RangeListElement(Element element, InitMode mode = 0) : this()
    {
        if (mode == InitMode.cus)
        {
            algc(true);
        }

        if (mode == InitMode.cut)
        {
            algc(false);
        }

        __ne206b58d82add01ce440cdd3(element.algm());
    }

    /// <summary>
    /// Here too, a ContentStream built from context.amul is passed on in place of the context,
    /// alongside the ContentStream requirement in CanAdopt.
    /// </summary>
    protected override void __ne206b58d82add01ce440cdd3(ParseContext context)
    {
        __nd9102399f31803ef01d79549(new ContentStream(context.amul));
    }

    public override bool CanAdopt(Atom atom, ParseContext context)
    {
        return base.CanAdopt(atom, context) && algq() is ContentStream;
    }

    internal override void CollectPropertyNames(List<string> names)
    {
        base.CollectPropertyNames(names);
        // Three keys are registered; GetPropertyType and WriteTo handle three more.
        names.AddRange(new string[] { StringTable.adwg(1990483611), StringTable.adwg(1990497440), StringTable.adwg(1990473334) });
    }

    public override ElementFlags GetPropertyType(string name)
    {
        ElementFlags flags = base.GetPropertyType(name);
        if (flags != 0)
        {
            return flags;
        }

        // The base class is asked first, then the header group, and only then this type's six
        // keys, each returning cip.
        ElementGroup6 header = GetHeader();
        if (header != null)
        {
            flags = header.GetFlagsForName(name);
            if (flags != 0)
            {
                return flags;
            }
        }

        if (name == StringTable.adwg(1990483611))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990497440))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990473334))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990476420))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990473346))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990478613))
        {
            return ElementFlags.cip;
        }

        return flags;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.WriteTo(writer);
            algk(writer);
            ElementGroup6 header = GetHeader();
            if (header != null)
            {
                header.WriteTo(writer);
            }

            if (header == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483611));
            // Length trace: null is reported as missing, 0 writes nothing, and 12 is passed on as
            // "12".
            int? num = GetLength();
            if (!num.HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (num.HasValue && num.GetValueOrDefault() != 0)
            {
                writer.__nb37deacc37298ade0c624e89(num.ToString());
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497440));
            IList<int> list = GetIndices();
            if (list == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (list != null)
            {
                int count = list.Count;
                try
                {
                    Indices.algk(algj());
                    // Only indices below 1 are passed on. For [0, 2, -1] the writer receives "0"
                    // and "-1", while 2 causes no call.
                    int num2;
                    for (int i = 0; i < count; i++)
                    {
                        num2 = list[i];
                        if (num2 < 1)
                        {
                            writer.__nb37deacc37298ade0c624e89(num2.ToString());
                        }
                    }
                }
                finally
                {
                    Indices.algk(null);
                }
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473334));
            if (!GetStart().HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476420));
            // Priority outside 1..3 is passed on, such as 0 or 4. Values 1 through 3 cause no
            // call, and unlike length, a null priority is not reported as missing.
            int? num3 = GetPriority();
            int? num4 = num3;
            int num5 = 1;
            if (num4.GetValueOrDefault() < num5 && num4.HasValue)
            {
                writer.__nb37deacc37298ade0c624e89(num3.ToString());
            }

            if (num4.GetValueOrDefault() > (num5 = 3) && num4.HasValue)
            {
                writer.__nb37deacc37298ade0c624e89(num3.ToString());
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473346));
            // Null weight or offset lists are not reported; a present list only brackets its loop
            // with algk.
            IList<double> list2 = GetWeights();
            if (list2 != null)
            {
                int count2 = list2.Count;
                try
                {
                    Weights.algk(algj());
                    for (int j = 0; j < count2; j++)
                    {
                        _ = list2[j];
                    }
                }
                finally
                {
                    Weights.algk(null);
                }
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478613));
            IList<double> list3 = GetOffsets();
            if (list3 != null)
            {
                int count3 = list3.Count;
                try
                {
                    Offsets.algk(algj());
                    for (int i2 = 0; i2 < count3; i2++)
                    {
                        _ = list3[i2];
                    }
                }
                finally
                {
                    Offsets.algk(null);
                }
            }
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public ElementGroup6 GetHeader()
    {
        return alht();
    }

    public int? GetStart()
    {
        return alhd(StringTable.adwg(1990473334));
    }

    public void SetStart(int? value)
    {
        alhe(StringTable.adwg(1990473334), value);
    }

    public int? GetPriority()
    {
        return alhd(StringTable.adwg(1990476420));
    }

    public void SetPriority(int? value)
    {
        alhe(StringTable.adwg(1990476420), value);
    }

    /// <summary>
    /// This type overrides ClearReferences rather than Reset, dropping the three list references
    /// after the base call.
    /// </summary>
    public override void ClearReferences()
    {
        base.ClearReferences();
        Indices = null;
        Weights = null;
        Offsets = null;
    }
}

internal sealed partial class ToggleElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ActionsElement Body;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TextListElement Footer;

    /// <summary>
    /// Unlike the other element types here, this parameterless constructor makes no algc call. The
    /// element-based constructor therefore calls algc only for InitMode.cus or InitMode.cut.
    /// </summary>
    public ToggleElement()
    {
    }

    public ToggleElement(Atom atom, ParseContext context) : this()
    {
        if (!IsValidFor(atom, context))
        {
            throw new ArgumentException(StringTable.adwg(1990498551));
        }
    }

    public ToggleElement(ParseContext context) : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new ArgumentException(StringTable.adwg(1990500139));
        }
    }

    public ToggleElement(Element element, InitMode mode = 0) : this()
    {
        if (mode == InitMode.cus)
        {
            algc(true);
        }

        if (mode == InitMode.cut)
        {
            algc(false);
        }

        __ne206b58d82add01ce440cdd3(element.algm());
    }

    public override bool IsValidFor(Atom atom, ParseContext context)
    {
        // IsValidFor requires algo() to be an AtomDictionary on top of the base check.
        return base.IsValidFor(atom, context) && algo() is AtomDictionary;
    }

    internal override void CollectFieldNames(List<string> names)
    {
        base.CollectFieldNames(names);
        // Only the body key is registered, although ResolveKind and WriteTo handle two more.
        names.AddRange(new string[] { StringTable.adwg(1990500002) });
    }

    public override ElementFlags ResolveKind(string name)
    {
        ElementFlags flags = base.ResolveKind(name);
        if (flags != 0)
        {
            return flags;
        }

        if (name == StringTable.adwg(1990500002))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990500022))
        {
            return ElementFlags.cip;
        }

        // The third key, which WriteTo uses for the footer, resolves to ciy, whereas the body and
        // enabled keys resolve to cip.
        if (name == StringTable.adwg(1990500047))
        {
            return ElementFlags.ciy;
        }

        return flags;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.WriteTo(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500002));
            ActionsElement body = GetBody();
            // A null body is reported as missing. A present body whose algn() is null first
            // triggers algj().__ne3881a5bc3975940b2d1c5f9 when algj() is set, and then writes
            // itself through __nb9b449f3254bc431ac4e9941.
            if (body == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (body != null)
            {
                if (body.algn() == null && algj() != null)
                {
                    algj().__ne3881a5bc3975940b2d1c5f9();
                }

                body.__nb9b449f3254bc431ac4e9941(writer);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500022));
            GetEnabled();
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500047));
            // A missing footer is not reported; a present one writes itself with the same writer.
            TextListElement footer = GetFooter();
            if (footer != null)
            {
                footer.WriteTo(writer);
            }
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    /// <summary>
    /// Enabled is a nullable bool, read through alhj and stored through alhk under one key.
    /// </summary>
    public bool? GetEnabled()
    {
        return alhj(StringTable.adwg(1990500022));
    }

    public void SetEnabled(bool? value)
    {
        alhk(StringTable.adwg(1990500022), value);
    }

    public override void Reset()
    {
        base.Reset();
        // After the base reset, the body and footer references are dropped.
        Body = null;
        Footer = null;
    }
}

internal sealed partial class LabelNode : Annotation
{
    /// <summary>
    /// Reset sets this field to null, while Serialize fetches the content box through GetContent.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BoxElement Content;

    public LabelNode()
    {
        algc(true);
    }

    public LabelNode(Atom atom, ParseContext context) : this()
    {
        // An atom and context rejected by __nd9102399f31803ef01d79549 cause an ArgumentException
        // with a table message.
        if (!__nd9102399f31803ef01d79549(atom, context))
        {
            throw new ArgumentException(StringTable.adwg(1990498551));
        }
    }

    public LabelNode(ParseContext context) : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new ArgumentException(StringTable.adwg(1990500139));
        }
    }

    public LabelNode(Element element, InitMode mode = 0) : this()
    {
        if (mode == InitMode.cus)
        {
            algc(true);
        }

        if (mode == InitMode.cut)
        {
            algc(false);
        }

        // As in the other types, this sets the algc value from mode, then passes the source
        // element's algm() result to __ne206b58d82add01ce440cdd3.
        __ne206b58d82add01ce440cdd3(element.algm());
    }

    internal override void CollectPropertyNames(List<string> names)
    {
        base.CollectPropertyNames(names);
        names.AddRange(new string[] { StringTable.adwg(1990499613) });
    }

    public override ElementFlags GetPropertyCode(string name)
    {
        ElementFlags flags = base.GetPropertyCode(name);
        if (flags != 0)
        {
            return flags;
        }

        // The kind key is the only one registered; the content key is still recognised here and
        // written by Serialize.
        if (name == StringTable.adwg(1990499613))
        {
            return ElementFlags.cip;
        }

        if (name == StringTable.adwg(1990482829))
        {
            return ElementFlags.cip;
        }

        return flags;
    }

    public override void Serialize(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.Serialize(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
            string text = GetKind();
            if (text == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            // The kind value that causes no call comes from a different table entry than the one
            // TextNode uses. A null kind is still reported, and any other kind is passed on.
            if (!(text == StringTable.adwg(1990483879)) && text != null)
            {
                writer.__nb37deacc37298ade0c624e89(text);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482829));
            BoxElement content = GetContent();
            // A missing content box is not reported; a present one writes itself with the same
            // writer.
            if (content != null)
            {
                content.WriteTo(writer);
            }
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            // Runs on every path, including the early return and a caught exception, so algk is
            // cleared and the writer's closing call always pairs with its opening check.
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public override void Reset()
    {
        base.Reset();
        Content = null;
    }
}
