// Restored for the build: the text-space-to-page transform for a graphics state, read as GetTransform(state)
// (imageglue.net9-threadsafe) and kia(state) (sv.ex) in twin statements (`XRect2.FromPoints(<it>.TransformPoints(
// box.GetCorners()))`): TextContext's one AffineTransform(GraphicsState) member, CreateTextRenderMatrix.
internal partial class ContentInterpreter2
{
    internal sealed partial class TextContext
    {
        public AffineTransform GetTransform(GraphicsState state)
        {
            return CreateTextRenderMatrix(state);
        }

        public AffineTransform kia(GraphicsState state)
        {
            return CreateTextRenderMatrix(state);
        }
    }
}
