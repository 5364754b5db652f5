// Restored for the build: the COM colour IXColor describes (ComFactory.CreateXColor), over the ImageGlue7 XColor:
// the text form (read as the colour's own text, PdfColor.ColorString, as the older copy's XColor.String getter
// reads its native colour's string; ImageGlue7's XColor.String has a setter only), the channels and the packed RGB are that class's.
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
