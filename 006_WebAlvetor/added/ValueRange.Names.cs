// Restored for the build: ShapeReader fills a morph gradient record's ratio pair as `Keys.First` (start shape) and
// `Keys.Second` (end shape), bytes, in that order: Low and High, which Interpolate blends from start to end.
internal partial struct ValueRange
{
	public byte First { get { return Low; } set { Low = value; } }
	public byte Second { get { return High; } set { High = value; } }
}
