/*
 * Node element that resolves the kinds of six keys and writes them to a ContentVisitor, on top of
 * the keys of AttributedElement2. Constructors bind it to an atom, to a document, or to another
 * element's document with an ownership mode. Accept visits the base keys first, then the values
 * from GetTitle, GetDescription, GetParent, GetNames, GetFirstChild and GetLastChild in that
 * order. It recurses into the parent and child elements. ResetElements clears the cached parent,
 * names and child references.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System.Collections.Generic;
using System.Diagnostics;
using System;

internal sealed partial class DocumentNode : AttributedElement2
{
    /// <summary>
    /// One of four cached references that ResetElements clears; all four are hidden from the
    /// debugger view.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DocumentNode
        parent
    ;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string>
        names
    ;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element
        firstChild
    ;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element
        lastChild
    ;

    public
        DocumentNode()
    {
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom and document pair, so a node built
    /// this way has been initialized.
    /// </summary>
    public
        DocumentNode(Atom atom, IndirectObject document)
        : this()
    {
        if (Initialize(atom, document) == false)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public
        DocumentNode(IndirectObject document)
        : this()
    {
        if (Initialize(document) == false)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Inherit leaves the ownership flag as the base class set it. Owned and Shared set it
    /// explicitly before the node is attached to the other element's document.
    /// </summary>
    public
        DocumentNode(
            Element
                element,
            CreateMode
                mode
                = CreateMode.Inherit)
        : this()
    {
        if (mode == CreateMode.Inherit)
        {
            // inherit . don't do anything
        }
        else if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        else if (mode == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }

        AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// Base keys come first, so the list follows the class hierarchy. Only two of the six keys that
    /// Accept writes are added here.
    /// </summary>
    internal override void CollectKeys(List<string> list)
    {
        // fill with our list of keys and then add ours
        base.CollectKeys(list);
        list.AddRange(new string[]
        {
            ManifestStrings.ResolveString(-42045496),
            ManifestStrings.ResolveString(-42071005)
        });
    }

    /// <summary>
    /// A nonzero base result wins. Otherwise the same six keys that Accept writes map to
    /// ElementFlags.Default, and any other name returns 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string name)
    {
        // assume this is our property
        ElementFlags tRetValue = base.GetKeyKind(name);
        if (tRetValue != 0)
        {
            return tRetValue;
        }

        if ((name == ManifestStrings.ResolveString(-42045466))
                || (name == ManifestStrings.ResolveString(-42045496))
                || (name == ManifestStrings.ResolveString(-42071005))
                || (name == ManifestStrings.ResolveString(-42018329))
                || (name == ManifestStrings.ResolveString(-42018322))
                || (name == ManifestStrings.ResolveString(-42072899)))
        {
            tRetValue = ElementFlags.Default;
        }

        return tRetValue;
    }

    public override void Accept(ContentVisitor writer)
    {
        try
        {
            // A visitor that returns false skips the node's content, though the finally block
            // below still ends the element.
            if (writer.BeginElement(this) == false)
            {
                return;
            }

            base.Accept(writer);

            // The visitor is held on the node for the rest of the visit and cleared in finally.
            SetVisitor(writer);
            writer.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                String
                    title;
                title = GetTitle();
                // The title is written only when it is non-null and differs from a fixed string.
                if ((ManifestStrings.ResolveString(-42018307) != title) && (title != null))
                {
                    writer.ProcessOperator(title);
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42045496));
            {
                String
                    description;
                description = GetDescription();
                // A missing description opens an empty block in its place.
                if (description == null)
                {
                    writer.BeginBlock();
                }

                if ((ManifestStrings.ResolveString(-42021118) != description) && (description != null))
                {
                    writer.ProcessOperator(description);
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42071005));
            {
                DocumentNode
                    parentNode;
                // Writing the parent calls Accept on it, which writes that parent's own parent, so
                // the whole ancestor chain is visited.
                parentNode = GetParent();
                if (parentNode == null)
                {
                    writer.BeginBlock();
                }

                if (parentNode != null)
                {
                    parentNode.Accept(writer);
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42018329));
            {
                IList<String>
                    nameList;
                nameList = GetNames();
                if (nameList != null)
                {
                    Int32
                        count;
                    Int32
                        index;
                    count = nameList.Count;
                    try
                    {
                        // The names element holds the current visitor only while the list is
                        // walked, and finally resets it even if an entry throws.
                        names.SetVisitor(GetVisitor());
                        for (index = 0;
                                index < count;
                                index++)
                        {
                            String
                                entry;
                            entry = nameList[index];
                        }
                    }
                    finally
                    {
                        names.SetVisitor(null);
                    }
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42018322));
            {
                Element
                    firstChildElement;
                // Each child is written through its own Accept, so its subtree is written inline
                // under this key.
                firstChildElement = GetFirstChild();
                if (firstChildElement != null)
                {
                    firstChildElement.Accept(writer);
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42072899));
            {
                Element
                    lastChildElement;
                lastChildElement = GetLastChild();
                if (lastChildElement != null)
                {
                    lastChildElement.Accept(writer);
                }
            }
        }
        catch (Exception ex)
        {
            // Log the error on the visitor.
            writer.ReportError(this, ex);
        }
        finally
        {
            // Runs even when BeginElement declined the node, so EndElement is called for every node
            // that Accept was called on.
            SetVisitor(null);
            writer.EndElement(this);
        }
    }

    /// <summary>
    /// Resets the base state first, then nulls the four cached references.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();

        parent = null;
        names = null;
        firstChild = null;
        lastChild = null;
    }
}
