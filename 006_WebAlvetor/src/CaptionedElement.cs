/*
 * Models a dictionary-backed element that carries a caption string and a body name and replays
 * them to a ContentVisitor. An instance is either loaded from an existing atom or indirect object,
 * failing with ArgumentException when loading is rejected, or created empty inside an owner's
 * document. CollectKeys and GetKeyKind tell the base element which keys belong to this type and
 * how to treat them. Accept visits those keys in a fixed order between BeginElement and
 * EndElement.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

internal sealed partial class CaptionedElement : Element
{
    /// <summary>
    /// Cached child element; ResetElements sets it back to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected Element innerElement = null;

    public CaptionedElement() : 
            base()
    {
    }

    /// <summary>
    /// Wraps an existing atom. Throws ArgumentException when Initialize rejects it, so a constructed
    /// instance is never left half-loaded.
    /// </summary>
    public CaptionedElement(Atom atom, IndirectObject source)
        : this()
    {
        if (!Initialize( atom, source ))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Loads from an indirect object alone and throws ArgumentException when Initialize returns
    /// false.
    /// </summary>
    public CaptionedElement(IndirectObject source)
        : this()
    {
        if (!Initialize( source ))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Append leaves atom ownership as the base constructor set it, Prepend marks the atom as owned
    /// and Merge as not owned. The owner must be non-null because its document is read to attach
    /// this element.
    /// </summary>
    public CaptionedElement(Element owner, CreateMode where = CreateMode.Append)
        : this()
    {
        if (where == CreateMode.Prepend)
        {
            SetOwnsAtom( true );
        }
        if (where == CreateMode.Merge)
        {
            SetOwnsAtom( false );
        }
        AttachDocument( owner.GetDocument() );
    }

    public override bool Initialize(Atom atom, IndirectObject source)
    {
        // Loading succeeds only when the base accepts the atom and the resulting atom is a
        // dictionary, so the key getters below work on a dictionary.
        return base.Initialize( atom, source ) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> what)
    {
        // Base keys come first, so this type's single key is appended after them.
        base.CollectKeys( what );
        what.AddRange( new string[]{ ManifestStrings.ResolveString(-42070798) } );
    }

    public override ElementFlags GetKeyKind(string tag)
    {
        ElementFlags o = base.GetKeyKind( tag );
        // A classification from the base wins; only keys the base ignores are checked here, and
        // any other key stays Ignore.
        if (o != ElementFlags.Ignore)
        {
            return o;
        }
        if (tag == ManifestStrings.ResolveString(-42045466)
            || tag == ManifestStrings.ResolveString(-42070798)
            || tag == ManifestStrings.ResolveString(-42067397))
        {
            o = ElementFlags.NoNewline1InHtml;
        }
        return o;
    }

    public override void Accept(ContentVisitor out_doc)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement is called even when the
            // visitor declines the element.
            if (!out_doc.BeginElement( this ))
            {
                return;
            }
            base.Accept( out_doc );
            SetVisitor( out_doc );
            out_doc.BeginKey( ManifestStrings.ResolveString(-42045466) );
            string href = GetCaption();
            // Null captions and one specific resolved value are skipped, so only other captions
            // reach ProcessOperator.
            if (href != ManifestStrings.ResolveString(-42022812) && href != null)
            {
                out_doc.ProcessOperator( href );
            }
            out_doc.BeginKey( ManifestStrings.ResolveString(-42070798) );
            if (GetBody() == null)
            {
                out_doc.BeginBlock();
            }
            out_doc.BeginKey( ManifestStrings.ResolveString(-42067397) );
            Element old_doc = GetLinkedElement();
            // A linked element is reported as a resource reference only when one exists and a
            // visitor is set.
            if (old_doc != null && GetVisitor() != null)
            {
                GetVisitor().ProcessResource( old_doc.GetReference() );
            }
        }
        catch (System.Exception ex)
        {
            // Exceptions are handed to the visitor and not rethrown, so a failure here does not
            // escape Accept.
            out_doc.ReportError( this, ex );
        }
        finally
        {
            SetVisitor( null );
            out_doc.EndElement( this );
        }
    }

    public string GetCaption()
    {
        return this.GetStringValue( ManifestStrings.ResolveString(-42045466) );
    }

    public void SetCaption(string value)
    {
        this.SetStringValue( ManifestStrings.ResolveString(-42045466), value );
    }

    public string GetBody()
    {
        return this.GetNameValue( ManifestStrings.ResolveString(-42070798) );
    }

    public void SetBody(string value)
    {
        this.SetNameValue( ManifestStrings.ResolveString(-42070798), value );
    }

    public override void ResetElements()
    {
        base.ResetElements();
        innerElement = null;
    }
}
