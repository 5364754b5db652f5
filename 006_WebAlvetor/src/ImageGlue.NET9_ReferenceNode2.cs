/*
 * Element bound to a StreamObject document, with name, label, article and count keys and typed
 * accessors for three of them. Initialize succeeds only when the owning document is a
 * StreamObject, and AttachDocument builds one from the given document's ObjectSoup. Key kinds are
 * resolved by the base class, then by the binding container, then by this class. Accept writes the
 * container or an empty block, then the name, label, article and count keys.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System.Collections.Generic;
using System.Diagnostics;
using System;

internal sealed partial class ReferenceNode2 : Element
{
    /// <summary>
    /// Cached article reference, cleared by ResetElements.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArticleElement
        content
    ;

    /// <summary>
    /// New nodes own their atom unless a constructor below passes Shared.
    /// </summary>
    public
        ReferenceNode2()
    {
        SetOwnsAtom(true);
    }

    /// <summary>
    /// Throws ArgumentException when Initialize fails, which includes an owning document that is
    /// not a StreamObject.
    /// </summary>
    public
        ReferenceNode2(Atom atom, IndirectObject document)
        : this()
    {
        if (Initialize(atom, document) == false)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public
        ReferenceNode2(IndirectObject document)
        : this()
    {
        if (Initialize(document) == false)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Inherit keeps the owned state set by the parameterless constructor, so here it behaves like
    /// Owned.
    /// </summary>
    public
        ReferenceNode2(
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
    /// Only the ObjectSoup of the passed document is read; it is wrapped in a new StreamObject.
    /// </summary>
    protected override void AttachDocument(
        IndirectObject
            document)
    {
        Initialize(new StreamObject(document.ObjectSoup));
    }

    public override Boolean Initialize(Atom atom, IndirectObject document)
    {
        // && short-circuits, so the owning document is inspected only after base initialization
        // has succeeded.
        return (base.Initialize(atom, document) && (GetOwningDocument() is StreamObject));
    }

    internal override void CollectKeys(List<string> list)
    {
        // fill with our list of keys and then add ours
        base.CollectKeys(list);
        list.AddRange(new string[]
        {
            ManifestStrings.ResolveString(-42021577)
        });
    }

    /// <summary>
    /// The order sets precedence: a kind from the base class, and then one from the container, wins
    /// over the defaults below. Unknown names return 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string name)
    {
        // first check to see if the name is already known based on our known property names
        ElementFlags tRetValue = base.GetKeyKind(name);
        if (tRetValue != 0)
        {
            return tRetValue;
        }

        // second let's have the container check it for its properties
        TypedArrayElement container = GetContainer();
        if (container != null)
        {
            tRetValue = container.GetKeyKind(name);
            if (tRetValue != 0)
            {
                return tRetValue;
            }
        }

        if ((name == ManifestStrings.ResolveString(-42045466))
                || (name == ManifestStrings.ResolveString(-42070989))
                || (name == ManifestStrings.ResolveString(-42012638)))
        {
            tRetValue = ElementFlags.Default;
        }
        else if (name == ManifestStrings.ResolveString(-42021577))
        {
            // The count key, the same one GetCount and SetCount use, is typed as an integer. It is
            // also the only key that CollectKeys adds.
            tRetValue = ElementFlags.Integer;
        }

        return tRetValue;
    }

    public override void Accept(ContentVisitor writer)
    {
        try
        {
            if (writer.BeginElement(this) == false)
            {
                return;
            }

            base.Accept(writer);

            SetVisitor(writer);

            TypedArrayElement
                container;
            container = GetContainer();
            if (container != null)
            {
                container.Accept(writer);
            }

            // Without a container, an empty block is written in its place.
            if (container == null)
            {
                writer.BeginBlock();
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                String
                    name;
                name = GetName33();
                // The name is written only when it is non-null and differs from a fixed string.
                if ((ManifestStrings.ResolveString(-42022099) != name) && (name != null))
                {
                    writer.ProcessOperator(name);
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42070989));
            GetLabel();

            writer.BeginKey(ManifestStrings.ResolveString(-42012638));
            {
                ArticleElement
                    article;
                article = GetArticle();
                if (article != null)
                {
                    article.Accept(writer);
                }
            }

            writer.BeginKey(ManifestStrings.ResolveString(-42021577));
            GetCount();
        }
        catch (Exception ex)
        {
            // Log the error on the visitor.
            writer.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            writer.EndElement(this);
        }
    }

    /// <summary>
    /// The container is the binding element supplied by the base class.
    /// </summary>
    public
        TypedArrayElement
        GetContainer()
    {
        return
            GetBindingElement();
    }

    public
        string
        GetName33()
    {
        return
            GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public
        void
        SetName(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public
        string
        GetLabel()
    {
        return
            GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public
        void
        SetLabel(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public
        Int32?
        GetCount()
    {
        return
            GetIntValue(ManifestStrings.ResolveString(-42021577));
    }

    public
        void
        SetCount(Int32? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42021577), value);
    }

    /// <summary>
    /// Clears the cached article after the base reset.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();

        content = null;
    }
}
