/*
 * Resource container that either wraps an existing native object or, from a rectangle, creates its
 * rectangle and action elements and sets default border colours.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class TransformedGroup : ResourceContainer
{
    public
        TransformedGroup(Document2 context, XRect2 objType)
        : base(context)
    {
        var rectangle
            = new RectangleElement(
                ArrayAtom.FindArray(objType),
                this);

        GetResourceContext().SetRect(rectangle);

        var action = new ActionElement(GetResourceContext());
        GetResourceContext().SetAction(action);

        // The background gets one component of 1.0, and the border gets three components of 0.0.
        this.GetResourceContext().GetBorder().SetBackgroundColor(new double[] { 1.0 });
        GetResourceContext().GetBorder().SetBorderColor(new double[] { 0.0, 0.0, 0.0 });
    }

    internal
        TransformedGroup(NativeThingHandle parent, ObjectCollection sub)
        : base(parent, sub)
    {
    }
}
