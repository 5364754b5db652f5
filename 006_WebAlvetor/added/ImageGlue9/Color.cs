using System;

namespace WebAlvetor.ImageGlue9;

public struct Color : IEquatable<Color>
{
    internal ColorValue _color;

    internal Color(ref ColorValue value)
    {
        _color = value;
    }

    // Image.Backdrop wraps the canvas colour a method returns (`new Color(ToCanvas().GetBackgroundColor())`), which cannot be
    // passed by ref.
    internal Color(ColorValue value)
    {
        _color = value;
    }

    public static Color FromKnownColor(System.Drawing.KnownColor color)
    {
        System.Drawing.Color c = System.Drawing.Color.FromKnownColor(color);
        ColorValue v = ColorValue.FromBytes(c.A, c.R, c.G, c.B);
        return new Color(ref v);
    }

    public static Color FromComponents(params double[] components)
    {
        ColorValue v;
        switch (components.Length) {
            case 1: v = new ColorValue(1d, components[0]); break;
            case 3: v = new ColorValue(1d, components[0], components[1], components[2]); break;
            case 4: v = new ColorValue(1d, components[0], components[1], components[2], components[3]); break;
            default: throw new ArgumentOutOfRangeException(nameof(components));
        }
        return new Color(ref v);
    }

    public ColorSpace ColorSpace
    {
        get
        {
            switch (_color.GetModel()) {
                case ValueKind3.Gray: return ColorSpace.Gray;
                case ValueKind3.CMYK: return ColorSpace.RGB;
                default: return ColorSpace.CMYK;
            }
        }
        // BitmapData.GetPixel starts its colour as `new Color { ColorSpace = … }` and then sets every channel of the
        // pixel format: a new opaque colour of that space.
        set { _color = new ColorValue(ToModel(value)); }
    }

    // Effects start a pixel colour as `new Color(pixelFormat.ColorSpace)`, then set its channels.
    internal Color(ColorSpace colorSpace)
    {
        _color = new ColorValue(ToModel(colorSpace));
    }

    private static ValueKind3 ToModel(ColorSpace colorSpace)
    {
        switch (colorSpace) {
            case ColorSpace.Gray: return ValueKind3.Gray;
            case ColorSpace.RGB: return ValueKind3.CMYK;
            default: return ValueKind3.Lab;
        }
    }

    public int Components => ColorSpace == ColorSpace.Gray ? 1 : ColorSpace == ColorSpace.RGB ? 3 : 4;

    // The components in order (InvertColor walks color[0 .. Components - 1]).
    public double this[int index]
    {
        get { return GetComponent(index); }
        set { SetComponent(index, value); }
    }

    // The callers read and write a pixel's channels by the pixel format's ColorChannel list; a channel the colour
    // does not hold (padding, or one of another colour space) has no value: null, and a write to it is dropped
    // ("A channel that has no value is written as zero"; BitmapData.SetPixel skips a null channel).
    public double? GetChannel(ColorChannel channel)
    {
        int index = ComponentIndex(channel);
        if (channel == ColorChannel.Alpha) return _color.Opacity;
        return index < 0 ? null : GetComponent(index);
    }

    public void SetChannel(ColorChannel channel, double value)
    {
        int index = ComponentIndex(channel);
        if (channel == ColorChannel.Alpha) _color.Opacity = value;
        else if (index >= 0) SetComponent(index, value);
    }

    private int ComponentIndex(ColorChannel channel)
    {
        switch (ColorSpace) {
            case ColorSpace.Gray:
                return channel == ColorChannel.Gray ? 0 : -1;
            case ColorSpace.RGB:
                return channel == ColorChannel.Red ? 0 : channel == ColorChannel.Green ? 1 : channel == ColorChannel.Blue ? 2 : -1;
            default:
                return channel == ColorChannel.Cyan ? 0 : channel == ColorChannel.Magenta ? 1 : channel == ColorChannel.Yellow ? 2 : channel == ColorChannel.Black ? 3 : -1;
        }
    }

