// Restored for the build: missing from every copy; its members follow from the callers. The base of the brush states
// (StyleFilter the solid colour, GlyphState / ConnectorState the gradient states, StyleKey, CallbackSet) that
// ImageGlue8/9 Brush keeps as _root and StrokeStyle as Geometry.
// - CanClone(ops) (judgement): "does this fill paint anything": GraphicsCanvas draws a fill only when it is true
//   (`hasFill = fill != null && fill.CanClone(canvasBuilder)`, the Fill* methods return early otherwise) and StrokeStyle's
//   IsCovered asks its Geometry the same; StyleFilter overrides it with its opacity test, so the base is virtual and
//   answers true for the other paints (gradients, patterns), which have no such test. Alternative: abstract (every
//   subclass would need an override; only StyleFilter has one).
// - Clone() (judgement): a member-wise copy, as the class's name says (StrokeStyle.Release replaces its Geometry by
//   `Geometry.Clone()` so later edits do not reach the shared brush); the subclasses' own deep copies (StyleFilter.CopyTo,
//   GlyphState.Duplicate) are typed and not called through the base.
internal partial class ObjectCloner
{
    public virtual bool CanClone(IRealNumberOps ops)
    {
        return true;
    }

    public ObjectCloner Clone()
    {
        return (ObjectCloner)MemberwiseClone();
    }
}
