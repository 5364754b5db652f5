/*
 * Represents a leaf element backed by an atom with three implicit keys: a type key, a child list
 * of strings, and a nullable boolean flag that GetAutoFlag and SetAutoFlag read and write.
 * Constructors either initialize from an atom or an indirect object and throw when that fails, or
 * take the document of another element. Accept then walks the three keys in a fixed order through
 * a ContentVisitor. ResetElements drops the cached child list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayElement4 : LeafElement
{
    /// <summary>
    /// Cached child list. It is given the visitor only while Accept walks it, and ResetElements
    /// sets it back to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> _kids;

    public ArrayElement4()
    {
    }

    public ArrayElement4(Atom source, IndirectObject resolutions) : this()
    {
        // Initialize reports failure by returning false, so a constructed instance is always
        // initialized.
        if (!Initialize(source, resolutions))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ArrayElement4(IndirectObject resolutions) : this()
    {
        if (!Initialize(resolutions))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Flat makes this element own its atom and Clean makes it not own it; Preserved leaves
    /// ownership untouched.
    /// </summary>
    public ArrayElement4(Element from, CreateMode state = CreateMode.Preserved) : this()
    {
        if (state == CreateMode.Flat)
        {
            SetOwnsAtom(true);
        }

        if (state == CreateMode.Clean)
        {
            SetOwnsAtom(false);
        }

        // Only the source element's document is used here.
        AttachDocument(from.GetDocument());
    }

    internal override void CollectKeys(List<string> names)
    {
        base.CollectKeys(names);
        // The base keys come first, so this element's single key is appended after them.
        names.AddRange(new string[] {ManifestStrings.ResolveString(-42019647)});
    }

    public override ElementFlags GetKeyKind(string name)
    {
        // A non-None kind from the base class takes precedence over this class's own keys.
        ElementFlags c = base.GetKeyKind(name);
        if (c != ElementFlags.None)
        {
            return c;
        }
        if (name == ManifestStrings.ResolveString(-42045466))
        {
            c = ElementFlags.Implicit;
        }
        else if (name == ManifestStrings.ResolveString(-42019647))
        {
            c = ElementFlags.Implicit;
        }
        else if (name == ManifestStrings.ResolveString(-42019626))
        {
            c = ElementFlags.Implicit;
        }
        // Names matching none of the three keys keep the base result, which is None at this point.
        return c;
    }

    public Nullable<bool> GetAutoFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42019626));
    }

    public void SetAutoFlag(Nullable<bool> value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42019626), value);
    }

    public override void Accept(ContentVisitor writer)
    {
        // Every exception goes to ReportError instead of propagating. The finally block calls
        // EndElement on every path, including the early return when BeginElement declines the
        // element.
        try
        {
            if (!writer.BeginElement(this))
            {
                return;
            }

            base.Accept(writer);
            SetVisitor(writer);
            // Keys are visited in a fixed order: the type key, then the child list key, then the
            // flag key.
            writer.BeginKey(ManifestStrings.ResolveString(-42045466));
            string type = GetLeadText();

            // The type is written as an operator only when it is present and differs from one
            // specific value.
            if (type != ManifestStrings.ResolveString(-42008723) && type != null)
            {
                writer.ProcessOperator(type);
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42019647));
            IList<string> kids = GetKids();

            // A missing child list is reported with BeginBlock alone.
            if (kids == null)
            {
                writer.BeginBlock();
            }

            if (kids != null)
            {
                int count = kids.Count;

                try
                {
                    // The list receives the current visitor only for this walk, and the finally
                    // clears it even if reading an element throws.
                    _kids.SetVisitor(GetVisitor());

                    for (int i = 0; i < count; i++)
                    {
                        _ = kids[i];
                    }
                }

                finally
                {
                    _kids.SetVisitor(null);
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42019626));
            GetAutoFlag();
        }
        catch (Exception e)
        {
            writer.ReportError(this, e);
        }
        finally
        {
            SetVisitor(null);
            writer.EndElement(this);
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();
        _kids = null;
    }
}
