/*
 * Holds a dictionary-backed element with an identifier, a label and a MetadataElement child.
 * CollectKeys adds the label and metadata keys to the base list. GetKeyKind marks the identifier
 * and the label as Version10 and the metadata key as Version20. Accept reports the identifier and
 * calls BeginBlock when the label has one particular value while no metadata child exists. It then
 * passes the visitor to the metadata child when one is present. The class is not sealed, so
 * subclasses inherit this walk.
 */
using System;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
using System.Diagnostics;
using System.Collections.Generic;

internal partial class DataElement3 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MetadataElement Body;

    public DataElement3()
    {
    }
    
    /// <summary>
    /// Throws ArgumentException when Initialize returns false.
    /// </summary>
    public DataElement3(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public DataElement3(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Modes other than Owned or Borrowed leave atom ownership unchanged before the document is
    /// attached.
    /// </summary>
    public DataElement3(Element element, CreateMode mode = default) : this()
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

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // Initialize succeeds only if the base load succeeds and the atom is a dictionary.
        if (!(base.Initialize(atom, document) && GetAtom() is DictAtom))
        {
            return false;
        }
        return true;
    }

    internal override void CollectKeys(List<string> keys)
    {
        // The base keys come first, followed by the two keys added here, in that order.
        base.CollectKeys(keys);
        keys.AddRange(new string[] {ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42024309)});
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // A nonzero base kind is returned as is, and unknown keys give 0.
        var kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42045466))
        {
            kind = ElementFlags.Version10;
        }
        else if (key == ManifestStrings.ResolveString(-42070989))
        {
            kind = ElementFlags.Version10;
        }
        else if (key == ManifestStrings.ResolveString(-42024309))
        {
            kind = ElementFlags.Version20;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // A false from BeginElement still leads to EndElement through the finally block.
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string identifier = GetIdentifier();
            // A null identifier and one particular resolved string are not reported.
            if (identifier != ManifestStrings.ResolveString(-42024316) && (identifier != null))
            {
                visitor.ProcessOperator(identifier);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string label = GetLabel();
            // Both keys are entered before either value is examined, so the BeginBlock call below
            // happens while the metadata key is current.
            visitor.BeginKey(ManifestStrings.ResolveString(-42024309));
            MetadataElement metadata = GetMetadata();
            // For example, with that label value and a metadata child present, no BeginBlock is
            // called and the child is visited instead. With a different label and no child,
            // nothing is emitted for these keys.
            if (label == ManifestStrings.ResolveString(-42024303) && (metadata == null))
            {
                visitor.BeginBlock();
            }

            if (metadata != null)
            {
                metadata.Accept(visitor);
            }

            return;
        }
        catch (Exception ex)
        {
            // Exceptions end the walk at the failing step and are reported with this element
            // instead of propagating.
            visitor.ReportError(this, ex);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetIdentifier()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetIdentifier(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetLabel()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetLabel(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }
    
    /// <summary>
    /// Holds one ElementFactory reference that every DataElement3 shares. As a static field it
    /// starts null until assigned.
    /// </summary>
    private static class SharedDefaults
    {
        public static Element.ElementFactory Instance;
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops the Body reference after the base reset.
        Body = null;
    }
}
