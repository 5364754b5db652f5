/*
 * Represents a dictionary-backed element with three single child values and one array of children,
 * and drives a visitor through them. Initialize accepts only a DictAtom, and GetKeyKind classifies
 * the four keys. Accept visits the children in the same order the keys are classified, reporting
 * exceptions to the visitor rather than throwing. ResetElements clears the four child fields
 * together with the base state.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementGroup3 : Element
{
    /// <summary>
    /// First single child, visited under the first key.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element firstChild;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element secondChild;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element thirdChild;
    /// <summary>
    /// Children array, visited last under the fourth key.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> children;

    public ElementGroup3()
    {
    }

    /// <summary>
    /// Throws ArgumentException when Initialize fails, including when the atom is not a DictAtom.
    /// </summary>
    public ElementGroup3(Atom atom, IndirectObject document)
        : this()
    {
        if (!this.Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ElementGroup3(IndirectObject document)
        : this()
    {
        if (!this.Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Default leaves ownership as the base sets it, while Owned and NotOwned set it explicitly.
    /// The element argument only supplies the document and must not be null.
    /// </summary>
    public ElementGroup3(Element element, CreateMode mode = CreateMode.Default)
        : this()
    {
        if (mode == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.NotOwned)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // The base must accept the atom first. Even when the base succeeds, a non-dictionary atom
        // makes this return false.
        return base.Initialize(atom, document) && this.GetAtom() is DictAtom;
    }

    /// <summary>
    /// A base classification other than None wins. Three of the keys are Known and the third one
    /// checked is Inheritable. Any other key falls through and returns None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None)
        {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42024050))
        {
            return ElementFlags.Known;
        }
        if (key == ManifestStrings.ResolveString(-42024037))
        {
            return ElementFlags.Known;
        }
        if (key == ManifestStrings.ResolveString(-42024041))
        {
            return ElementFlags.Inheritable;
        }
        if (key == ManifestStrings.ResolveString(-42071737))
        {
            return ElementFlags.Known;
        }
        return kind;
    }

    /// <summary>
    /// The try wraps the whole walk. If BeginElement declines the element, EndElement is still
    /// reached, and exceptions go to ReportError instead of propagating.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42024050));
            var first = this.GetFirstChild();
            if (first != null)
            {
                // When the child's atom is a StringAtom, its Text is read and discarded before the
                // child is visited. A null child is skipped by the null-conditional call.
                StringAtom firstText = first.GetAtom() as StringAtom;
                if (firstText != null)
                {
                    _ = firstText.Text;
                }
            }
            first?.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42024037));
            var second = this.GetSecondChild();
            if (second != null)
            {
                StringAtom secondText = second.GetAtom() as StringAtom;
                if (secondText != null)
                {
                    _ = secondText.Text;
                }
            }
            second?.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42024041));
            var third = this.GetThirdChild();
            if (third != null)
            {
                StringAtom thirdText = third.GetAtom() as StringAtom;
                if (thirdText != null)
                {
                    _ = thirdText.Text;
                }
            }
            third?.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42071737));
            int index;
            var items = this.GetChildren();
            if (items != null)
            {
                int count = items.Count;
                try
                {
                    // The array gets the visitor stored on this element by SetVisitor above, which
                    // is the one passed in. The finally clears it even if a child throws.
                    this.children.SetVisitor(this.GetVisitor());
                    for (index = 0; index < count; index++)
                    {
                        var item = items[index];
                        if (item != null)
                        {
                            item.Accept(visitor);
                        }
                    }
                }
                finally
                {
                    this.children.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// After the base reset, all four child fields are cleared too, so none of them keeps an
    /// element from before the reset.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        this.firstChild = null;
        this.secondChild = null;
        this.thirdChild = null;
        this.children = null;
    }

    /// <summary>
    /// Static holder for one Element.ElementFactory value, shared by all instances.
    /// </summary>
    private static class Defaults
    {
        public static Element.ElementFactory DefaultFactory;
    }
}
