/*
 * Reads color data out of a native document that it holds with a color space accessor and a
 * context value, both set once at construction. Each reader locks on the object from qrs, calls
 * qrq with a code (1 or 2) and reads the reply from qrr inside that lock, so no other caller
 * taking the same lock can come between the two steps.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

internal sealed class ColorValue
{
    internal ColorValue(NativeDocument stream, ColorSpaceAccessor accessor, cnv context)
    {
        document = stream;
        this.SetColorSpace(accessor);
        this.SetContext(context);
    }

    public double[] GetComponents()
    {
        double[] result;
        lock (this.document.qrs())
        {
            this.document.qrq(1);
            result = bxs.ytg(this.document.qrr());
        }
        ColorSpace space = this.GetColorSpace().ReadColorSpace();
        // Only the three device spaces are checked: RGB needs 3 values, CMYK needs 4 and gray
        // needs 1. A DeviceRGB result of 4 values throws, and any other space passes with any
        // length.
        if ((space == ColorSpace.DeviceRGB && result.Length != 3) || (space == ColorSpace.DeviceCMYK && result.Length != 4) || (space == ColorSpace.DeviceGray && result.Length != 1))
        {
            throw new System.InvalidOperationException(ResourceStrings.kbv(-1749467889) + space.ToString() + ResourceStrings.kbv(-1749419410) + result.Length.ToString());
        }
        return result;
    }

    public ColorValue.RgbColor GetRgbColor()
    {
        ColorValue.RgbColor result;
        lock (this.document.qrs())
        {
            this.document.qrq(2);
            result = (ColorValue.RgbColor)MediaWriter.jdj(this.document.qrr(), typeof(ColorValue.RgbColor));
        }
        return result;
    }

    public cnv GetContext()
    {
        return this.context;
    }

    private void SetContext(cnv value)
    {
        this.context = value;
    }

    public ColorSpaceAccessor GetColorSpace()
    {
        return this.colorSpaceAccessor;
    }

    private void SetColorSpace(ColorSpaceAccessor value)
    {
        this.colorSpaceAccessor = value;
    }

    private cnv context;

    private ColorSpaceAccessor colorSpaceAccessor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeDocument document;

    /// <summary>
    /// Pack = 1 lays the fields out in declaration order with no padding, so the record built in
    /// GetRgbColor has a fixed byte layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RgbColor
    {
        public dje_z23S5YDFAF2SV828VHHPK6726W2Q73ALRWTXS7EWJZSHJYRBML255Q_ejd colorSpace;

        public double Red;

        public double Green;

        public double Blue;
    }
}
