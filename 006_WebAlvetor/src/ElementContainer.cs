/*
 * Wraps a dictionary atom as an element with eleven keyed members, each held in its own field. A
 * container is either initialized over an atom or indirect object, rejecting anything that is not
 * a dictionary, or attached to another element's document. GetKeyKind reports the kind of each of
 * the eleven keys. Accept walks the same keys in the same order and hands each present member to
 * the visitor. ResetElements clears all the member fields.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementContainer : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// Each field below holds the member for one key, in the order Accept visits them;
    /// ResetElements sets all eleven back to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<WebAlvetor.IG.Elements.Element> BaseElement;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<AppearanceStream> Descriptors;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<ContentElement4> Headers;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<StyleRule> PrimaryLink;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<StyleRule> SecondaryLink;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<GroupElement17> PrimaryDict;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<GroupElement17> SecondaryDict;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<SimpleElement3> TagItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<EmbeddedSlideShow> Extras;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<GroupElement> Entries;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<TypedArrayElement> Footer;

    #region Constructors

    public ElementContainer() : base() {}

    public ElementContainer(Atom atom, IndirectObject obj) : this()
    {
        // Initialize fails when the atom is not a dictionary, so a container is never built over any
        // other atom type.
        if (!Initialize(atom, obj))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    /// <summary>
    /// Throws ArgumentException when the base's single-argument Initialize reports failure.
    /// </summary>
    public ElementContainer(IndirectObject obj) : this()
    {
        if (!Initialize(obj))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// Default mode leaves atom ownership as the base set it; Owned and Shared set it explicitly.
    /// Only the element's document is taken, not the element itself, so a null element fails at
    /// GetDocument.
    /// </summary>
    public ElementContainer(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
            SetOwnsAtom(true);
        if (mode == CreateMode.Shared)
            SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Short-circuits, so the atom type is checked only after base initialization succeeds. The
    /// check uses the atom the base stored rather than the argument.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject obj)
    {
        return
            base.Initialize(atom, obj) &&
            GetAtom() is DictAtom;
    }

    /// <summary>
    /// Gets the kind of entry stored under the specified key.
    /// </summary>
    /// <param name="key">The key to check for</param>
    /// <returns>The kind of the entry</returns>
    public override ElementFlags GetKeyKind(string key)
    {
        // A kind the base class reports takes precedence over the table below.
        ElementFlags result = base.GetKeyKind(key);
        if (result != ElementFlags.None) return result;
        // A null key, or a key not in the list, falls through and returns None, the base's result.
        // Six keys are references, and the key Accept visits for Extras yields Simple | Embedded.
        if (key != null)
        {
            if (key == ManifestStrings.ResolveString(-42073821))
                result = ElementFlags.Element;
            else if (key == ManifestStrings.ResolveString(-42070976) ||
                     key == ManifestStrings.ResolveString(-42070255) ||
                     key == ManifestStrings.ResolveString(-42074039) ||
                     key == ManifestStrings.ResolveString(-42023943) ||
                     key == ManifestStrings.ResolveString(-42016898) ||
                     key == ManifestStrings.ResolveString(-42016908))
                result = ElementFlags.Reference;
            else if (key == ManifestStrings.ResolveString(-42016957))
                result = ElementFlags.Simple;
            else if (key == ManifestStrings.ResolveString(-42016937))
                result = ElementFlags.Simple | ElementFlags.Embedded;
            else if (key == ManifestStrings.ResolveString(-42016919))
                result = ElementFlags.Array;
            else if (key == ManifestStrings.ResolveString(-42016848))
                result = ElementFlags.TypedArray;
        }
        return result;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // When BeginElement declines, the return still runs the finally block, so
            // SetVisitor(null) and EndElement are called even for an element that was never begun.
            if (!visitor.BeginElement(this)) return;

            base.Accept(visitor);
            // The visitor is held on the element only for the duration of the walk and is cleared
            // in finally.
            SetVisitor(visitor);

            // Every key is announced with BeginKey even when its getter returns null, so the
            // visitor sees all eleven keys in the order GetKeyKind lists them.
            visitor.BeginKey(ManifestStrings.ResolveString(-42073821));
            GroupElement20<WebAlvetor.IG.Elements.Element> baseElement = GetBaseElement();
            if (baseElement != null) baseElement.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42070976));
            GroupElement20<AppearanceStream> descriptors = GetDescriptors();
            if (descriptors != null) descriptors.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42070255));
            GroupElement20<ContentElement4> headers = GetHeaders();
            if (headers != null) headers.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42074039));
            GroupElement20<StyleRule> primaryLink = GetPrimaryLink();
            if (primaryLink != null) primaryLink.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42023943));
            GroupElement20<StyleRule> secondaryLink = GetSecondaryLink();
            if (secondaryLink != null) secondaryLink.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42016898));
            GroupElement20<GroupElement17> primaryDict = GetPrimaryDict();
            if (primaryDict != null) primaryDict.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42016908));
            GroupElement20<GroupElement17> secondaryDict = GetSecondaryDict();
            if (secondaryDict != null) secondaryDict.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42016957));
            GroupElement20<SimpleElement3> tagItem = GetTagItem();
            if (tagItem != null) tagItem.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42016937));
            GroupElement20<EmbeddedSlideShow> extras = GetExtras();
            if (extras != null) extras.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42016919));
            GroupElement20<GroupElement> entries = GetEntries();
            if (entries != null) entries.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42016848));
            GroupElement20<TypedArrayElement> footer = GetFooter();
            if (footer != null) footer.Accept(visitor);
            return;
        }
        catch (Exception e)
        {
            // Any exception, from the visitor or from a member, is reported rather than rethrown,
            // and the remaining keys are skipped.
            visitor.ReportError(this, e);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public override void ResetElements()
    {
        // The base reset runs first, then each per-key field is nulled.
        base.ResetElements();

        BaseElement = null;
        Descriptors = null;
        Headers = null;
        PrimaryLink = null;
        SecondaryLink = null;
        PrimaryDict = null;
        SecondaryDict = null;
        TagItem = null;
        Extras = null;
        Entries = null;
        Footer = null;
    }
    #endregion // Public Methods

    private static class StaticFields
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory SharedDefault;
    }
}
