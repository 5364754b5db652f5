// Restored for the build: a morph shape's control point pair read as First/Second by ShapeRenderer's morph path sink,
// which interpolates `control.First` -> `control.Second` by the morph ratio exactly as it does the start/end pairs
// (ColorSpacePair.First/Second): First = Start (the start shape's point), Second = End (the end shape's).
internal partial struct EndpointPair2
{
	public PointD First { get { return Start; } }
	public PointD Second { get { return End; } }
}
