// The factory every ImageGlue6 COM object hands out.
namespace WebAlvetor.ImageGlue6.Internal
{
    internal sealed class ComFactory : IComFactory
    {
        internal static readonly ComFactory Instance = new ComFactory();

        private ComFactory()
        {
        }

        public ICanvas CreateCanvas() { return new Canvas(); }
        public IGestalt CreateGestalt() { return new Gestalt(); }
        public IGraphic CreateGraphic() { return new Graphic(); }
        public IGraphicIPTC CreateGraphicIPTC() { return new Graphic.IPTCInfo(); }
        public IGraphicExif CreateGraphicExif() { return new Graphic.ExifData(); }
        public IXColor CreateXColor() { return new ComXColor(); }
        public IXPoint CreateXPoint() { return new ComXPoint(); }
        public IXRect CreateXRect() { return new ComXRect(); }
    }
}
