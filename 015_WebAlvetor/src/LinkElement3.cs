/*
 * Describes a form field with a kind, content, a link, an optional strict flag and an external
 * destination, and checks it through an ElementWriter. AddKeys registers three stored keys, and
 * GetNodeType maps these plus the Optional and External keys to flags after deferring to
 * FormField. Write visits the keys in order and reports to the writer any required value that is
 * missing or any kind that is not accepted. The strict flag is stored by key through the base bool
 * accessors, and Reset drops cached references to the content, link and destination.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Form field element holding content, a link, a strict mode flag and a destination.
/// </summary>
internal sealed partial class LinkElement3 : FormField
{
    /// <summary>
    /// Cached nested content; Write recurses into it when present, and Reset nulls it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContentElement7 Content;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Link;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Destination Destination;

    /// <summary>
    /// Default constructor for LinkElement3
    /// </summary>
    public LinkElement3()
    {
    }

    /// <summary>
    /// Atom based constructor for LinkElement3.
    /// </summary>
    public LinkElement3(Atom a, ParseContext b) : this()
    {
        // Validation goes through the inherited IsValid; a rejected atom or context throws before
        // the object is used.
        if (!IsValid(a, b))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    /// <summary>
    /// Context based constructor for LinkElement3.
    /// </summary>
    public LinkElement3(ParseContext a) : this()
    {
        if (!IsValid(a))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Copy constructor for LinkElement3.  Create a copy of the contents of A.
    /// </summary>
    public LinkElement3(Element a, InitMode b = InitMode.Default) : this()
    {
        // Default mode leaves the recursion setting unchanged; the copy always comes from the
        // source's atom.
        if (b == InitMode.Recursive)
        {
            SetRecursive(true);
        }
        if (b == InitMode.Shallow)
        {
            SetRecursive(false);
        }
        CopyFrom(a.ToAtom());
    }

    internal override void AddKeys(List<string> a)
    {
        base.AddKeys(a);
        // Only the three Stored keys are registered; the strict-mode and destination keys are
        // resolved in GetNodeType but not added here.
        a.AddRange(new string[] {
            StringTable.Get(1990524646),
            StringTable.Get(1990499796),
            StringTable.Get(1990499597),
        });
    }

    public override ElementFlags GetNodeType(string a)
    {
        ElementFlags result = base.GetNodeType(a);
        // FormField's flags win; any key not matched below returns zero.
        if (result != 0) return result;
        if (a == StringTable.Get(1990524646))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990499796))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990499597))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990483092))
        {
            // The strict-mode key is Optional rather than Stored.
            result = ElementFlags.Optional;
        }
        else if (a == StringTable.Get(1990481308))
        {
            // The destination key is External; its value is written through the Destination type's
            // own WriteTo.
            result = ElementFlags.External;
        }
        return result;
    }

    public override void Write(ElementWriter a)
    {
        try
        {
            // A refused Enter skips the body, but the finally still clears the writer and calls
            // Leave.
            if (!a.Enter(this)) return;
            base.Write(a);
            SetWriter(a);

            a.Enter(StringTable.Get(1990524646));
            string kind = GetKind();
            // Kind is required: null is reported as missing, and any non-null value other than the
            // single accepted string is reported as invalid.
            if (kind == null) a.ReportMissing();

            if (kind != StringTable.Get(1990500260) && kind != null)
            {
                a.ReportInvalid(kind);
            }
            a.Enter(StringTable.Get(1990499796));
            ContentElement7 content = GetContent();
            // Content is also required; when present it is written recursively.
            if (content == null) a.ReportMissing();

            if (content != null)
            {
                content.WriteElement(a);
            }
            a.Enter(StringTable.Get(1990499597));
            Element link = GetLink();
            // The link may hold a name atom or a text atom, and its text is read in either case;
            // the link element is then written whatever atom it holds.
            if (link != null && link.GetAtom() is NameAtom)
            {
                _ = ((NameAtom)link.GetAtom()).Text;
            }
            if (link != null && link.GetAtom() is TextAtom)
            {
                _ = ((TextAtom)link.GetAtom()).Text;
            }
            if (link != null)
            {
                link.WriteElement(a);
            }
            a.Enter(StringTable.Get(1990483092));
            // The strict flag is read under its key with no validation.
            GetStrictMode();

            a.Enter(StringTable.Get(1990481308));
            Destination destination = GetDestination();
            if (destination != null)
            {
                // Destination writes itself through WriteTo rather than WriteElement.
                destination.WriteTo(a);
            }
        } // try
        catch (Exception ex)
        {
            // Any exception from the nested writes is reported against this field.
            a.ReportError(this, ex);
        } // catch
        finally
        {
            // Runs on every exit path, so the writer reference does not outlive this call.
            SetWriter(null);
            a.Leave(this);
        } // finally
    }

    public System.Nullable<bool> GetStrictMode()
    {
        // Reads the key that GetNodeType marks Optional.
        return GetBoolValue(StringTable.Get(1990483092));
    }

    public void SetStrictMode(System.Nullable<bool> a)
    {
        SetBoolValue(StringTable.Get(1990483092), a);
    }

    /// <summary>
    /// Clean up any references to other objects.
    /// </summary>
    public override void Reset()
    {
        // FormField's reset runs first, then the three cached children are nulled.
        base.Reset();
        Content = null;
        Link = null;
        Destination = null;
    }

    /// <summary>
    /// Static delegate slots for reading and writing, shared by all instances.
    /// </summary>
    private static class LinkDelegates
    {
        public static Element.ElementDefault Reader;
        public static Element.ElementDefault Writer;
    }
}
