// Restored for the build: the content interpreters (ImageInfoScanner, TextExtractor, ResourceCounter) read the
// graphics state's getters under other names. ResourceCounter and ImageInfoScanner are twins (StrokeColor/FillColor
// add the stroke/fill colour space, StrokePattern/FillPattern the stroke/fill pattern name, a form XObject's child
// copies the transform and multiplies the form matrix into it), and the obfuscated names follow the getters'
// declaration order (kjr, kjs, kju, kjy, kkc = GetPathBuffer, GetStrokeColorSpace, GetFillColorSpace,
// GetStrokePatternName, GetFillPatternName with each setter between).
partial class ContentInterpreter2
{
	partial class GraphicsState
	{
		public AffineTransform GetTransform() => GetPathBuffer();

		public AffineTransform kjr() => GetPathBuffer();

		public string kjs() => GetStrokeColorSpace();

		public string kju() => GetFillColorSpace();

		public string GetStrokePattern() => GetStrokePatternName();

		public string kjy() => GetStrokePatternName();

		public string GetFillPattern() => GetFillPatternName();

		public string kkc() => GetFillPatternName();
	}
}