    private double GetComponent(int index)
    {
        if (ColorSpace == ColorSpace.Gray) return _color.Quaternary;
        switch (index) {
            case 0: return _color.Primary;
            case 1: return _color.Secondary;
            case 2: return _color.Tertiary;
            default: return _color.Quaternary;
        }
    }

    private void SetComponent(int index, double value)
    {
        if (ColorSpace == ColorSpace.Gray) { _color.Quaternary = value; return; }
        switch (index) {
            case 0: _color.Primary = value; break;
            case 1: _color.Secondary = value; break;
            case 2: _color.Tertiary = value; break;
            default: _color.Quaternary = value; break;
        }
    }

    public byte A { get { return ToByte(_color.Opacity); } set { _color.Opacity = value / 255d; } }
    public byte R { get { return ToByte(_color.Primary); } set { _color.Primary = value / 255d; } }
    public byte G { get { return ToByte(_color.Secondary); } set { _color.Secondary = value / 255d; } }
    public byte B { get { return ToByte(_color.Tertiary); } set { _color.Tertiary = value / 255d; } }

    private static byte ToByte(double unit) => (byte)Math.Round(Math.Clamp(unit, 0d, 1d) * 255d);

    internal ColorValue ToColorV() => _color;

    // The document's colour (PdfColor) of this colour, on PdfColor's scales (gray and RGB 0-255, CMYK 0-100, alpha 0-255).
    internal PdfColor ToXColor()
    {
        PdfColor color = new PdfColor();
        double alpha = _color.Opacity * 255d;
        switch (ColorSpace) {
            case ColorSpace.Gray: color.SetGray(_color.Quaternary * 255d, alpha); break;
            case ColorSpace.RGB: color.SetRgb(_color.Primary * 255d, _color.Secondary * 255d, _color.Tertiary * 255d, alpha); break;
            default: color.SetCmyk(_color.Primary * 100d, _color.Secondary * 100d, _color.Tertiary * 100d, _color.Quaternary * 100d, alpha); break;
        }
        return color;
    }

    internal static ColorValue[] ToColorV(Color[] colors)
    {
        ColorValue[] values = new ColorValue[colors.Length];
        for (int i = 0; i < colors.Length; i++) values[i] = colors[i]._color;
        return values;
    }

    public bool Equals(Color other) => _color.GetModel() == other._color.GetModel() && _color.Opacity == other._color.Opacity
        && _color.Primary == other._color.Primary && _color.Secondary == other._color.Secondary
        && _color.Tertiary == other._color.Tertiary && _color.Quaternary == other._color.Quaternary;

    public override bool Equals(object obj) => obj is Color && Equals((Color)obj);

    // The callers compare colours with != (ImageGlue8 ImageGlue.NET9, ImageGlue9 Colors): the value equality above.
    public static bool operator ==(Color left, Color right) => left.Equals(right);

    public static bool operator !=(Color left, Color right) => !left.Equals(right);

    public override int GetHashCode() => HashCode.Combine(_color.Opacity, _color.Primary, _color.Secondary, _color.Tertiary, _color.Quaternary);

