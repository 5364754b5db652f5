// The COM colour IXColor describes, over the ImageGlue7 XColor.
namespace WebAlvetor.ImageGlue6.Internal
{
    internal sealed class ComXColor : IXColor
    {
        private readonly WebAlvetor.ImageGlue7.XColor mColor = new WebAlvetor.ImageGlue7.XColor();

        public IComFactory ComFactory { get { return Internal.ComFactory.Instance; } }
        public string String { get { return mColor.RealColor.ColorString; } set { mColor.String = value; } }
        public double Red { get { return mColor.Red; } set { mColor.Red = value; } }
        public double Green { get { return mColor.Green; } set { mColor.Green = value; } }
        public double Blue { get { return mColor.Blue; } set { mColor.Blue = value; } }
        public double Alpha { get { return mColor.Alpha; } set { mColor.Alpha = value; } }
        public int RGB { get { return mColor.RGB; } set { mColor.RGB = value; } }
    }
}
