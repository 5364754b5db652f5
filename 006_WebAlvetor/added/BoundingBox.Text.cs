using System.Globalization;

sealed partial class BoundingBox {
	public string GetString () {
		return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", GetLeft (), GetTop (), GetRight (), GetBottom ());
	}
	public string Text {
		get { return GetString (); }
		set { Parse (value); }
	}
	public BoundingBox ToRect () {
		return new BoundingBox (this);
	}
}
