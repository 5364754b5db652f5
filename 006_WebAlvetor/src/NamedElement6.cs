/*
 * Dictionary-backed document element exposing two string-valued keys, which are read and written
 * through GetHref/SetHref and GetMode/SetMode. Construction from an atom or an indirect object
 * fails with ArgumentException unless the underlying atom is a dictionary. Accept walks the
 * element for a ContentVisitor. It emits the first key's value, then emits the mode value unless
 * that value is one of a fixed set of excluded strings. The element is always closed in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class NamedElement6 : Element
{
    public NamedElement6()
    {
    }

    public NamedElement6(Atom atom, IndirectObject indirect) : this()
    {
        if (!this.Initialize(atom, indirect))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public NamedElement6(IndirectObject indirect) : this()
    {
        if (!this.Initialize(indirect))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Copy makes the element own its atom and Reference makes it not own it, while Default leaves
    /// the base setting; only the source element's document is taken over.
    /// </summary>
    public NamedElement6(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Copy)
        {
            base.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Reference)
        {
            base.SetOwnsAtom(false);
        }
        this.AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject indirect)
    {
        // Base initialization must succeed first, and the atom check then rejects anything that is
        // not a DictAtom.
        return base.Initialize(atom, indirect) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        // Only the mode key is added here; the other key is classed as Name in GetKeyKind but is
        // not listed.
        keys.AddRange(new string[]
        {
            ManifestStrings.ResolveString(-42070989)
        });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        // A kind known to the base class takes precedence, so both keys of this element are
        // classed as Name only when the base reports None.
        if (result != ElementFlags.None)
        {
            return result;
        }
        if (key == ManifestStrings.ResolveString(-42045466) || key == ManifestStrings.ResolveString(-42070989))
        {
            result = ElementFlags.Name;
        }
        return result;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (visitor.BeginElement(this))
            {
                base.Accept(visitor);
                // The visitor is set after the base walk and cleared in finally, so it is
                // available only while this element's own keys are emitted.
                this.SetVisitor(visitor);
                visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
                string text = this.GetHref();
                // A null value, or one equal to one particular resolved string, is skipped after
                // its key has been begun.
                if (text != ManifestStrings.ResolveString(-42009100) && text != null)
                {
                    visitor.ProcessOperator(text);
                }
                visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
                string text2 = this.GetMode();
                // A missing mode starts a block instead of emitting an operator.
                if (text2 == null)
                {
                    visitor.BeginBlock();
                }
                // Twelve resolved strings are excluded, and any other non-null mode is emitted.
                if (text2 != null
                    && text2 != ManifestStrings.ResolveString(-42009121)
                    && text2 != ManifestStrings.ResolveString(-42012119)
                    && text2 != ManifestStrings.ResolveString(-42046147)
                    && text2 != ManifestStrings.ResolveString(-42012101)
                    && text2 != ManifestStrings.ResolveString(-42012106)
                    && text2 != ManifestStrings.ResolveString(-42012147)
                    && text2 != ManifestStrings.ResolveString(-42012136)
                    && text2 != ManifestStrings.ResolveString(-42012140)
                    && text2 != ManifestStrings.ResolveString(-42012064)
                    && text2 != ManifestStrings.ResolveString(-42012034)
                    && text2 != ManifestStrings.ResolveString(-42012044)
                    && text2 != ManifestStrings.ResolveString(-42012094))
                {
                    visitor.ProcessOperator(text2);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure is reported against this element rather than propagated, so one bad
            // element does not stop the walk.
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            // EndElement runs even when BeginElement returned false or an exception was reported.
            visitor.EndElement(this);
        }
    }

    public string GetHref()
    {
        return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetHref(string value)
    {
        base.SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetMode()
    {
        return base.GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetMode(string value)
    {
        base.SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
