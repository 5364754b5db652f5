// TextStyle3's settings read and written under other names. Obfuscated names follow the properties'
// declaration order one per property from Size (amqo) to FontId (amrh: the one int among them, read as the
// saved font id): amqo = Size (set to the box height and handed as the measuring size), amqq =
// CharacterSpacing (set to the spare width over the gaps between characters), amqs = LineSpacing; plain
// names: CharSpacing = CharacterSpacing (set beside WordSpacing), HorizontalPosition/HPos and VPos =
// HorizontalPositioning/VerticalPositioning (the one horizontal/vertical pair), String = StyleDescription
// (Canvas writes back the text ToString returned).
partial class TextStyle3
{
	public double amqo { get { return Size; } set { Size = value; } }
	public double amqq { get { return CharacterSpacing; } set { CharacterSpacing = value; } }
	public double amqs { set { LineSpacing = value; } }
	public int amrh { get { return FontId; } set { FontId = value; } }
	public double CharSpacing { get { return CharacterSpacing; } set { CharacterSpacing = value; } }
	public double HorizontalPosition { get { return HorizontalPositioning; } set { HorizontalPositioning = value; } }
	public double HPos { set { HorizontalPositioning = value; } }
	public double VPos { set { VerticalPositioning = value; } }
	public string String { set { StyleDescription = value; } }
}
