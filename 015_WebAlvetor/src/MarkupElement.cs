/*
 * Models a markup element with kind, role, child rectangle and title entries, which Write
 * serializes in that fixed order. Construction either validates a parse atom or context and throws
 * ArgumentException if the check fails, or copies from another element after picking an algc mode.
 * Role and title are stored through alhb and alhc under the same keys that GetKeyFlags marks and
 * Write emits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class MarkupElement : AnnotationElement4
{
    /// <summary>
    /// Hidden from the debugger's variable view; ReleaseResources resets it to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement childNode;

    public MarkupElement()
    {
    }

    public MarkupElement(WebAlvetor.IG.Atoms.Atom atom,
                 ParseContext context) : this()
    {
        if (!IsValid(atom, context))
        {
            throw new ArgumentException(StringTable.adwg(1990498551));
        }
    }

    public MarkupElement(ParseContext context) : this()
    {
        if (!IsValid(context))
        {
            throw new ArgumentException(StringTable.adwg(1990500139));
        }
    }

    public MarkupElement(WebAlvetor.IG.Elements.Element element,
                 InitMode mode = (InitMode)0)
        : this()
    {
        // Mode 1 calls algc with true and mode 2 with false. Mode 0, the default, and any other
        // value call neither before the copy below.
        if (mode == (InitMode)1)
        {
            algc(true);
        }

        if (mode == (InitMode)2)
        {
            algc(false);
        }

        this.__ne206b58d82add01ce440cdd3(element.algm());
    }

    internal override void AddKeys(List<string> r)
    {
        base.AddKeys(r);

        r.AddRange(new[]
        {
            StringTable.adwg(1990499519)
        }
                  );
    }

    public override ElementFlags GetKeyFlags(string attrName)
    {
        ElementFlags result = base.GetKeyFlags(attrName);

        // A nonzero flag from the base class wins, so the four names below matter only when the
        // base returns 0.
        if ((int)result != 0)
        {
            return result;
        }

        // Each key that Write emits gets flag 4096; any other name keeps the base's 0.
        if (attrName == StringTable.adwg(1990499519))
        {
            result = (ElementFlags)4096;
        }
        else if (attrName == StringTable.adwg(1990524616))
        {
            result = (ElementFlags)4096;
        }
        else if (attrName == StringTable.adwg(1990524546))
        {
            result = (ElementFlags)4096;
        }
        else if (attrName == StringTable.adwg(1990499613))
        {
            result = (ElementFlags)4096;
        }

        return result;
    }

    public override void Write(ElementWriter writer)
    {
        try
        {
            // If the writer declines this element, the method returns at once, but the finally
            // block still clears algk and ends the element.
            if (!writer.__n44b977c5a62e178b77d1971d((WebAlvetor.IG.Elements.Element)this))
            {
                return;
            }

            base.Write(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499519));
            string kind = GetKind();
            // A null kind triggers this writer call, and its value is then skipped because the
            // check below also requires a non-null kind.
            if (kind == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            if (!(kind == StringTable.adwg(1990499527)) &&
                !(kind == StringTable.adwg(1990499540)) &&
                !(kind == StringTable.adwg(1990499551)) &&
                !(kind == StringTable.adwg(1990499560)) &&
                !(kind == StringTable.adwg(1990499338)) &&
                kind != null)
            {
                writer.__nb37deacc37298ade0c624e89(kind);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            string role = GetRole();
            // Role follows the same rule as kind, with five excluded values of its own, one of
            // which is also in the kind list.
            if (!(role == StringTable.adwg(1990499580)) &&
                !(role == StringTable.adwg(1990497028)) &&
                !(role == StringTable.adwg(1990499527)) &&
                !(role == StringTable.adwg(1990499663)) &&
                !(role == StringTable.adwg(1990497045)) &&
                role != null)
            {
                writer.__nb37deacc37298ade0c624e89(role);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524546));
            // The child comes from vct, not from childNode, and is skipped when null; its key is
            // still written.
            RectangleElement child = vct();
            if (child != null)
            {
                child.WriteTo(writer);
            }

            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
            string title = GetTitle();
            if (!(title == StringTable.adwg(1990497050)) &&
                title != null)
            {
                writer.__nb37deacc37298ade0c624e89(title);
            }

            return;
        }
        catch (Exception ex)
        {
            // Any exception goes to the writer together with this element, and Write does not
            // rethrow it.
            writer.__n5af374e949600c2c55db5594(this, ex);
            return;
        }
        finally
        {
            // Clears the writer set by algk above, on every exit path.
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public string GetRole()
    {
        return alhb(StringTable.adwg(1990524616));
    }

    public void SetRole(string value)
    {
        alhc(StringTable.adwg(1990524616), value);
    }

    public string GetTitle()
    {
        return alhb(StringTable.adwg(1990499613));
    }

    public void SetTitle(string value)
    {
        alhc(StringTable.adwg(1990499613), value);
    }

    public override void ReleaseResources()
    {
        base.ReleaseResources();
        childNode = null;
    }
}
