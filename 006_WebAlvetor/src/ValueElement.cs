/*
 * Wraps a dictionary atom as an element, with typed access to named keys. Construction either
 * wraps an existing atom, wraps an indirect object, or starts empty and attaches another element's
 * document. Initialize rejects atoms that are not dictionaries. GetKeyKind sorts keys into Show
 * and ReadOnly groups after the base class has had its say. CreateGroupArray turns a key's value
 * into an array element, wrapping a single value in a new one-item array. ResetElements drops
 * every cached child element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ValueElement : WebAlvetor.IG.Elements.Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<SvgDocument> Items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected GroupElement20<SvgDocument> Sequence;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ElementArray<WebAlvetor.IG.Elements.Element> Children;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DictElement<ArrayElement<AnnotatedElement>> Groups;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<NamedElement2> Tags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<SimpleElement3> Primary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<SimpleElement3> Secondary;

    /// <summary>
    /// Every constructor starts here, so a new element owns its atom unless CreateMode.Unowned
    /// later overrides this.
    /// </summary>
    public ValueElement()
    {
        SetOwnsAtom(true);
    }

    /// <summary>
    /// Throws ArgumentException when base initialization fails or the atom is not a dictionary.
    /// </summary>
    public ValueElement(Atom a, IndirectObject b) : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ValueElement(IndirectObject a) : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Only the document is taken from a, not its atom. CreateMode.Default keeps the ownership set
    /// by this().
    /// </summary>
    public ValueElement(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.Default) : this()
    {
        if (b == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (b == CreateMode.Unowned)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }

    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);
        // Appended after the base keys, so base keys come first in the list.
        a.AddRange(new string[] {
            ManifestStrings.ResolveString(-42045466),
            ManifestStrings.ResolveString(-42032802),
            ManifestStrings.ResolveString(-42032725),
            ManifestStrings.ResolveString(-42032712)});
    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags c = base.GetKeyKind(a);
        // A kind already decided by the base class wins; the local key lists only classify keys
        // the base does not know.
        if (c != ElementFlags.None)
        {
            return c;
        }
        // Seven keys map to Show and three to ReadOnly. Any other key stays None.
        if (a == ManifestStrings.ResolveString(-42045466)
            || a == ManifestStrings.ResolveString(-42072283)
            || a == ManifestStrings.ResolveString(-42032802)
            || a == ManifestStrings.ResolveString(-42032725)
            || a == ManifestStrings.ResolveString(-42032759)
            || a == ManifestStrings.ResolveString(-42032751)
            || a == ManifestStrings.ResolveString(-42032669))
        {
            c = ElementFlags.Show;
        }
        else if (a == ManifestStrings.ResolveString(-42032712)
            || a == ManifestStrings.ResolveString(-42032654)
            || a == ManifestStrings.ResolveString(-42070951))
        {
            c = ElementFlags.ReadOnly;
        }
        return c;
    }

    public string GetName7()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), a);
    }

    public int? GetIndex()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42032759));
    }

    public void SetIndex(int? a)
    {
        SetIntValue(ManifestStrings.ResolveString(-42032759), a);
    }

    /// <summary>
    /// a is the key's raw value, and e must be the key name as a string or the cast throws. b is
    /// not read. A null value, or one that does not resolve, gives null.
    /// </summary>
    private WebAlvetor.IG.Elements.Element CreateGroupArray(Atom a, IndirectObject b, object e)
    {
        if (a == null)
        {
            return null;
        }
        string g = (string)e;
        Atom i = GetDocument().ResolveAtom(a);
        if (i == null)
        {
            return null;
        }
        ArrayAtom m = i as ArrayAtom;
        // The visitor is told only when the value resolves to an array. A direct array passes
        // null, because a is not a ReferenceAtom2.
        if (GetVisitor() != null && m != null)
        {
            GetVisitor().ProcessResource(a as ReferenceAtom2);
        }
        DeferredAssignment p = null;
        // A single value, such as a reference to one dictionary, becomes a new array that holds
        // the original atom a. The DeferredAssignment keeps the dictionary, key and new array
        // together with the element.
        if (m == null)
        {
            m = new ArrayAtom();
            m.Append(a);
            p = new DeferredAssignment(GetDictionary(), g, m);
        }
        ArrayElement<AnnotatedElement> r = new ArrayElement<AnnotatedElement>(m, GetDocument());
        r.SetRevision(p);
        ArrayElement<AnnotatedElement> s = r;
        // The factory is created on first use and stored in a static field. Every later call, from
        // any instance, reuses it.
        var t = DogCache.PrimaryDog;
        if (t == null)
        {
            t = new WebAlvetor.IG.Elements.Element.ElementFactory(global::ElementFactory.CreateStyledElement);
            DogCache.PrimaryDog = t;
        }
        s.SetContainer(t);
        return r;
    }

    private static class DogCache
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory PrimaryDog;
        public static WebAlvetor.IG.Elements.Element.ElementFactory SecondaryDog;
        public static WebAlvetor.IG.Elements.Element.ElementFactory TertiaryDog;
    }

    /// <summary>
    /// Clears every cached child element after the base reset, so none of them outlive it.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        Items = null;
        Sequence = null;
        Children = null;
        Owner = null;
        Groups = null;
        Tags = null;
        Primary = null;
        Secondary = null;
    }
}
