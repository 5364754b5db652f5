/*
 * Annotation2 subclass owning a ValueListElement2 binding: the public constructor ties it to the
 * appearance's owning document and sets its rectangle; the internal one wraps a native handle and
 * binds to itself.
 */
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class AtomElement : Annotation2
{
    private ValueListElement2 binding;
    public AtomElement(Document2 lhdContext, XRect2 lhdDocumentBaseUri) : base(lhdContext, ManifestStrings.ResolveString(-42374025)) {
        // Must run before GetBinding is used below.
        SetBinding(new ValueListElement2(GetAppearance().GetOwningDocument()));
        GetBinding().SetRect(new RectangleElement(ArrayAtom.FindArray(lhdDocumentBaseUri), this));
    }
    internal AtomElement(NativeThingHandle lhdNative, ObjectCollection lhdParentNode) : base(lhdNative, lhdParentNode) { SetBinding(new ValueListElement2(this)); }
    public ValueListElement2 GetBinding() { return this.binding; }
    private void SetBinding(ValueListElement2 value) { this.binding = value!; }
}
