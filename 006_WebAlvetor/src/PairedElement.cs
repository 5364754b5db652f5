/*
 * Wraps a dictionary atom holding two named-text entries, classifying both keys as simple and
 * walking them for a content visitor. Construction either binds an atom, throwing
 * ArgumentException when Initialize rejects it (for example when the atom isn't a dictionary), or
 * attaches to another element's document. Accept opens the element, visits the base content, then
 * begins each key in turn and visits its entry when present, and closes the element in a finally
 * block.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class PairedElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NamedTextElement StartElement;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NamedTextElement EndElement;


    public PairedElement()
    {
    }
    public PairedElement(Atom a, IndirectObject b)
        : this()
    {
        if(!Initialize(a, b))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));

    }

    public PairedElement(IndirectObject a)
        : this()
    {
        if(!Initialize(a))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));

    }

    /// <summary>
    /// Only the source element's document is taken; DeepClone marks the atom as owned, ShallowClone
    /// as not owned, and any other mode leaves ownership as the base set it.
    /// </summary>
    public PairedElement(Element a, CreateMode b = default)
        : this()
    {
        if(b == CreateMode.DeepClone)
            SetOwnsAtom(true);

        if(b == CreateMode.ShallowClone)
            SetOwnsAtom(false);

        AttachDocument(a.GetDocument());

    }

    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) 
            && GetAtom() is DictAtom; 
    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);

        if(b != ElementFlags.None)
            return b;

        // Both recognised keys map to Simple; a key matching neither, and not classified by the
        // base, returns None.
        if(!(a == ManifestStrings.ResolveString(-42055399)) && !(a == ManifestStrings.ResolveString(-42055011)))
            return ElementFlags.None; 

        if(a == ManifestStrings.ResolveString(-42055011)) 
            return ElementFlags.Simple; 

        if(a == ManifestStrings.ResolveString(-42055399)) 
            return ElementFlags.Simple; 

        return ElementFlags.None; 
    }


    public override void Accept(ContentVisitor a)
    {
        try
        {
            // Returning here still runs the finally block, so the visitor is detached and
            // EndElement is called even when BeginElement declines the element.
            if(!a.BeginElement(this))
                return;

            base.Accept(a);

            SetVisitor(a); 

            a.BeginKey(ManifestStrings.ResolveString(-42055011)); 

            // An absent entry emits nothing beyond its key, so the visitor sees both keys whether
            // or not they hold values.
            NamedTextElement element = GetStartElement();

            if(element != null)
                element.Accept(a);


            a.BeginKey(ManifestStrings.ResolveString(-42055399)); 

            NamedTextElement element2 = GetEndElement();

            if(element2 != null)
                element2.Accept(a);


        }
        catch(Exception ex)
        {
            // Exceptions go to the visitor's ReportError instead of propagating to the caller.
            a.ReportError(this, ex); 
        }
        finally
        {
            SetVisitor(null); 
            a.EndElement(this); 
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();

        StartElement = null;
        EndElement = null;
    }

    private static class CachedDefault
    {
        public static Element.ElementFactory DefaultValue; 

    }
}
