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
