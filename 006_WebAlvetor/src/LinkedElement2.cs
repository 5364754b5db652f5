/*
 * Keeps an element in its own StreamObject. AttachDocument builds a new StreamObject from the
 * given document's ObjectSoup, and Initialize accepts only such an owning document. Key lookups go
 * to the base class first, then to the scope element returned by GetBindingElement, and only then
 * to the five own keys, which are all Version10. Accept visits the scope, an identifier, a target,
 * a first child, an index and a second child, in that order. It calls BeginBlock once for each of
 * the scope, identifier, target or first child that is missing.
 */
using System;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
using System.Diagnostics;
using System.Collections.Generic;

internal sealed partial class LinkedElement2 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element FirstChild;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element SecondChild;

    public LinkedElement2()
    {
        // New instances own their atom by default, and of these constructors only
        // CreateMode.Borrowed turns this off.
        SetOwnsAtom(true);
    }

    public LinkedElement2(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public LinkedElement2(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// The source element contributes only its document, and through the AttachDocument override
    /// below only that document's ObjectSoup.
    /// </summary>
    public LinkedElement2(Element element, CreateMode mode = default) : this()
    {
        switch (mode)
        {
            case CreateMode.Owned:
                SetOwnsAtom(true);
                break;
            case CreateMode.Borrowed:
                SetOwnsAtom(false);
                break;
        }
        AttachDocument(element.GetDocument());
    }

    protected override void AttachDocument(IndirectObject document)
    {
        // The passed document is used only for its ObjectSoup, and each call creates a fresh
        // StreamObject.
        Initialize(new StreamObject(document.ObjectSoup));
    }

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // The check is on the owning document, which must be a StreamObject, rather than on the
        // atom type.
        if (!(base.Initialize(atom, document) && GetOwningDocument() is StreamObject))
        {
            return false;
        }

        return true;
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        // Adds the identifier, target and first-child keys after the base keys.
        keys.AddRange(new string[] {ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42073089), ManifestStrings.ResolveString(-42073296)});
    }

    public override ElementFlags GetKeyKind(string key)
    {
        var kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        // A kind from the scope element is used before this class's own keys, so the scope decides
        // for any key the base leaves at 0.
        TypedArrayElement scope = GetScope();
        if (scope != null)
        {
            kind = scope.GetKeyKind(key);
            if (kind != 0)
            {
                return kind;
            }
        }

        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42073089)
            || key == ManifestStrings.ResolveString(-42073296)
            || key == ManifestStrings.ResolveString(-42073138)
            || key == ManifestStrings.ResolveString(-42073126))
        {
            kind = ElementFlags.Version10;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            SetVisitor(visitor);
            TypedArrayElement scope = GetScope();
            if (scope != null)
            {
                scope.Accept(visitor);
            }

            // A missing scope triggers one BeginBlock before the first key is entered.
            if (scope == null)
            {
                visitor.BeginBlock();
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string identifier = GetIdentifier();
            // A null identifier gives a BeginBlock. A non-null one is passed on unless it equals
            // one resolved string.
            if (identifier == null)
            {
                visitor.BeginBlock();
            }

            if (identifier != ManifestStrings.ResolveString(-42073132) && (identifier != null))
            {
                visitor.ProcessOperator(identifier);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42073089));
            // Only the presence of the target matters here, and its text is not passed to the
            // visitor.
            if (GetTarget() == null)
            {
                visitor.BeginBlock();
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42073296));
            // The first child either receives the visitor or, when it is null, causes a
            // BeginBlock, but never both.
            Element first = GetFirstChild();
            if (first == null)
            {
                visitor.BeginBlock();
            }

            if (first != null)
            {
                first.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42073138));
            // The index is read under its key, and the value is not passed on.
            GetIndex();
            visitor.BeginKey(ManifestStrings.ResolveString(-42073126));
            Element second = GetSecondChild();
            // When the second child wraps a NameAtom, its Text is read into a discard before the
            // child is visited.
            if (second != null && second.GetAtom() is NameAtom)
            {
                var _ = (second.GetAtom() as NameAtom).Text;
            }

            if (second != null && second != null)
            {
                second.Accept(visitor);
            }

            return;
        }
        catch (Exception ex)
        {
            // An exception stops the walk at the failing step and is reported with this element,
            // and the finally block still ends the element.
            visitor.ReportError(this, ex);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public TypedArrayElement GetScope()
    {
        // The scope is whatever GetBindingElement returns. A null result means there is none, and
        // Accept and GetKeyKind then skip it.
        return GetBindingElement();
    }

    public string GetIdentifier()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetIdentifier(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetTarget()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42073089));
    }

    public void SetTarget(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42073089), value);
    }

    public int? GetIndex()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42073138));
    }

    public void SetIndex(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42073138), value);
    }
    
    /// <summary>
    /// Holds a static factory reference that every LinkedElement2 shares, null until assigned.
    /// </summary>
    private static class ElementDefaults
    {
        public static Element.ElementFactory Instance;
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Clears both child references after the base reset.
        FirstChild = null;
        SecondChild = null;
    }
}
