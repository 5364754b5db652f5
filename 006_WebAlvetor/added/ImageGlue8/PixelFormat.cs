using System;
using System.Collections.Generic;
using System.Linq;

namespace WebAlvetor.ImageGlue8;

/// <summary>
/// Specifies the format of the color data for a pixel in an image or DIB.
/// </summary>
public sealed class PixelFormat : IEquatable<PixelFormat>
{
    /// <summary>
    /// Defines one format per channel in the image.
    /// </summary>
    public readonly ColorSpace ColorSpace;

    /// <summary>
    /// Includes 8, 16, or other number of bits per channel.
    /// </summary>
    public readonly int BitsPerComponent;

    /// <summary>
    /// The color palette of an indexed pixel format, if any.
    /// </summary>
    public readonly ColorPalette Palette;

    /// <summary>
    /// List of color channels in the pixel format.
    /// </summary>
    public readonly ColorChannel[] Channels;

    private PixelFormat()
    {

    }

    /// <summary>
    /// Copies existing pixel for other construction
    /// </summary>
    /// <param name="format"></param>
    public PixelFormat(PixelFormat format)
    {
        ColorSpace = format.ColorSpace;
        BitsPerComponent = format.BitsPerComponent;
        Palette = format.Palette;
        // The channel array is cloned so that the two formats never share it; the palette
        // reference is shared.
        Channels = format.Channels == null ? null : (ColorChannel[])format.Channels.Clone();
    }

    /// <summary>
    /// Initializes an instance of the <see cref="PixelFormat"/> class with the specified parameters.
    /// </summary>
    /// <param name="space"></param>
    /// <param name="bitsPerComponent"></param>
    public PixelFormat(ColorSpace space, int bitsPerComponent) : this(space, bitsPerComponent, null, false, null) {}

    /// <summary>
    /// Initializes an instance of the <see cref="PixelFormat"/> class with the specified parameters.
    /// </summary>
    /// <param name="space"></param>
    /// <param name="bitsPerComponent"></param>
    /// <param name="extra"></param>
    public PixelFormat(ColorSpace space, int bitsPerComponent, ColorChannel? extra) : this(space, bitsPerComponent, extra, false, null) { }

    /// <summary>
    /// Initializes an instance of the <see cref="PixelFormat"/> class with the specified parameters.
    /// </summary>
    /// <param name="space"></param>
    /// <param name="bitsPerComponent"></param>
    /// <param name="extra"></param>
    /// <param name="reversed"></param>
    public PixelFormat(ColorSpace space, int bitsPerComponent, ColorChannel? extra, bool reversed) : this(space, bitsPerComponent, extra, reversed, null) { }

    /// <summary>
    /// Initializes an instance of the <see cref="PixelFormat"/> class with the specified parameters.
    /// Combines the color space and component size from palette.
    /// </summary>
    /// <param name="colorTable"></param>
    public PixelFormat(ColorPalette colorTable) : this(colorTable.ColorSpace, colorTable.BitDepth, null, false, colorTable) { }

    /// <summary>
    /// Initializes an instance of the <see cref="PixelFormat"/> class that is a copy of the specified
    /// with the specified changes to extra and reversed.
    /// </summary>
    public PixelFormat(PixelFormat copy, ColorChannel? extra, bool reversed) : this(copy.ColorSpace, copy.BitsPerComponent, extra, reversed, null) { }

    /// <summary>
    /// color pixel format
    /// </summary>
    /// <param name="space"></param>
    /// <param name="bitsPerComponent"></param>
    /// <param name="extra"></param>
    /// <param name="reversed"></param>
    /// <param name="palette"></param>
    /// <exception cref="ArgumentException"></exception>
    public PixelFormat(ColorSpace space, int bitsPerComponent, ColorChannel? extra, bool reversed, ColorPalette palette)
    {
        // Zero or negative bit depths are rejected. There is no upper bound.
        if (bitsPerComponent <= 0) throw new ArgumentException("Too little bits", "BitsPerChannel");
        ColorSpace = space;
        BitsPerComponent = bitsPerComponent;
        Palette = palette;
        // Channel order comes from the color space, is reversed if requested, and then has the
        // extra channel appended. For example, RGB reversed with Alpha gives Blue, Green, Red,
        // Alpha.
        Channels = GetColorChanels(space, extra, reversed);
    }

