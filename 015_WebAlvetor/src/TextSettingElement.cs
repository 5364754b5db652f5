/*
 * Wraps a dictionary atom as an element with two properties: a caption stored as a name value and
 * a description stored as a text value. The constructors reject atoms that fail CanAdopt. WriteTo
 * enters both keys but writes a value only for the caption, and catches any exception as an error
 * on this element.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class TextSettingElement : WebAlvetor.IG.Elements.Element {
    public TextSettingElement() {
    }
    public TextSettingElement(Atom atom, ParseContext context) : this() {
        // Throws ArgumentException when CanAdopt rejects the atom, so a constructed instance has
        // passed the dictionary check.
        if (!CanAdopt(atom, context)) {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }
    public TextSettingElement(ParseContext context) : this() {
        if (!CanAdopt(context)) {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }
    public TextSettingElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
        if (mode == InitMode.AutoCreate) {
            SetAutoCreate(true);
        }
        if (mode == InitMode.NoAutoCreate) {
            SetAutoCreate(false);
        }
        SetContext(source.GetContext());
    }
    public override bool CanAdopt(Atom atom, ParseContext context) {
        return base.CanAdopt(atom, context) && (object)GetAtom() is AtomDictionary;
    }
    /// <summary>
    /// A non-None flag from the base wins. Otherwise the caption and description keys give Defined,
    /// and any other name gives None.
    /// </summary>
    public override ElementFlags GetPropertyType(string name) {
        ElementFlags flags = base.GetPropertyType(name);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (name == StringTable.Get(1990524616) || name == StringTable.Get(1990479630)) {
            flags = ElementFlags.Defined;
        }
        return flags;
    }
    public override void WriteTo(ElementWriter writer) {
        try {
            // Returning here still runs the finally block, so Leave is called even when Enter
            // refused the element.
            if (!writer.Enter((WebAlvetor.IG.Elements.Element)this)) {
                return;
            }
            base.WriteTo(writer);
            SetWriter(writer);
            writer.Enter(StringTable.Get(1990524616));
            string caption = GetCaption();
            // The caption is written only when it is non-null and differs from one particular
            // string-table value; otherwise nothing is written under its key.
            if (!(caption == StringTable.Get(1990482273)) && caption != null) {
                writer.WriteValue(caption);
            }
            writer.Enter(StringTable.Get(1990479630));
            // The description is read, but its value is not passed to the writer.
            GetDescription();
            return;
        } catch (Exception ex) {
            writer.ReportError(this, ex);
            return;
        } finally {
            SetWriter(null);
            writer.Leave(this);
        }
    }
    public string GetCaption() {
        return GetNameValue(StringTable.Get(1990524616));
    }
    public void SetCaption(string value) {
        SetNameValue(StringTable.Get(1990524616), value);
    }
    public string GetDescription() {
        return GetTextValue(StringTable.Get(1990479630));
    }
    public void SetDescription(string value) {
        SetTextValue(StringTable.Get(1990479630), value);
    }
    /// <summary>
    /// Only delegates to the base, since this class caches no child elements.
    /// </summary>
    public override void ClearReferences() {
        base.ClearReferences();
    }
}
