/*
 * Form-field element with an optional kind string and an optional ContentElement7 child that is
 * written inline. AddKeys contributes both keys, and GetNodeType marks them Optional when the base
 * reports no flags. Write emits them inside a Begin/End pair, and Reset clears the held child.
 */
using System;
internal sealed partial class SequenceElement : FormField
{
    /// <summary>
    /// Child node that Write writes in full; Reset sets it back to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContentElement7 ChildNode;
    public SequenceElement()
    {
    }
    public SequenceElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        if (!CanAttach(atom, context))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }
    public SequenceElement(ParseContext context) : this()
    {
        if (!CanAttach(context))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }
    public SequenceElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
    {
        if (mode == InitMode.Direct)
        {
            SetDirect(true);
        }
        if (mode == InitMode.Indirect)
        {
            SetDirect(false);
        }
        SetAtom(source.CloneAtom());
    }
    internal override void AddKeys(System.Collections.Generic.List<string> keys)
    {
        base.AddKeys(keys);
        // Both keys are appended after the base keys, so the base order is kept.
        keys.AddRange(new string[] {StringTable.Get(1990524646), StringTable.Get(1990499796)});
    }
    public override ElementFlags GetNodeType(string key)
    {
        ElementFlags flags = base.GetNodeType(key);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        if (key == StringTable.Get(1990524646) || key == StringTable.Get(1990499796))
        {
            flags = ElementFlags.Optional;
        }
        return flags;
    }
    public override void Write(ElementWriter writer)
    {
        try
        {
            if (!writer.Begin(this))
            {
                return;
            }
            base.Write(writer);
            SetWriter(writer);
            // A null kind is marked missing. A kind equal to the fixed default table value is
            // neither written nor marked missing, and any other kind is written.
            writer.Begin(StringTable.Get(1990524646));
            string kind = GetKind();
            if (kind == null)
            {
                writer.WriteMissing();
            }
            if (!(kind == StringTable.Get(1990499886)))
            {
                if (kind != null)
                {
                    writer.WriteValue(kind);
                }
            }
            writer.Begin(StringTable.Get(1990499796));
            ContentElement7 child = GetChildNode();
            // A missing child is recorded as missing instead of being skipped silently.
            if (child == null)
            {
                writer.WriteMissing();
            }
            if (child != null)
            {
                // The child writes itself into the same writer, nested inside this element's
                // output, unlike LinkElement2, which writes only an id.
                child.Write(writer);
            }
            return;
        }
        catch (System.Exception ex)
        {
            // Errors are reported to the writer, and the finally block still clears the writer and
            // closes the element.
            writer.ReportError(this, ex);
            return;
        }
        finally
        {
            SetWriter(null);
            writer.End(this);
        }
    }
    public override void Reset()
    {
        base.Reset();
        ChildNode = null;
    }
    private static class ElementCache
    {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Cached;
    }
}
