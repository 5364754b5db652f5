// The COM rectangle IXRect describes, over the ImageGlue7 XRect.
namespace WebAlvetor.ImageGlue6.Internal
{
    internal sealed class ComXRect : IXRect
    {
        private readonly WebAlvetor.ImageGlue7.XRect mRect = new WebAlvetor.ImageGlue7.XRect();

        public IComFactory ComFactory { get { return Internal.ComFactory.Instance; } }
        public string String { get { return mRect.String; } set { mRect.String = value; } }
        public int Right { get { return GeneralUtilities.RoundToInt(mRect.Right); } set { mRect.Right = value; } }
        public int Top { get { return GeneralUtilities.RoundToInt(mRect.Top); } set { mRect.Top = value; } }
        public int Left { get { return GeneralUtilities.RoundToInt(mRect.Left); } set { mRect.Left = value; } }
        public int Bottom { get { return GeneralUtilities.RoundToInt(mRect.Bottom); } set { mRect.Bottom = value; } }
        public string TopLeft { get { return mRect.TopLeft.String; } set { mRect.TopLeft = new WebAlvetor.ImageGlue7.XPoint { String = value }; } }
        public string BottomRight { get { return mRect.BottomRight.String; } set { mRect.BottomRight = new WebAlvetor.ImageGlue7.XPoint { String = value }; } }
        public int Width { get { return GeneralUtilities.RoundToInt(mRect.Width); } }
        public int Height { get { return GeneralUtilities.RoundToInt(mRect.Height); } }
    }
}