    /// <summary>
    /// Generic Alpha 8 format (no color)
    /// </summary>
    public static readonly PixelFormat Alpha = new(global::WebAlvetor.ImageGlue8.ColorSpace.None, 8, ColorChannel.Alpha);

    /// <summary>
    /// Indexed with provided palette
    /// </summary>
    public static readonly PixelFormat Format1bppIndexed = new(new ColorPalette(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 1));

    /// <summary>
    /// Indexed with provided palette
    /// </summary>
    public static readonly PixelFormat Format4bppIndexed = new(new ColorPalette(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 4));

    /// <summary>
    /// Indexed with provided palette
    /// </summary>
    public static readonly PixelFormat Format8bppIndexed = new(new ColorPalette(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 8));

    /// <summary>
    /// 16-bit gray scale
    /// </summary>
    public static readonly PixelFormat Format16bppGrayScale = new(global::WebAlvetor.ImageGlue8.ColorSpace.Gray, 16);

    /// <summary>
    /// 24 bit RGB GDI+ equivalent
    /// </summary>
    public static readonly PixelFormat Format24bppRgb = new(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 8, null, true);

    /// <summary>
    /// 32 bit ARGB GDI+ equivalent
    /// </summary>
    public static readonly PixelFormat Format32bppArgb = new(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 8, ColorChannel.Alpha, true);
    
    /// <summary>
    /// 32 bit RGB GDI+ equivalent
    /// </summary>
    public static readonly PixelFormat Format32bppRgb = new(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 8, ColorChannel.Padding, true);

    /// <summary>
    /// 48 bit RGB GDI+ equivalent
    /// </summary>
    public static readonly PixelFormat Format48bppRgb = new(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 16, null, true);

    /// <summary>
    /// 64 bit ARGB GDI+ equivalent
    /// </summary>
    public static readonly PixelFormat Format64bppArgb = new(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 16, ColorChannel.Alpha, true);

    /// <summary>
    /// 24 bit RGB - "normal" R, G, B order
    /// </summary>
    public static readonly PixelFormat ImageGlueRgb8 = new(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 8);

    /// <summary>
    /// 48 bit RGB - "normal" R, G, B order
    /// </summary>
    public static readonly PixelFormat ImageGlueRgb16 = new(global::WebAlvetor.ImageGlue8.ColorSpace.RGB, 16);

    /// <summary>
    /// 32 bit CMYK - "normal" C, M, Y, K order
    /// </summary>
    public static readonly PixelFormat ImageGlueCmyk8 = new(global::WebAlvetor.ImageGlue8.ColorSpace.CMYK, 8);

    /// <summary>
    /// 64 bit CMYK - "normal" C, M, Y, K order
    /// </summary>
    public static readonly PixelFormat ImageGlueCmyk16 = new(global::WebAlvetor.ImageGlue8.ColorSpace.CMYK, 16);

    /// <summary>
    /// 1-bit grayscale - 1=white, 0=black
    /// </summary>
    public static readonly PixelFormat ImageGlueGray1 = new(global::WebAlvetor.ImageGlue8.ColorSpace.Gray, 1);

    /// <summary>
    /// 8-bit grayscale - 1=white, 0=black
    /// </summary>
    public static readonly PixelFormat ImageGlueGray8 = new(global::WebAlvetor.ImageGlue8.ColorSpace.Gray, 8);

    /// <summary>
    /// 16-bit grayscale (big endian) - 1=white, 0=black
    /// </summary>
    public static readonly PixelFormat ImageGlueGray16 = new(global::WebAlvetor.ImageGlue8.ColorSpace.Gray, 16);

