// The COM point IXPoint describes, over the ImageGlue7 XPoint.
namespace WebAlvetor.ImageGlue6.Internal
{
    internal sealed class ComXPoint : IXPoint
    {
        private readonly WebAlvetor.ImageGlue7.XPoint mPoint = new WebAlvetor.ImageGlue7.XPoint();

        public IComFactory ComFactory { get { return Internal.ComFactory.Instance; } }
        public string String { get { return mPoint.String; } set { mPoint.String = value; } }
        public int x { get { return GeneralUtilities.RoundToInt(mPoint.X); } set { mPoint.X = value; } }
        public int y { get { return GeneralUtilities.RoundToInt(mPoint.Y); } set { mPoint.Y = value; } }
    }
}
