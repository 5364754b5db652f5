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