    private static ColorChannel[] GetColorChanels(ColorSpace space, ColorChannel? extra, bool reversed)
    {
        List<ColorChannel> list = new();
        switch (space)
        {
            // Color spaces not listed here start with an empty list, leaving only the extra
            // channel if one is given.
            case global::WebAlvetor.ImageGlue8.ColorSpace.RGB: list = new List<ColorChannel> { ColorChannel.Red, ColorChannel.Green, ColorChannel.Blue }; break;
            case global::WebAlvetor.ImageGlue8.ColorSpace.CMYK: list = new List<ColorChannel> { ColorChannel.Cyan, ColorChannel.Magenta, ColorChannel.Yellow, ColorChannel.Black }; break;
            case global::WebAlvetor.ImageGlue8.ColorSpace.Gray: list = new List<ColorChannel> { ColorChannel.Gray }; break;
        }
        // Reversal is applied before the extra channel is added, so the extra channel always stays
        // last.
        if (reversed) list.Reverse();
        if (extra.HasValue) list.Add(extra.Value);
        return list.ToArray();
    }

    internal ColorChannel[] GetExtraColorChanels()
    {
        // The set drops duplicate channels, and the order of the result is not tied to the order
        // of Channels.
        HashSet<ColorChannel> result = new();
        foreach (ColorChannel channel in Channels) result.Add(channel);
        // This returns whatever remains after removing the color space's own channels, such as
        // Alpha or Padding.
        switch (ColorSpace)
        {
            case global::WebAlvetor.ImageGlue8.ColorSpace.RGB:
                result.Remove(ColorChannel.Red);
                result.Remove(ColorChannel.Green);
                result.Remove(ColorChannel.Blue);
                break;
            case global::WebAlvetor.ImageGlue8.ColorSpace.CMYK:
                result.Remove(ColorChannel.Cyan);
                result.Remove(ColorChannel.Magenta);
                result.Remove(ColorChannel.Yellow);
                result.Remove(ColorChannel.Black);
                break;
            case global::WebAlvetor.ImageGlue8.ColorSpace.Gray:
                result.Remove(ColorChannel.Gray);
                break;
        }
        return result.ToArray();
    }

    /// <summary>
    /// Gets the size of an uncompressed pixel
    /// </summary>
    public int Step { get { return Channels.Length * BitsPerComponent; } }

    /// <summary>
    /// Channel order and the extra channel are ignored here, so RGB and reversed BGR at the same
    /// depth count as equivalent.
    /// </summary>
    internal bool IsEquivalentTo(PixelFormat other)
    {
        if (other == null) return false;
        if (ColorSpace != other.ColorSpace) return false;
        if (BitsPerComponent != other.BitsPerComponent) return false;
        // Palettes are compared with the palette type's own != operator.
        if (Palette != other.Palette) return false;
        return true;
    }

    /// <summary>Implements System.IEquatable&lt;PixelFormat&gt; as value type</summary>
    public bool Equals(PixelFormat other)
    {
        if (other == null) return false;
        if (ColorSpace != other.ColorSpace) return false;
        if (BitsPerComponent != other.BitsPerComponent) return false;
        if (Palette != other.Palette) return false;
        // Unlike IsEquivalentTo, this comparison also requires the same channels in the same
        // order.
        if (Channels.Length != other.Channels.Length) return false;
        for (int i = 0; i < Channels.Length; i++)
            if (Channels[i] != other.Channels[i])
                return false;
        return true;
    }

    /// <summary>Implements System.Object.Equals() as value type</summary>
    public override bool Equals(object obj)
    {
        return Equals(obj as PixelFormat);
    }

    /// <summary>Implements System.Object.GetHashCode()</summary>
    public override int GetHashCode()
    {
        int hash = 0;

        // The hash mixes the same fields that Equals compares, so equal formats give equal hashes.
        HashCodeHelper.CombineHash(ref hash, ColorSpace.GetHashCode());
        HashCodeHelper.CombineHash(ref hash, BitsPerComponent.GetHashCode());
        // A null palette contributes 0 to the hash.
        HashCodeHelper.CombineHash(ref hash, Palette == null ? 0 : Palette.GetHashCode());
        foreach (var item in Channels)
            HashCodeHelper.CombineHash(ref hash, item.GetHashCode());

        return hash;
    }

    /// <summary>Implements Equals as value type</summary>
    public static bool operator ==(PixelFormat left, PixelFormat right)
    {
        // Check for null on either side.
        if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
            return Object.Equals(left, right);

        return left.Equals(right);
    }

    /// <summary>Implements inequality as value type</summary>
    public static bool operator !=(PixelFormat left, PixelFormat right)
    {
        return !(left == right);
    }
}