    public static Color AliceBlue => FromKnownColor(System.Drawing.KnownColor.AliceBlue);
    public static Color AntiqueWhite => FromKnownColor(System.Drawing.KnownColor.AntiqueWhite);
    public static Color AppWorkspace => FromKnownColor(System.Drawing.KnownColor.AppWorkspace);
    public static Color Aqua => FromKnownColor(System.Drawing.KnownColor.Aqua);
    public static Color Aquamarine => FromKnownColor(System.Drawing.KnownColor.Aquamarine);
    public static Color Azure => FromKnownColor(System.Drawing.KnownColor.Azure);
    public static Color Beige => FromKnownColor(System.Drawing.KnownColor.Beige);
    public static Color Bisque => FromKnownColor(System.Drawing.KnownColor.Bisque);
    public static Color Black => FromKnownColor(System.Drawing.KnownColor.Black);
    public static Color BlanchedAlmond => FromKnownColor(System.Drawing.KnownColor.BlanchedAlmond);
    public static Color Blue => FromKnownColor(System.Drawing.KnownColor.Blue);
    public static Color BlueViolet => FromKnownColor(System.Drawing.KnownColor.BlueViolet);
    public static Color Brown => FromKnownColor(System.Drawing.KnownColor.Brown);
    public static Color BurlyWood => FromKnownColor(System.Drawing.KnownColor.BurlyWood);
    public static Color CadetBlue => FromKnownColor(System.Drawing.KnownColor.CadetBlue);
    public static Color Chartreuse => FromKnownColor(System.Drawing.KnownColor.Chartreuse);
    public static Color Chocolate => FromKnownColor(System.Drawing.KnownColor.Chocolate);
    public static Color Control => FromKnownColor(System.Drawing.KnownColor.Control);
    public static Color ControlDark => FromKnownColor(System.Drawing.KnownColor.ControlDark);
    public static Color ControlDarkDark => FromKnownColor(System.Drawing.KnownColor.ControlDarkDark);
    public static Color ControlLight => FromKnownColor(System.Drawing.KnownColor.ControlLight);
    public static Color ControlLightLight => FromKnownColor(System.Drawing.KnownColor.ControlLightLight);
    public static Color ControlText => FromKnownColor(System.Drawing.KnownColor.ControlText);
    public static Color Coral => FromKnownColor(System.Drawing.KnownColor.Coral);
    public static Color CornflowerBlue => FromKnownColor(System.Drawing.KnownColor.CornflowerBlue);
    public static Color Cornsilk => FromKnownColor(System.Drawing.KnownColor.Cornsilk);
    public static Color Crimson => FromKnownColor(System.Drawing.KnownColor.Crimson);
    public static Color Cyan => FromKnownColor(System.Drawing.KnownColor.Cyan);
    public static Color DarkBlue => FromKnownColor(System.Drawing.KnownColor.DarkBlue);
    public static Color DarkCyan => FromKnownColor(System.Drawing.KnownColor.DarkCyan);
    public static Color DarkGoldenrod => FromKnownColor(System.Drawing.KnownColor.DarkGoldenrod);
    public static Color DarkGray => FromKnownColor(System.Drawing.KnownColor.DarkGray);
    public static Color DarkGreen => FromKnownColor(System.Drawing.KnownColor.DarkGreen);
    public static Color DarkKhaki => FromKnownColor(System.Drawing.KnownColor.DarkKhaki);
    public static Color DarkMagenta => FromKnownColor(System.Drawing.KnownColor.DarkMagenta);
    public static Color DarkOliveGreen => FromKnownColor(System.Drawing.KnownColor.DarkOliveGreen);
    public static Color DarkOrange => FromKnownColor(System.Drawing.KnownColor.DarkOrange);
    public static Color DarkOrchid => FromKnownColor(System.Drawing.KnownColor.DarkOrchid);
    public static Color DarkRed => FromKnownColor(System.Drawing.KnownColor.DarkRed);
    public static Color DarkSalmon => FromKnownColor(System.Drawing.KnownColor.DarkSalmon);
    public static Color DarkSeaGreen => FromKnownColor(System.Drawing.KnownColor.DarkSeaGreen);
    public static Color DarkSlateBlue => FromKnownColor(System.Drawing.KnownColor.DarkSlateBlue);
    public static Color DarkSlateGray => FromKnownColor(System.Drawing.KnownColor.DarkSlateGray);
    public static Color DarkTurquoise => FromKnownColor(System.Drawing.KnownColor.DarkTurquoise);
    public static Color DarkViolet => FromKnownColor(System.Drawing.KnownColor.DarkViolet);
    public static Color DeepPink => FromKnownColor(System.Drawing.KnownColor.DeepPink);
    public static Color DeepSkyBlue => FromKnownColor(System.Drawing.KnownColor.DeepSkyBlue);
    public static Color Desktop => FromKnownColor(System.Drawing.KnownColor.Desktop);
    public static Color DimGray => FromKnownColor(System.Drawing.KnownColor.DimGray);
    public static Color DodgerBlue => FromKnownColor(System.Drawing.KnownColor.DodgerBlue);
    public static Color Firebrick => FromKnownColor(System.Drawing.KnownColor.Firebrick);
    public static Color FloralWhite => FromKnownColor(System.Drawing.KnownColor.FloralWhite);
    public static Color ForestGreen => FromKnownColor(System.Drawing.KnownColor.ForestGreen);
    public static Color Fuchsia => FromKnownColor(System.Drawing.KnownColor.Fuchsia);
    public static Color Gainsboro => FromKnownColor(System.Drawing.KnownColor.Gainsboro);
    public static Color GhostWhite => FromKnownColor(System.Drawing.KnownColor.GhostWhite);
    public static Color Gold => FromKnownColor(System.Drawing.KnownColor.Gold);
    public static Color Goldenrod => FromKnownColor(System.Drawing.KnownColor.Goldenrod);
    public static Color Gray => FromKnownColor(System.Drawing.KnownColor.Gray);
    public static Color GrayText => FromKnownColor(System.Drawing.KnownColor.GrayText);
    public static Color Green => FromKnownColor(System.Drawing.KnownColor.Green);
    public static Color GreenYellow => FromKnownColor(System.Drawing.KnownColor.GreenYellow);
    public static Color Highlight => FromKnownColor(System.Drawing.KnownColor.Highlight);
    public static Color HighlightText => FromKnownColor(System.Drawing.KnownColor.HighlightText);
    public static Color Honeydew => FromKnownColor(System.Drawing.KnownColor.Honeydew);
    public static Color HotPink => FromKnownColor(System.Drawing.KnownColor.HotPink);
    public static Color HotTrack => FromKnownColor(System.Drawing.KnownColor.HotTrack);
    public static Color InactiveBorder => FromKnownColor(System.Drawing.KnownColor.InactiveBorder);
    public static Color InactiveCaption => FromKnownColor(System.Drawing.KnownColor.InactiveCaption);
    public static Color InactiveCaptionText => FromKnownColor(System.Drawing.KnownColor.InactiveCaptionText);
    public static Color IndianRed => FromKnownColor(System.Drawing.KnownColor.IndianRed);
    public static Color Indigo => FromKnownColor(System.Drawing.KnownColor.Indigo);
    public static Color Info => FromKnownColor(System.Drawing.KnownColor.Info);
    public static Color InfoText => FromKnownColor(System.Drawing.KnownColor.InfoText);
    public static Color Ivory => FromKnownColor(System.Drawing.KnownColor.Ivory);
    public static Color Khaki => FromKnownColor(System.Drawing.KnownColor.Khaki);
    public static Color Lavender => FromKnownColor(System.Drawing.KnownColor.Lavender);
    public static Color LavenderBlush => FromKnownColor(System.Drawing.KnownColor.LavenderBlush);
    public static Color LawnGreen => FromKnownColor(System.Drawing.KnownColor.LawnGreen);
    public static Color LemonChiffon => FromKnownColor(System.Drawing.KnownColor.LemonChiffon);
    public static Color LightBlue => FromKnownColor(System.Drawing.KnownColor.LightBlue);
    public static Color LightCoral => FromKnownColor(System.Drawing.KnownColor.LightCoral);
    public static Color LightCyan => FromKnownColor(System.Drawing.KnownColor.LightCyan);
    public static Color LightGoldenrodYellow => FromKnownColor(System.Drawing.KnownColor.LightGoldenrodYellow);
    public static Color LightGray => FromKnownColor(System.Drawing.KnownColor.LightGray);
    public static Color LightGreen => FromKnownColor(System.Drawing.KnownColor.LightGreen);
    public static Color LightPink => FromKnownColor(System.Drawing.KnownColor.LightPink);
    public static Color LightSalmon => FromKnownColor(System.Drawing.KnownColor.LightSalmon);
    public static Color LightSeaGreen => FromKnownColor(System.Drawing.KnownColor.LightSeaGreen);
    public static Color LightSkyBlue => FromKnownColor(System.Drawing.KnownColor.LightSkyBlue);
    public static Color LightSlateGray => FromKnownColor(System.Drawing.KnownColor.LightSlateGray);
    public static Color LightSteelBlue => FromKnownColor(System.Drawing.KnownColor.LightSteelBlue);
    public static Color LightYellow => FromKnownColor(System.Drawing.KnownColor.LightYellow);
    public static Color Lime => FromKnownColor(System.Drawing.KnownColor.Lime);
    public static Color LimeGreen => FromKnownColor(System.Drawing.KnownColor.LimeGreen);
    public static Color Linen => FromKnownColor(System.Drawing.KnownColor.Linen);
    public static Color Magenta => FromKnownColor(System.Drawing.KnownColor.Magenta);
    public static Color Maroon => FromKnownColor(System.Drawing.KnownColor.Maroon);
    public static Color MediumAquamarine => FromKnownColor(System.Drawing.KnownColor.MediumAquamarine);
    public static Color MediumBlue => FromKnownColor(System.Drawing.KnownColor.MediumBlue);
    public static Color MediumOrchid => FromKnownColor(System.Drawing.KnownColor.MediumOrchid);
    public static Color MediumPurple => FromKnownColor(System.Drawing.KnownColor.MediumPurple);
    public static Color MediumSeaGreen => FromKnownColor(System.Drawing.KnownColor.MediumSeaGreen);
    public static Color MediumSlateBlue => FromKnownColor(System.Drawing.KnownColor.MediumSlateBlue);
    public static Color MediumSpringGreen => FromKnownColor(System.Drawing.KnownColor.MediumSpringGreen);
    public static Color MediumTurquoise => FromKnownColor(System.Drawing.KnownColor.MediumTurquoise);
    public static Color MediumVioletRed => FromKnownColor(System.Drawing.KnownColor.MediumVioletRed);
    public static Color Menu => FromKnownColor(System.Drawing.KnownColor.Menu);
    public static Color MenuText => FromKnownColor(System.Drawing.KnownColor.MenuText);
    public static Color MidnightBlue => FromKnownColor(System.Drawing.KnownColor.MidnightBlue);
    public static Color MintCream => FromKnownColor(System.Drawing.KnownColor.MintCream);
    public static Color MistyRose => FromKnownColor(System.Drawing.KnownColor.MistyRose);
    public static Color Moccasin => FromKnownColor(System.Drawing.KnownColor.Moccasin);
    public static Color NavajoWhite => FromKnownColor(System.Drawing.KnownColor.NavajoWhite);
    public static Color Navy => FromKnownColor(System.Drawing.KnownColor.Navy);
    public static Color OldLace => FromKnownColor(System.Drawing.KnownColor.OldLace);
    public static Color Olive => FromKnownColor(System.Drawing.KnownColor.Olive);
    public static Color OliveDrab => FromKnownColor(System.Drawing.KnownColor.OliveDrab);
    public static Color Orange => FromKnownColor(System.Drawing.KnownColor.Orange);
    public static Color OrangeRed => FromKnownColor(System.Drawing.KnownColor.OrangeRed);
    public static Color Orchid => FromKnownColor(System.Drawing.KnownColor.Orchid);
    public static Color PaleGoldenrod => FromKnownColor(System.Drawing.KnownColor.PaleGoldenrod);
    public static Color PaleGreen => FromKnownColor(System.Drawing.KnownColor.PaleGreen);
    public static Color PaleTurquoise => FromKnownColor(System.Drawing.KnownColor.PaleTurquoise);
    public static Color PaleVioletRed => FromKnownColor(System.Drawing.KnownColor.PaleVioletRed);
    public static Color PapayaWhip => FromKnownColor(System.Drawing.KnownColor.PapayaWhip);
    public static Color PeachPuff => FromKnownColor(System.Drawing.KnownColor.PeachPuff);
    public static Color Peru => FromKnownColor(System.Drawing.KnownColor.Peru);
    public static Color Pink => FromKnownColor(System.Drawing.KnownColor.Pink);
    public static Color Plum => FromKnownColor(System.Drawing.KnownColor.Plum);
    public static Color PowderBlue => FromKnownColor(System.Drawing.KnownColor.PowderBlue);
    public static Color Purple => FromKnownColor(System.Drawing.KnownColor.Purple);
    public static Color Red => FromKnownColor(System.Drawing.KnownColor.Red);
    public static Color RosyBrown => FromKnownColor(System.Drawing.KnownColor.RosyBrown);
    public static Color RoyalBlue => FromKnownColor(System.Drawing.KnownColor.RoyalBlue);
    public static Color SaddleBrown => FromKnownColor(System.Drawing.KnownColor.SaddleBrown);
    public static Color Salmon => FromKnownColor(System.Drawing.KnownColor.Salmon);
    public static Color SandyBrown => FromKnownColor(System.Drawing.KnownColor.SandyBrown);
    public static Color ScrollBar => FromKnownColor(System.Drawing.KnownColor.ScrollBar);
    public static Color SeaGreen => FromKnownColor(System.Drawing.KnownColor.SeaGreen);
    public static Color SeaShell => FromKnownColor(System.Drawing.KnownColor.SeaShell);
    public static Color Sienna => FromKnownColor(System.Drawing.KnownColor.Sienna);
    public static Color Silver => FromKnownColor(System.Drawing.KnownColor.Silver);
    public static Color SkyBlue => FromKnownColor(System.Drawing.KnownColor.SkyBlue);
    public static Color SlateBlue => FromKnownColor(System.Drawing.KnownColor.SlateBlue);
    public static Color SlateGray => FromKnownColor(System.Drawing.KnownColor.SlateGray);
    public static Color Snow => FromKnownColor(System.Drawing.KnownColor.Snow);
    public static Color SpringGreen => FromKnownColor(System.Drawing.KnownColor.SpringGreen);
    public static Color SteelBlue => FromKnownColor(System.Drawing.KnownColor.SteelBlue);
    public static Color Tan => FromKnownColor(System.Drawing.KnownColor.Tan);
    public static Color Teal => FromKnownColor(System.Drawing.KnownColor.Teal);
    public static Color Thistle => FromKnownColor(System.Drawing.KnownColor.Thistle);
    public static Color Tomato => FromKnownColor(System.Drawing.KnownColor.Tomato);
    public static Color Transparent => FromKnownColor(System.Drawing.KnownColor.Transparent);
    public static Color Turquoise => FromKnownColor(System.Drawing.KnownColor.Turquoise);
    public static Color Violet => FromKnownColor(System.Drawing.KnownColor.Violet);
    public static Color Wheat => FromKnownColor(System.Drawing.KnownColor.Wheat);
    public static Color White => FromKnownColor(System.Drawing.KnownColor.White);
    public static Color WhiteSmoke => FromKnownColor(System.Drawing.KnownColor.WhiteSmoke);
    public static Color Window => FromKnownColor(System.Drawing.KnownColor.Window);
    public static Color WindowFrame => FromKnownColor(System.Drawing.KnownColor.WindowFrame);
    public static Color WindowText => FromKnownColor(System.Drawing.KnownColor.WindowText);
    public static Color Yellow => FromKnownColor(System.Drawing.KnownColor.Yellow);
    public static Color YellowGreen => FromKnownColor(System.Drawing.KnownColor.YellowGreen);
}
