/*
 * Defines the callbacks a content walker invokes as it moves through elements, keys, indexes,
 * blocks, operators and resources. It also reports unknown keys, type mismatches, errors and the
 * size, and ends with Finish. Every member is abstract, so a subclass must implement all of them
 * before it can be created.
 */
using System;
using WebAlvetor.IG.Atoms;

internal abstract partial class ContentVisitor
{
    /// <summary>
    /// The bool result is returned to the caller that drives the walk. Its meaning is fixed by that
    /// caller and by each subclass, not here.
    /// </summary>
    public abstract bool BeginElement(WebAlvetor.IG.Elements.Element element);
    public abstract void BeginKey(string text);
    public abstract void BeginIndex(int value);
    public abstract void EndElement(WebAlvetor.IG.Elements.Element element);
    public abstract void ProcessResource(ReferenceAtom2 reference);
    public abstract void SetProperty(string name, ElementFlags flags);
    public abstract void ReportUnknownKey(string text);
    public abstract void ProcessOperator(string op);
    public abstract void BeginBlock();
    public abstract void EndBlock();
    public abstract void ReportTypeMismatch(string first, string second, Atom atom);
    public abstract void SetSize(int width, int height);
    public abstract void ReportError(WebAlvetor.IG.Elements.Element element, Exception error);
    public abstract void Finish();

    public ContentVisitor()
    {
    }
}
