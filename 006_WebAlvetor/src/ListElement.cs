/*
 * Dictionary-backed element holding an array of AnnotationElement2 items and a next element, which
 * Accept visits in that order. The next element's Accept runs inside this one, so following that
 * link recurses. CollectKeys and GetKeyKind report the keys, and answers from the base class take
 * precedence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ListElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<AnnotationElement2> Items;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Next;

    public ListElement()
    {
    }

    public ListElement(Atom A_0, IndirectObject A_1) : this()
    {
        if (!this.Initialize(A_0, A_1))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ListElement(IndirectObject A_0) : this()
    {
        if (!this.Initialize(A_0))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public ListElement(Element A_0, CreateMode A_1 = CreateMode.Default) : this()
    {
        if (A_1 == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (A_1 == CreateMode.Shared)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(A_0.GetDocument());
    }

    public override bool Initialize(Atom A_0, IndirectObject A_1)
    {
        // Only a DictAtom passes; any other atom makes the constructor that takes an Atom throw
        // ArgumentException.
        return base.Initialize(A_0, A_1) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> A_0)
    {
        base.CollectKeys(A_0);
        // Only the items key is listed here. GetKeyKind also accepts the key that Accept uses for
        // the next element.
        A_0.AddRange(new string[]{ManifestStrings.ResolveString(-42023943)});
    }

    public override ElementFlags GetKeyKind(string A_0)
    {
        // Base flags win. Only a zero result falls through to this class's two keys, and an
        // unknown key returns 0.
        ElementFlags result = base.GetKeyKind(A_0);
        if (result != 0)
        {
            return result;
        }
        if (A_0 == ManifestStrings.ResolveString(-42023943))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42008872))
        {
            return ElementFlags.Known;
        }
        return result;
    }

    public override void Accept(ContentVisitor A_0)
    {
        try
        {
            // The early return still runs the finally block, so EndElement follows every
            // BeginElement, whether accepted or not.
            if (!A_0.BeginElement(this))
            {
                return;
            }
            base.Accept(A_0);
            this.SetVisitor(A_0);
            A_0.BeginKey(ManifestStrings.ResolveString(-42023943));
            ArrayElement<AnnotationElement2> arrayElement = this.GetItems();
            // A missing items array is answered with BeginBlock, and the loop below is skipped.
            if (arrayElement == null)
            {
                A_0.BeginBlock();
            }
            if (arrayElement != null)
            {
                int count = arrayElement.Count;
                try
                {
                    // The visitor is set on the item array for the loop and cleared in finally,
                    // even if an item's Accept throws.
                    this.Items.SetVisitor(this.GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        AnnotationElement2 obj = arrayElement[i];
                        // Null slots are skipped.
                        if (obj != null)
                        {
                            obj.Accept(A_0);
                        }
                    }
                }
                finally
                {
                    this.Items.SetVisitor(null);
                }
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42008872));
            Element element = this.GetNext();
            // The next element is visited only if present. Unlike the items, its absence produces
            // no BeginBlock.
            if (element != null)
            {
                element.Accept(A_0);
            }
        }
        catch (Exception e)
        {
            // Exceptions are reported against this element, and the visitor is still cleared.
            A_0.ReportError(this, e);
        }
        finally
        {
            this.SetVisitor(null);
            A_0.EndElement(this);
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Clears the cached references after the base reset.
        this.Items = null;
        this.Next = null;
    }
}
