using System.Globalization;

sealed partial class BoundingBox {
	public string GetString () {
		return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", GetLeft (), GetTop (), GetRight (), GetBottom ());
	}
	public string Text {
		get { return GetString (); }
		set { Parse (value); }
	}
	public string GetText () {
		return GetString ();
	}
	public string ToText () {
		return GetString ();
	}
	public string ToRectangleString () {
		return GetString ();
	}
	public string GetBounds () {
		return GetString ();
	}
	public string GetRect () {
		return GetString ();
	}
	public BoundingBox ToRect () {
		return new BoundingBox (this);
	}
}
