/*
 * Models a dictionary-backed element with a title string, a subtitle name, two operands that may
 * be numbers or strings, and a link to a further ChainedElement. It is constructed the same way as
 * the other element types: loaded from an atom or indirect object, throwing ArgumentException on
 * rejection, or created empty in an owner's document. The operand getters load lazily from the
 * dictionary and cache their results in fields that ResetElements clears. Accept visits the keys
 * in a fixed order and then recurses into the next link with the same visitor, so a whole chain is
 * walked inside this element's BeginElement and EndElement calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ChainedElement : Element
{
    /// <summary>
    /// Built lazily by GetFirstOperand; null means either not loaded yet or not a number or string.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected Element firstOperand = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected Element secondOperand = null;
    /// <summary>
    /// Next element in the chain, cleared by ResetElements.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected ChainedElement nextLink = null;

    public ChainedElement() : 
            base()
    {
    }

    public ChainedElement(Atom atom, IndirectObject source)
        : this()
    {
        if (!Initialize( atom, source ))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ChainedElement(IndirectObject source)
        : this()
    {
        if (!Initialize( source ))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public ChainedElement(Element owner, CreateMode where = CreateMode.Append)
        : this()
    {
        // With Append the ownership flag keeps the base constructor's value; Prepend and Merge set
        // it explicitly.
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
        // Rejects any atom that does not end up as a dictionary, since every accessor reads
        // dictionary keys.
        return base.Initialize( atom, source ) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> what)
    {
        base.CollectKeys( what );
        what.AddRange( new string[]{ ManifestStrings.ResolveString(-42055027), ManifestStrings.ResolveString(-42059125), ManifestStrings.ResolveString(-42071027), ManifestStrings.ResolveString(-42067397) } );
    }

    public override ElementFlags GetKeyKind(string tag)
    {
        ElementFlags o = base.GetKeyKind( tag );
        if (o != ElementFlags.Ignore)
        {
            return o;
        }
        // Five keys are marked PruneWhenError, including the key opened before the next link,
        // which CollectKeys does not list. Any key the base ignores that is not among them remains
        // Ignore.
        if (tag == ManifestStrings.ResolveString(-42055027)
            || tag == ManifestStrings.ResolveString(-42059125)
            || tag == ManifestStrings.ResolveString(-42071027)
            || tag == ManifestStrings.ResolveString(-42067397)
            || tag == ManifestStrings.ResolveString(-42055035))
        {
            o = ElementFlags.PruneWhenError;
        }
        return o;
    }

    public override void Accept(ContentVisitor out_doc)
    {
        try
        {
            // A return here still runs finally, so EndElement is called for every BeginElement
            // call.
            if (!out_doc.BeginElement( this ))
            {
                return;
            }
            base.Accept( out_doc );
            SetVisitor( out_doc );
            out_doc.BeginKey( ManifestStrings.ResolveString(-42055027) );
            string print = GetTitle();
            if (print == null)
            {
                out_doc.BeginBlock();
            }
            // A null title opens a block above instead; two specific resolved values are also kept
            // from ProcessOperator.
            if (print != ManifestStrings.ResolveString(-42071027) && print != ManifestStrings.ResolveString(-42070798) && print != null)
            {
                out_doc.ProcessOperator( print );
            }
            out_doc.BeginKey( ManifestStrings.ResolveString(-42059125) );
            GetSubtitle();
            out_doc.BeginKey( ManifestStrings.ResolveString(-42071027) );
            // An operand is null when its entry is absent or resolves to something other than a
            // number or string, and such an operand is skipped.
            Element componentr = GetFirstOperand();
            if (componentr != null && componentr.GetAtom() is NumberAtom)
            {
                _ = ((NumberAtom)(object)componentr.GetAtom()).IntValue;
            }
            if (componentr != null && componentr.GetAtom() is StringAtom)
            {
                _ = ((StringAtom)(object)componentr.GetAtom()).Text;
            }
            out_doc.BeginKey( ManifestStrings.ResolveString(-42067397) );
            Element componentg = GetSecondOperand();
            if (componentg != null && componentg.GetAtom() is NumberAtom)
            {
                _ = ((NumberAtom)(object)componentg.GetAtom()).IntValue;
            }
            if (componentg != null && componentg.GetAtom() is StringAtom)
            {
                _ = ((StringAtom)(object)componentg.GetAtom()).Text;
            }
            out_doc.BeginKey( ManifestStrings.ResolveString(-42055035) );
            ChainedElement componentb = GetNextLink();
            // The next link is visited recursively with the same visitor, and it sets and clears
            // its own visitor in its own finally block.
            if (componentb != null)
            {
                componentb.Accept( out_doc );
            }
        }
        catch (System.Exception ex)
        {
            // Errors are reported to the visitor rather than propagated, so EndElement still runs
            // for this element.
            out_doc.ReportError( this, ex );
        }
        finally
        {
            SetVisitor( null );
            out_doc.EndElement( this );
        }
    }

    public string GetTitle()
    {
        return this.GetStringValue( ManifestStrings.ResolveString(-42055027) );
    }

    public void SetTitle(string value)
    {
        this.SetStringValue( ManifestStrings.ResolveString(-42055027), value );
    }

    public string GetSubtitle()
    {
        return this.GetNameValue( ManifestStrings.ResolveString(-42059125) );
    }

    public void SetSubtitle(string value)
    {
        this.SetNameValue( ManifestStrings.ResolveString(-42059125), value );
    }

    public Element GetFirstOperand()
    {
        if (firstOperand == null)
        {
            // The raw entry is resolved through the document so an indirect reference is followed
            // before its type is checked, but the new Element wraps the unresolved entry. For
            // example, an entry resolving to a number yields an Element, while one resolving to a
            // dictionary leaves the field null, and the lookup repeats on the next call.
            Atom atom = GetDictionary()[ ManifestStrings.ResolveString( -42071027 )];
            Atom linked = GetDocument().ResolveAtom( atom );
            if (linked != null)
            {
                if (linked is NumberAtom)
                {
                    firstOperand = new Element( atom , GetDocument() );
                }
                else if (linked is StringAtom)
                {
                    firstOperand = new Element( atom , GetDocument() );
                }
            }
        }
        return firstOperand;
    }

    public Element GetSecondOperand()
    {
        if (secondOperand == null)
        {
            // Same lazy rule as GetFirstOperand, applied to the second operand's key.
            Atom atom = GetDictionary()[ ManifestStrings.ResolveString( -42067397 )];
            Atom linked = GetDocument().ResolveAtom( atom );
            if (linked != null)
            {
                if (linked is NumberAtom)
                {
                    secondOperand = new Element( atom , GetDocument() );
                }
                else if (linked is StringAtom)
                {
                    secondOperand = new Element( atom , GetDocument() );
                }
            }
        }
        return secondOperand;
    }

    public override void ResetElements()
    {
        // Clearing the caches makes the getters reread the dictionary on their next call.
        base.ResetElements();
        firstOperand = null;
        secondOperand = null;
        nextLink = null;
    }

    private static class Defaults
    {
        /// <summary>
        /// Static, so shared by all ChainedElement instances.
        /// </summary>
        public static Element.ElementFactory Template;
    }
}
