using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>An RGB color.</summary>
internal sealed class RgbColor {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ColorValue Color;
	#region Constructors
	public RgbColor(in ColorValue i) { Color=i; }
	//[[Description("Gets a RGB color from RGB values.")]]
	public static RgbColor FromRgb(int a,int b,int e) { ColorValue g=ColorValue.FromBytes(255,a,b,e);
		return new RgbColor(in g); }
	//[[Description("Gets a RGB color from packed ARGB bits.")]]
	public static RgbColor FromRgb(int a) { var g=ColorValue.FromBytes(a>>24&0xff,a>>16&0xff,a>>8&0xff,a&0xff);
		return new RgbColor(in g); }
	#endregion Constructors
	#region Properties
	//[[Description("Gets RGB bits.")]]
	public int ToRgbInt() { return (Color.GetPrimaryByte()<<16|Color.GetSecondaryByte()<<8|Color.GetTertiaryByte()); }
	//[[Description("Gets the intensity of red in the color.   From 0 to 255.")]]
	public byte GetRed() { return Color.GetPrimaryByte(); }
	//[[Description("Gets the intensity of green in the color.   From 0 to 255.")]]
	public byte GetGreen() { return Color.GetSecondaryByte(); }
	//[[Description("Gets the intensity of blue in the color.   From 0 to 255.")]]
	public byte GetBlue() { return Color.GetTertiaryByte(); }
	#endregion Properties
	#region Common
	//[[Description("Gets black.")]]
	public static RgbColor Black() { return FromRgb(0,0,0); }
	//[[Description("Gets white.")]]
	public static RgbColor White() { return FromRgb(255,255,255); }
	//[[Description("Casts to a color value.")]]
	public static implicit operator ColorValue(RgbColor input) { return input.Color; }
	#endregion Common
}
