using System;
using System.Globalization;
using System.Text;
using WebAlvetor.ImageGlue6.Internal;

// ImageGlue6's Canvas as the COM canvas ICanvas describes.
namespace WebAlvetor.ImageGlue6
{
    public partial class Canvas : ICanvas
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mTextCharset;

        void ICanvas.SetChannel(string channel, long image)
        {
            throw new NotSupportedException("Canvas.SetChannel(string, long): a canvas image handle has no counterpart in this canvas.");
        }

        void ICanvas.Erase()
        {
            ColorBackground(new BoundingBox(0, 0, mSize.GetX(), mSize.GetY()));
        }

        void ICanvas.Invert()
        {
            try
            {
                RenderToInternalBitmap();
                mImg.ValidateState();
            }
            catch (Exception e)
            {
                throw IGException.Create(e.Message);
            }
        }

        void ICanvas.Clear()
        {
            Clear();
        }

        string ICanvas.DrawFile(string path, string param)
        {
            return DrawFile(path, param);
        }

        string ICanvas.DrawData(object data, string type, string param)
        {
            return DrawData((byte[])data, type, param);
        }

        string ICanvas.DrawShape(string shape, string param)
        {
            try
            {
                return new WebAlvetor.ImageGlue7.XRect(new ShapeDrawer(shape, this, new ImageRenderOptions(this, param)).Draw()).String;
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        string ICanvas.DrawText(string text, string param)
        {
            try
            {
                return new WebAlvetor.ImageGlue7.XRect(new PathTextLayout(text, this, new ImageRenderOptions(this, param)).Draw()).String;
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        string ICanvas.DrawPS(string postScript, string param)
        {
            StringBuilder buffer = new StringBuilder(ManifestStrings.ResolveString(-42400344));
            buffer.AppendLine();
            buffer.AppendFormat(ManifestStrings.ResolveString(-42400374), Width, Height);
            buffer.Append(postScript);
            return DrawData(Encoding.ASCII.GetBytes(buffer.ToString()), ManifestStrings.ResolveString(-42399016), param);
        }

        string ICanvas.DrawCanvas(long image, string param)
        {
            throw new NotSupportedException("Canvas.DrawCanvas(long, string): a canvas image handle has no counterpart in this canvas.");
        }

        string ICanvas.GetColor(string point)
        {
            try
            {
                WebAlvetor.ImageGlue7.XPoint at = new WebAlvetor.ImageGlue7.XPoint();
                at.String = point;
                RenderToInternalBitmap();
                return new XColor(mImg.CreateSurface(GeneralUtilities.RoundToInt(at.X), GeneralUtilities.RoundToInt(at.Y))).RealColor.ColorString;
            }
            catch (Exception e)
            {
                throw IGException.Create(e.Message);
            }
        }

        string ICanvas.TextArea(string text, string param, out object width, out object height, out object lineHeight)
        {
            throw new NotSupportedException("Canvas.TextArea: no text measuring without drawing is available for this canvas.");
        }

        int ICanvas.TextLength(string text, string param, out object length)
        {
            throw new NotSupportedException("Canvas.TextLength: no text measuring without drawing is available for this canvas.");
        }

        void ICanvas.SaveAs(string path, string param)
        {
            SaveAs(path, param);
        }

        object ICanvas.GetAs(string path, string param)
        {
            return GetAs(path, param);
        }

        void ICanvas.Select(string type, string param)
        {
            throw new NotSupportedException("Canvas.Select: the ImageGlue6 selection is not available in this library.");
        }

        void ICanvas.ReduceColors(object palette, int colors, bool dither)
        {
            ReduceColors(palette, colors, dither);
        }

        object ICanvas.GetInfo(string type)
        {
            throw new NotSupportedException("Canvas.GetInfo: the canvas information types are not available in this library.");
        }

        IComFactory ICanvas.ComFactory
        {
            get { return Internal.ComFactory.Instance; }
        }

        string ICanvas.Depth { get { return Depth; } set { Depth = value; } }
        int ICanvas.BitDepth { get { return BitDepth; } set { BitDepth = value; } }
        int ICanvas.Width { get { return Width; } set { Width = value; } }
        int ICanvas.Height { get { return Height; } set { Height = value; } }
        string ICanvas.Color { get { return Color.RealColor.ColorString; } set { Color = new XColor { String = value }; } }
        string ICanvas.PaintColor { get { return PaintColor.RealColor.ColorString; } set { PaintColor = new XColor { String = value }; } }
        string ICanvas.PenColor { get { return PenColor.RealColor.ColorString; } set { PenColor = new XColor { String = value }; } }
        string ICanvas.TextColor { get { return TextColor.RealColor.ColorString; } set { TextColor = new XColor { String = value }; } }
        int ICanvas.PenSize { get { return PenSize; } set { PenSize = value; } }
        string ICanvas.TextFont { get { return TextFont; } set { TextFont = value; } }
        int ICanvas.TextSize { get { return TextSize; } set { TextSize = value; } }
        string ICanvas.TextStyle { get { return TextStyle; } set { TextStyle = value; } }

        string ICanvas.TextCharset
        {
            get { return mTextCharset; }
            set
            {
                Language = CharSetRequiresUnicode(value) ? WebAlvetor.ImageGlue7.Canvas.UNICODE_LANG : WebAlvetor.ImageGlue7.Canvas.LATIN_LANG;
                mTextCharset = value;
            }
        }

        string ICanvas.HAlign
        {
            get { return HAlignOffset.ToString(CultureInfo.InvariantCulture); }
            set { HAlignOffset = ValueParser2.ParseDouble(value); }
        }

        string ICanvas.VAlign
        {
            get { return VAlignOffset.ToString(CultureInfo.InvariantCulture); }
            set { VAlignOffset = ValueParser2.ParseDouble(value); }
        }

        bool ICanvas.Dither { get { return Dither; } set { Dither = value; } }
        long ICanvas.Pattern { get { return Pattern; } set { Pattern = (IntPtr)value; } }

        long ICanvas.Image
        {
            get { throw new NotSupportedException("Canvas.Image: a canvas image handle has no counterpart in this canvas."); }
        }
    }
}
