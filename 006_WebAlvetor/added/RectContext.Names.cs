// Restored for the build: the two RectContext values XRect2.DrawingRect reads under their obfuscated names. NRect_GetContext
// fills the container box of the rectangle as edges (the older copy declares the same 36-byte struct as BoundingBox with
// Left, Top, Right, Bottom, Flags: 030 IG/ImageGlue.cs); DrawingRect flips X against one value (`context.X - value.Left`)
// and Y against the other (`pageHeight - y`, the older XRect.Rectangle uses its container's height there). Judgement: the
// container's right and top edges (a PDF box has its origin at the lower left, so they are its width and height):
// dje_zEBH4J8UAYMHXDGQ_ejd = Right, dje_zRC592UQCNG3CF9A_ejd = Top; alternative: the extents Right-Left / Top-Bottom (the
// code reads single values).
partial struct RectContext
{
	public double dje_zEBH4J8UAYMHXDGQ_ejd { get { return Right; } }
	public double dje_zRC592UQCNG3CF9A_ejd { get { return Top; } }
}
