/*
 * Wraps a dictionary-backed document element that carries a name string and three arrays of
 * ContainerElement17 children, and walks them for a ContentVisitor. It is built in one of two
 * ways: from an atom and indirect object, which must yield a DictAtom or the constructor throws,
 * or by joining another element's document with an ownership mode. Accept visits the name key and
 * then the three child arrays in a fixed order. GetKeyKind marks those same four keys as
 * recognized, and ResetElements drops the three child-array fields.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ChildGroupElement : Element
{
    /// <summary>
    /// Set to null by ResetElements; Accept attaches the visitor to it only while the first child
    /// loop runs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ContainerElement17> firstChildren;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ContainerElement17> secondChildren;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ContainerElement17> thirdChildren;

    public ChildGroupElement()
    {
    }

    public ChildGroupElement(Atom atom, IndirectObject obj)
        : this()
    {
        // Initialize fails unless the base accepts the pair and the atom is a dictionary, so a
        // non-dictionary atom ends in ArgumentException here.
        if (!Initialize(atom, obj))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ChildGroupElement(IndirectObject obj)
        : this()
    {
        if (!Initialize(obj))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public ChildGroupElement(Element element, CreateMode mode = CreateMode.Default)
        : this()
    {
        // Owned and Borrowed set atom ownership explicitly; Default leaves whatever the base chose
        // untouched.
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }

        if (mode == CreateMode.Borrowed)
        {
            SetOwnsAtom(false);
        }

        // Joins the given element's document rather than copying any of its content.
        AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject obj)
    {
        if (base.Initialize(atom, obj))
        {
            // Base success alone is not enough: a non-dictionary atom makes the whole
            // initialization return false.
            return GetAtom() is DictAtom;
        }

        return false;
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        // A kind the base class already gives wins; only an unclassified key (0) falls through to
        // the local checks.
        if (result != 0)
        {
            return result;
        }

        // These are exactly the four keys Accept walks, so any other key stays 0.
        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42017225)
            || key == ManifestStrings.ResolveString(-42067397)
            || key == ManifestStrings.ResolveString(-42017268))
        {
            result = ElementFlags.Recognized;
        }

        return result;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // A false answer skips the body, but the finally block still clears the visitor and
            // calls EndElement.
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = GetName16();
            // The name is forwarded only when it is present and differs from the one excluded
            // value.
            if (!(text == ManifestStrings.ResolveString(-42022038)) && text != null)
            {
                visitor.ProcessOperator(text);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42017225));
            ArrayElement<ContainerElement17> first = GetFirstChildren();
            if (first != null)
            {
                int count = first.Count;
                // The try/finally clears the array's visitor even if a child throws, before the
                // outer catch reports the error.
                try
                {
                    firstChildren.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        ContainerElement17 child = first[i];
                        // Null slots in the array are skipped rather than visited.
                        child?.Accept(visitor);
                    }
                }
                finally
                {
                    firstChildren.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
            ArrayElement<ContainerElement17> second = GetSecondChildren();
            if (second != null)
            {
                int count2 = second.Count;
                try
                {
                    secondChildren.SetVisitor(GetVisitor());
                    for (int j = 0; j < count2; j++)
                    {
                        ContainerElement17 child2 = second[j];
                        child2?.Accept(visitor);
                    }
                }
                finally
                {
                    secondChildren.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42017268));
            ArrayElement<ContainerElement17> third = GetThirdChildren();
            if (third != null)
            {
                int count3 = third.Count;
                try
                {
                    thirdChildren.SetVisitor(GetVisitor());
                    for (int k = 0; k < count3; k++)
                    {
                        ContainerElement17 child3 = third[k];
                        child3?.Accept(visitor);
                    }
                }
                finally
                {
                    thirdChildren.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure anywhere in the walk is handed to the visitor instead of being rethrown
            // here.
            visitor.ReportError(this, ex);
        }
        finally
        {
            // Runs on every path, including the early return, so each BeginElement call is matched
            // by EndElement.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetName16()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Nulls the three child-array fields after the base reset.
        firstChildren = null;
        secondChildren = null;
        thirdChildren = null;
    }
}
