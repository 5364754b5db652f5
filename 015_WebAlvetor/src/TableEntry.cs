/*
 * Immutable entry whose color is given either as a ColorValue or as a non-negative index. It also
 * holds a position, opacity, scale, enabled flag and a secondary color taken from the point. Both
 * constructors set every other field first and build Descriptor last, because BuildDescriptor
 * reads those fields. The descriptor joins table strings with the values in a fixed order.
 */
#pragma warning disable

internal sealed class TableEntry {
	
	public readonly string Descriptor;
	
	public readonly ColorValue PrimaryColor;
	
	public readonly int ColorIndex;
	
	public readonly int Position;
	
	public readonly double Opacity;
	
	public readonly double Scale;
	
	public readonly bool IsEnabled;
	
	public readonly ColorValue SecondaryColor;
	
	public TableEntry(ColorValue color, int position, ScaledPoint point, bool enabled) {
		this.PrimaryColor = color;
		this.ColorIndex = -1;
		this.Position = position;
		// Opacity comes from point.X but falls back to 1.0 outside (0, 1]. For example, 0.4 stays
		// 0.4, while 0 and 1.5 both become 1.0.
		this.Opacity = this.ClampOpacity(point.X);
		this.Scale = point.Y;
		this.IsEnabled = enabled;
		this.SecondaryColor = new ColorValue(point.acml);
		this.Descriptor = this.BuildDescriptor();
	}
	
	public TableEntry(int colorIndex, int position, ScaledPoint point, bool enabled) {
		// PrimaryColor stays null, so BuildDescriptor uses the index; a negative index makes it
		// throw PathException.
		this.PrimaryColor = null;
		this.ColorIndex = colorIndex;
		this.Position = position;
		this.Opacity = this.ClampOpacity(point.X);
		this.Scale = point.Y;
		this.IsEnabled = enabled;
		this.SecondaryColor = new ColorValue(point.acml);
		this.Descriptor = this.BuildDescriptor();
	}
	
	private double ClampOpacity(double value) {
		if (value <= 0.0 || value > 1.0) {
			return 1.0;
		}
		return value;
	}
	
	private string BuildDescriptor() {
		string descriptor = StringTable.adwg(1990524359);
		if (this.PrimaryColor != null) {
			// Channels are scaled by 255 and truncated by the byte cast, so 0.5 gives 127, not
			// 128.
			byte red = (byte)(this.PrimaryColor.Red * 255.0);
			byte green = (byte)(this.PrimaryColor.Green * 255.0);
			byte blue = (byte)(this.PrimaryColor.Blue * 255.0);
			descriptor = descriptor + StringTable.adwg(1990499804) + red.ToString(StringTable.adwg(1990523656)) + green.ToString(StringTable.adwg(1990523656)) + blue.ToString(StringTable.adwg(1990523656));
		} else {
			if (this.ColorIndex >= 0) {
				descriptor = descriptor + StringTable.adwg(1990515627) + this.ColorIndex.ToString();
			} else {
				throw new PathException(StringTable.adwg(1990202905));
			}
		}
		// With opacity in (0, 1], alpha ranges from 0 to 255; for example, 1.0 gives 255 and 0.002
		// gives 0.
		byte alpha = (byte)(this.Opacity * 255.0);
		descriptor = descriptor + StringTable.adwg(1990494997) + alpha.ToString(StringTable.adwg(1990523656));
		// A negative position is written as a table string instead of a number.
		descriptor = descriptor + StringTable.adwg(1990503333) + (this.Position >= 0 ? this.Position.ToString() : StringTable.adwg(1990520510));
		descriptor = descriptor + StringTable.adwg(1990524646) + this.Scale.ToString(StringTable.adwg(1990202980));
		// The secondary color always comes from point.acml and is encoded the same way as the
		// primary channels.
		byte secondaryRed = (byte)(this.SecondaryColor.Red * 255.0);
		byte secondaryGreen = (byte)(this.SecondaryColor.Green * 255.0);
		byte secondaryBlue = (byte)(this.SecondaryColor.Blue * 255.0);
		descriptor = descriptor + StringTable.adwg(1990202990) + secondaryRed.ToString(StringTable.adwg(1990523656)) + secondaryGreen.ToString(StringTable.adwg(1990523656)) + secondaryBlue.ToString(StringTable.adwg(1990523656));
		return descriptor;
	}
}
