/*
 * Reads a pattern bitmap's description: its pixel size, an integer left and top offset, a view
 * rectangle held as doubles, and a name that comes from the message itself. It reads no transform,
 * color space or palette, so those keep the base class's initial values: a new PdfMatrix,
 * DeviceRGB and a null palette.
 */
#region Using


using WebAlvetor.ABCpdf8.Internal.Interop;

#endregion

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal sealed class PdfPatternBitmap : PdfRenderedBitmap
    {
        #region Data

        private int _left;
        private int _top;
        private double _viewX;
        private double _viewY;
        private double _viewWidth;
        private double _viewHeight;
        private string _name;

        #endregion

        #region Construction

        public PdfPatternBitmap() { }

        #endregion

        #region Public Properties

        public int Left
        {
            get { return _left; }
        }

        public int Top
        {
            get { return _top; }
        }

        public double ViewX
        {
            get { return _viewX; }
        }

        public double ViewY
        {
            get { return _viewY; }
        }

        public double ViewWidth
        {
            get { return _viewWidth; }
        }

        public double ViewHeight
        {
            get { return _viewHeight; }
        }

        public override string Name
        {
            get { return _name; }
        }

        #endregion

        #region Free Methods

        /// <summary>
        /// Reads in a fixed order that must match the writer: width, height, left, top, the four
        /// view doubles, an ANSI string, then scan info. Any shift in this order misreads every
        /// later field.
        /// </summary>
        public override void Deserialize(MessageReader reader)
        {
            _width = reader.ReadInt32();
            _height = reader.ReadInt32();

            _left = reader.ReadInt32();
            _top = reader.ReadInt32();

            _viewX = reader.ReadDouble();
            _viewY = reader.ReadDouble();
            _viewWidth = reader.ReadDouble();
            _viewHeight = reader.ReadDouble();

            _name = reader.ReadStringAnsi();

            _scanInfo.Deserialize(reader);
        }

        #endregion
    }
}
