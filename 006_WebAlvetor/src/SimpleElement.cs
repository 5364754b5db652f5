/*
 * Provides a CompositeElement5 that owns its atom by default. Its constructors initialize from an
 * atom or an owner object and throw ArgumentException on failure, or take another element's
 * document.
 */
using WebAlvetor.IG.Elements;

internal sealed class SimpleElement : CompositeElement5
{
    public SimpleElement()
    {
        SetOwnsAtom(true);
    }

    public SimpleElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
        : this()
    {
        if (!Initialize(atom, owner))
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public SimpleElement(IndirectObject owner)
        : this()
    {
        if (!Initialize(owner))
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    public SimpleElement(Element element, CreateMode mode = CreateMode.Default)
        : this()
    {
        // Clone and Link override the ownership set by the parameterless constructor; Default
        // keeps it.
        if (mode == CreateMode.Clone)
            SetOwnsAtom(true);
        if (mode == CreateMode.Link)
            SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
