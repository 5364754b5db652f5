/*
 * Models a dictionary-shaped element with twenty-six cached child fields and a few scalar entries,
 * each addressed by a StringTable key. Every constructor first marks the instance as root; the
 * validating constructors then throw ArgumentException when IsValidFor rejects the input. This
 * class's IsValidFor override also requires the resolved atom to be an AtomDictionary. GetFlagsFor
 * maps each key to a version flag, but only after the base class reports Unknown. WriteTo walks
 * the keys in a fixed order, entering each key on the writer and emitting its child or value when
 * present, while the writer is parked on the instance and cleared in finally.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class FormElement : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// The protected fields from here to Tray hold cached child elements; all are hidden from the
    /// debugger and all are reset to null by ClearReferences.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected HeaderElement Header;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement11 Footer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TypedElementList2<ShapeElement> Items;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ResourceTableElement Frame;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.DictElement<WebAlvetor.IG.Elements.Element> Lookup;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AttributeElement Ruler;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RangeElement3 Border;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<ColumnElement> Columns;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Anchor;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected IconElement Icon;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected LabelElement5 Shade;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement5 Marker;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageTree Grid;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected BooleanFlagsElement Pane;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ValueListElement Legend;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<PanelElement> Rows;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Cover;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RibbonElement Ribbon;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StripElement Strip;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Seal;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<GroupElement8> Cells;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TypeRefElement Band;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StampElement Stamp;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<ContentElement7> Tabs;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FlagsElement Flag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormElement2 Tray;
    /// <summary>
    /// Static ElementDefault slots shared by every FormElement instance, so a value stored in any
    /// of them is seen by all instances at once.
    /// </summary>
    private static class SharedHandlers
    {
        public static WebAlvetor.IG.Elements.Element.ElementDefault FirstHandler;
        public static WebAlvetor.IG.Elements.Element.ElementDefault SecondHandler;
        public static WebAlvetor.IG.Elements.Element.ElementDefault ThirdHandler;
    }
    /// <summary>
    /// Every other constructor chains here, so each instance starts as root before any validation
    /// or atom loading happens.
    /// </summary>
    public FormElement()
    {
        SetRoot(true);
    }

    /// <summary>
    /// Validation goes through the IsValidFor override below, so it requires both the base rule and
    /// an AtomDictionary from GetResolvedAtom().
    /// </summary>
    public FormElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b): this()
    {
        if (!IsValidFor(a, b))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    /// <summary>
    /// The single-argument IsValidFor overload is not overridden in this class, so only the base
    /// rule applies to this constructor.
    /// </summary>
    public FormElement(ParseContext a): this()
    {
        if (!IsValidFor(a))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Copies another element by loading its source atom, so a must not be null. ForceRoot and
    /// ForceNonRoot set the root flag explicitly; AllowRoot keeps the true value set by the
    /// parameterless constructor.
    /// </summary>
    public FormElement(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.AllowRoot): this()
    {
        if (b == InitMode.ForceRoot)
        {
            SetRoot(true);
        }

        if (b == InitMode.ForceNonRoot)
        {
            SetRoot(false);
        }

        LoadAtom(a.GetSourceAtom());
    }

    /// <summary>
    /// &amp;&amp; short-circuits, so the resolved atom is inspected only after the base check on a
    /// and b passes; a non-dictionary atom makes the whole check false.
    /// </summary>
    public override bool IsValidFor(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
    {
        return base.IsValidFor(a, b) && GetResolvedAtom() is AtomDictionary;
    }

    /// <summary>
    /// Base names come first and the two label and footer keys are appended after them;
    /// List.AddRange does not filter duplicates.
    /// </summary>
    internal override void CollectNames(System.Collections.Generic.List<string> a)
    {
        base.CollectNames(a);
        a.AddRange(new string[]{StringTable.Get(1990524616), StringTable.Get(1990496615)});
    }

    /// <summary>
    /// Any base result other than Unknown is returned unchanged, so this method cannot override the
    /// base's answer. Otherwise the key is compared with table strings one at a time using ordinal
    /// string equality, and the first match wins. For example, the key later used by GetEnabled
    /// skips every earlier comparison and returns Pdf17 combined with Deprecated.
    /// </summary>
    public override ElementFlags GetFlagsFor(string a)
    {
        ElementFlags result = base.GetFlagsFor(a);
        if (result != ElementFlags.Unknown)
        {
            return result;
        }

        if (a == StringTable.Get(1990524616))
        {
            return ElementFlags.Pdf10;
        }

        if (a == StringTable.Get(1990496619))
        {
            return ElementFlags.Pdf14;
        }

        if (a == StringTable.Get(1990496655))
        {
            return ElementFlags.Pdf10;
        }

        if (a == StringTable.Get(1990496615))
        {
            return ElementFlags.Pdf10;
        }

        if (a == StringTable.Get(1990496664))
        {
            return ElementFlags.Pdf13;
        }

        if (a == StringTable.Get(1990496761))
        {
            return ElementFlags.Pdf12;
        }

        if (a == StringTable.Get(1990496269))
        {
            return ElementFlags.Pdf11;
        }

        if (a == StringTable.Get(1990496293))
        {
            return ElementFlags.Pdf12;
        }

        if (a == StringTable.Get(1990496681))
        {
            return ElementFlags.Pdf10;
        }

        if (a == StringTable.Get(1990496317))
        {
            return ElementFlags.Pdf10;
        }

        if (a == StringTable.Get(1990496332))
        {
            return ElementFlags.Pdf10;
        }

        if (a == StringTable.Get(1990496633))
        {
            return ElementFlags.Pdf11;
        }

        if (a == StringTable.Get(1990496698))
        {
            return ElementFlags.Pdf11;
        }

        if (a == StringTable.Get(1990496384))
        {
            return ElementFlags.Pdf14;
        }

        if (a == StringTable.Get(1990499851))
        {
            return ElementFlags.Pdf11;
        }

        if (a == StringTable.Get(1990496339))
        {
            return ElementFlags.Pdf12;
        }

        if (a == StringTable.Get(1990496354))
        {
            return ElementFlags.Pdf14;
        }

        if (a == StringTable.Get(1990496421))
        {
            return ElementFlags.Pdf13;
        }

        if (a == StringTable.Get(1990496369))
        {
            return ElementFlags.Pdf14;
        }

        if (a == StringTable.Get(1990499666))
        {
            return ElementFlags.Pdf14;
        }

        if (a == StringTable.Get(1990496715))
        {
            return ElementFlags.Pdf13;
        }

        if (a == StringTable.Get(1990496463))
        {
            return ElementFlags.Pdf14;
        }

        if (a == StringTable.Get(1990496475))
        {
            return ElementFlags.Pdf14;
        }

        if (a == StringTable.Get(1990496507))
        {
            return ElementFlags.Pdf15;
        }

        if (a == StringTable.Get(1990496757))
        {
            return ElementFlags.Pdf15;
        }

        if (a == StringTable.Get(1990496273))
        {
            return ElementFlags.Pdf15;
        }

        if (a == StringTable.Get(1990498070))
        {
            return ElementFlags.Pdf17;
        }

        if (a == StringTable.Get(1990496740))
        {
            return ElementFlags.Pdf17;
        }

        if (a == StringTable.Get(1990496434))
        {
            // This is the only result here that combines a version with Deprecated, so callers
            // should test individual bits rather than compare the whole value with Pdf17.
            return ElementFlags.Pdf17 | ElementFlags.Deprecated;
        }

        if (a == StringTable.Get(1990496393))
        {
            return ElementFlags.Pdf20;
        }

        if (a == StringTable.Get(1990499703))
        {
            return ElementFlags.Pdf20;
        }

        if (a == StringTable.Get(1990496491))
        {
            return ElementFlags.Pdf20;
        }

        if (a == StringTable.Get(1990496403))
        {
            return ElementFlags.Pdf10;
        }

        // No key matched, so result still holds the base value, which the first check guarantees
        // is Unknown.
        return result;
    }

    /// <summary>
    /// When a.Enter(this) returns false, the method returns before writing anything, but the
    /// finally block still clears the writer and calls a.Leave(this). Any exception is handed to
    /// a.ReportError instead of being rethrown, so the keys after the failing one are not written.
    /// </summary>
    public override void WriteTo(ElementWriter a)
    {
        try
        {
            if (!a.Enter(this))
            {
                return;
            }

            base.WriteTo(a);
            // The writer must be set after base.WriteTo and before the children, because the
            // orphan checks and the array writer hand-offs below read GetWriter().
            SetWriter(a);
            // The label key is always entered. A null label is written as an explicit null, a
            // value equal to one particular table string writes nothing, and any other value is
            // written as text.
            a.Enter(StringTable.Get(1990524616));
            {
                string value;
                value = GetLabel();

                if (value == null)
                {
                    a.WriteNull();
                }

                if (!(value == StringTable.Get(1990498081)) && value != null)
                {
                    a.WriteText(value);
                }
            }

            a.Enter(StringTable.Get(1990496619));
            _ = GetCaption();

            // From here on, most keys are entered even when their getter returns null; a null
            // child simply leaves the entered key with nothing written.
            a.Enter(StringTable.Get(1990496655));
            {
                HeaderElement value;
                value = GetHeader();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            // Unlike most children, a missing footer is written as an explicit null. A present
            // footer is marked flagged first, and if it has no owner while a writer is attached,
            // RegisterOrphan is called on that writer before the footer is written.
            a.Enter(StringTable.Get(1990496615));
            {
                GroupElement11 value;
                value = GetFooter();

                if (value == null)
                {
                    a.WriteNull();
                }

                if ((value != null))
                {
                    value.SetFlagged(true);
                    if (value.GetOwner() == null && GetWriter() != null)
                    {
                        GetWriter().RegisterOrphan();
                    }

                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496664));
            {
                TypedElementList2<ShapeElement> value;
                value = GetItems();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496761));
            {
                ResourceTableElement value;
                value = GetFrame();

                if ((value != null))
                {
                    value.WriteTo(a);
                }
            }

            // Only the dictionary's values are written, in its enumeration order, and null values
            // are skipped; this loop emits no keys of its own.
            a.Enter(StringTable.Get(1990496269));
            {
                WebAlvetor.IG.Elements.DictElement<WebAlvetor.IG.Elements.Element> value;
                value = GetLookup();
                if (value != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Elements.Element> entry in value)
                    {
                        if (entry.Value != null)
                        {
                            entry.Value.WriteTo(a);
                        }
                    }
                }
            }

            a.Enter(StringTable.Get(1990496293));
            {
                AttributeElement value;
                value = GetRuler();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            // The hint is written only when it is non-null and differs from all six excluded table
            // strings; any of those six values leaves the key entered but empty.
            a.Enter(StringTable.Get(1990496681));
            {
                string value;
                value = GetHint();

                if (!(value == StringTable.Get(1990498103)) && !(value == StringTable.Get(1990498112)) && !(value == StringTable.Get(1990498128)) && !(value == StringTable.Get(1990498156)) && !(value == StringTable.Get(1990498169)) && !(value == StringTable.Get(1990498187)) && value != null)
                {
                    a.WriteText(value);
                }
            }

            // Same rule as the hint, with its own set of six excluded table strings.
            a.Enter(StringTable.Get(1990496317));
            {
                string value;
                value = GetTooltip();

                if (!(value == StringTable.Get(1990498214)) && !(value == StringTable.Get(1990498228)) && !(value == StringTable.Get(1990498246)) && !(value == StringTable.Get(1990498262)) && !(value == StringTable.Get(1990498279)) && !(value == StringTable.Get(1990498283)) && value != null)
                {
                    a.WriteText(value);
                }
            }

            // Gets the same orphan registration as the footer, but a null border writes nothing
            // and the border is not marked flagged.
            a.Enter(StringTable.Get(1990496332));
            {
                RangeElement3 value;
                value = GetBorder();

                if (value != null)
                {
                    if (value.GetOwner() == null && GetWriter() != null)
                    {
                        GetWriter().RegisterOrphan();
                    }

                    value.WriteTo(a);
                }
            }

            // Count is read once before the loop, so items added while writing are not visited.
            // The writer is lent to the Columns field for the duration of the loop and taken back
            // in finally, so it is cleared even when an item throws. Null items are skipped.
            a.Enter(StringTable.Get(1990496633));
            {
                WebAlvetor.IG.Elements.ArrayElement<ColumnElement> value;
                value = GetColumns();

                if (value != null)
                {
                    int count = value.Count;
                    try
                    {
                        this.Columns.SetWriter(this.GetWriter());
                        for (var i = 0; i < count; i++)
                        {
                            ColumnElement item = value[i];
                            if (item != null)
                            {
                                item.WriteTo(a);
                            }
                        }
                    }
                    finally
                    {
                        // Runs whether the loop finishes or throws, so the Columns field never
                        // keeps this element's writer after this key is done.
                        this.Columns.SetWriter(null);
                    }
                }
            }

            a.Enter(StringTable.Get(1990496698));
            {
                WebAlvetor.IG.Elements.Element value;
                value = GetAnchor();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496384));
            {
                IconElement value;
                value = GetIcon();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990499851));
            {
                LabelElement5 value;
                value = GetShade();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496339));
            {
                GroupElement5 value;
                value = GetMarker();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            // A list item with no owner triggers RegisterOrphan before it is written, using the
            // same check as the border.
            a.Enter(StringTable.Get(1990496354));
            {
                ListItemElement value;
                value = GetListItem();

                if (value != null)
                {
                    if (value.GetOwner() == null && GetWriter() != null)
                    {
                        GetWriter().RegisterOrphan();
                    }

                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496421));
            {
                PageTree value;
                value = GetGrid();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496369));
            {
                BooleanFlagsElement value;
                value = GetPane();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990499666));
            {
                string value;
                value = GetFormat();
            }

            a.Enter(StringTable.Get(1990496715));
            {
                ValueListElement value;
                value = GetLegend();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            // Uses the same count snapshot, writer hand-off and null skipping as the columns, but
            // each row is written through Serialize rather than WriteTo.
            a.Enter(StringTable.Get(1990496463));
            {
                WebAlvetor.IG.Elements.ArrayElement<PanelElement> value;
                value = GetRows();

                if (value != null)
                {
                    int count = value.Count;
                    try
                    {
                        this.Rows.SetWriter(this.GetWriter());
                        for (var i = 0; i < count; i++)
                        {
                            PanelElement item = value[i];
                            if (item != null)
                            {
                                item.Serialize(a);
                            }
                        }
                    }
                    finally
                    {
                        this.Rows.SetWriter(null);
                    }
                }
            }

            a.Enter(StringTable.Get(1990496475));
            {
                WebAlvetor.IG.Elements.Element value;
                value = GetCover();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496507));
            {
                RibbonElement value;
                value = GetRibbon();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496757));
            {
                StripElement value;
                value = GetStrip();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496273));
            {
                WebAlvetor.IG.Elements.Element value;
                value = GetSeal();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            // Cells use the same count snapshot, writer hand-off and null skipping as the columns.
            a.Enter(StringTable.Get(1990498070));
            {
                WebAlvetor.IG.Elements.ArrayElement<GroupElement8> value;
                value = GetCells();

                if (value != null)
                {
                    int count = value.Count;
                    try
                    {
                        this.Cells.SetWriter(this.GetWriter());
                        for (var i = 0; i < count; i++)
                        {
                            GroupElement8 item = value[i];
                            if (item != null)
                            {
                                item.WriteTo(a);
                            }
                        }
                    }
                    finally
                    {
                        this.Cells.SetWriter(null);
                    }
                }
            }

            a.Enter(StringTable.Get(1990496740));
            {
                TypeRefElement value;
                value = GetBand();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            a.Enter(StringTable.Get(1990496434));
            {
                System.Nullable<bool> value;
                value = GetEnabled();
            }

            a.Enter(StringTable.Get(1990496393));
            {
                StampElement value;
                value = GetStamp();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            // Tabs also use the column pattern; their writer is released in finally.
            a.Enter(StringTable.Get(1990499703));
            {
                WebAlvetor.IG.Elements.ArrayElement<ContentElement7> value;
                value = GetTabs();

                if (value != null)
                {
                    int count = value.Count;
                    try
                    {
                        this.Tabs.SetWriter(this.GetWriter());
                        for (var i = 0; i < count; i++)
                        {
                            ContentElement7 item = value[i];
                            if (item != null)
                            {
                                item.WriteTo(a);
                            }
                        }
                    }
                    finally
                    {
                        this.Tabs.SetWriter(null);
                    }
                }
            }

            a.Enter(StringTable.Get(1990496491));
            {
                FlagsElement value;
                value = GetFlag();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }

            // Tray is the last key written, matching the last key checked in GetFlagsFor.
            a.Enter(StringTable.Get(1990496403));
            {
                FormElement2 value;
                value = GetTray();
                if (value != null)
                {
                    value.WriteTo(a);
                }
            }
        }
        catch (System.Exception ex)
        {
            // The error is reported against this element and swallowed, so the caller carries on
            // while the keys after the failing one stay unwritten.
            a.ReportError(this, ex);
        }
        finally
        {
            // Clearing the writer keeps the element from holding a finished writer, and Leave
            // pairs with the Enter at the top even when that Enter returned false.
            SetWriter(null);
            a.Leave(this);
        }
    }

    /// <summary>
    /// Stored as a text value under the same key that CollectNames lists and GetFlagsFor maps to
    /// Pdf10; WriteTo reads it back through this getter.
    /// </summary>
    public string GetLabel()
    {
        return GetTextValue(StringTable.Get(1990524616));
    }

    public void SetLabel(string a)
    {
        SetTextValue(StringTable.Get(1990524616), a);
    }

    public string GetCaption()
    {
        return GetTextValue(StringTable.Get(1990496619));
    }

    public void SetCaption(string a)
    {
        SetTextValue(StringTable.Get(1990496619), a);
    }

    public string GetHint()
    {
        return GetTextValue(StringTable.Get(1990496681));
    }

    public void SetHint(string a)
    {
        SetTextValue(StringTable.Get(1990496681), a);
    }

    public string GetTooltip()
    {
        return GetTextValue(StringTable.Get(1990496317));
    }

    public void SetTooltip(string a)
    {
        SetTextValue(StringTable.Get(1990496317), a);
    }

    /// <summary>
    /// Format is stored as a name value rather than text, so its getter and setter go through
    /// GetNameValue and SetNameValue instead of the text pair.
    /// </summary>
    public string GetFormat()
    {
        return GetNameValue(StringTable.Get(1990499666));
    }

    public void SetFormat(string a)
    {
        SetNameValue(StringTable.Get(1990499666), a);
    }

    /// <summary>
    /// The return type allows null besides true and false, and the key is the one GetFlagsFor marks
    /// Deprecated.
    /// </summary>
    public System.Nullable<bool> GetEnabled()
    {
        return GetBooleanValue(StringTable.Get(1990496434));
    }

    public void SetEnabled(System.Nullable<bool> a)
    {
        SetBooleanValue(StringTable.Get(1990496434), a);
    }

    /// <summary>
    /// The base runs first, then all twenty-six cached child fields are dropped. Values stored
    /// through the text, name and boolean setters are not touched by this method.
    /// </summary>
    public override void ClearReferences()
    {
        base.ClearReferences();
        this.Header = null;
        this.Footer = null;
        this.Items = null;
        this.Frame = null;
        this.Lookup = null;
        this.Ruler = null;
        this.Border = null;
        this.Columns = null;
        this.Anchor = null;
        this.Icon = null;
        this.Shade = null;
        this.Marker = null;
        this.Grid = null;
        this.Pane = null;
        this.Legend = null;
        this.Rows = null;
        this.Cover = null;
        this.Ribbon = null;
        this.Strip = null;
        this.Seal = null;
        this.Cells = null;
        this.Band = null;
        this.Stamp = null;
        this.Tabs = null;
        this.Flag = null;
        this.Tray = null;
    }
}
