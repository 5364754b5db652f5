internal static partial class CoordinateTransform {
	public static XRect2 ToRect(string text) {
		return LoadTransform(text);
	}

	public static BoundingBox ToRect(BoundingBox box) {
		return ApplyTransform(box);
	}

	public static BoundingBox ToPoint(BoundingBox box) {
		return ApplyTransform(box);
	}

	public static BoundingBox MapRect(BoundingBox box) {
		return ApplyTransform(box);
	}
}
