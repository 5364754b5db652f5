// Restored for the build: the factory every ImageGlue6 COM object hands out (IGraphic/IGestalt/... .ComFactory return
// ComFactory.Instance; "The factory for creating objects in the same application domain"). One shared instance; each
// Create makes a new object of the class the interface describes: Canvas, Gestalt, Graphic, Graphic.IPTCInfo /
// Graphic.ExifData (Graphic's own IPTC / Exif holders, created empty as Graphic creates them), and for IXColor /
// IXPoint / IXRect the small COM wrappers over the ImageGlue7 XColor / XPoint / XRect (no other class implements them).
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
