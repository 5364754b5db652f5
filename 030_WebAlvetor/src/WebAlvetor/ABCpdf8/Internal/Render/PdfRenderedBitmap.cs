/*
 * Abstract base for bitmaps read from a MessageReader. It holds the pixel size, transform, color
 * space, scan info and optional palette, which subclasses fill in their Deserialize overrides, and
 * exposes them read-only. Subclasses supply Name. Dispose releases the owned transform, scan info
 * and palette before calling the Deserializable base.
 */
#region Using


using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.Interop;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal.Filters;
using WebAlvetor.ABCpdf8.Atoms;

#endregion

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal abstract class PdfRenderedBitmap : Deserializable
    {
        #region Data

        protected int _width;
        protected int _height;
        protected PdfMatrix _transform = new PdfMatrix();
        /// <summary>
        /// Stays DeviceRGB for any subclass whose Deserialize does not read a color space.
        /// </summary>
        protected ColorSpaceType _colorSpace = ColorSpaceType.DeviceRGB;
        protected ScanInfo _scanInfo = new ScanInfo();
        /// <summary>
        /// Stays null until a subclass reads one, so callers must check Palette for null. Dispose
        /// skips it when it is absent.
        /// </summary>
        protected PdfPalette _palette;

        #endregion

        #region Construction

        protected PdfRenderedBitmap() { }

        #endregion

        #region Public Properties

        public PdfMatrix Transform
        {
            get { return _transform; }
        }

        public ColorSpaceType ColorSpace
        {
            get { return _colorSpace; }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public ScanInfo ScanInfo
        {
            get { return _scanInfo; }
        }

        public PdfPalette Palette
        {
            get { return _palette; }
        }

        public abstract string Name { get; }

        #endregion

        #region Free Methods

        public override void Dispose()
        {
            if (_transform != null)
            {
                _transform.Dispose();
            }

            if (_scanInfo != null)
            {
                _scanInfo.Dispose();
            }

            if(_palette!=null)
            {
                _palette.Dispose();
            }

            base.Dispose ();
        }

        #endregion
    }
}
