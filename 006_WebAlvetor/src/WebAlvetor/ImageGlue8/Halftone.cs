/*
 * Holds halftone screening settings; ToString builds a dash-joined key containing only the
 * settings that matter for the chosen Type.
 */
namespace WebAlvetor.ImageGlue8 {

	public sealed class Halftone {

		public SpotFunction SpotFunction { get; set; } = WebAlvetor.ImageGlue8.SpotFunction.CosineDot;
		public int SpotAngle { get; set; } = 30;
		public int SpotFrequency = 100;
		public int Threshold { get; set; } = 50;

		public Halftone() { }

		public HalftoneType Type { get; set; }

		public override string ToString() {
			// For example, a Spot halftone left at the defaults gives "Spot-30-100-CosineDot".
			switch (Type) {
				case HalftoneType.Spot:
					return $"{Type}-{SpotAngle}-{SpotFrequency}-{SpotFunction}";
				case HalftoneType.Threshold:
					return $"{Type}-{Threshold}";
				default:
					return Type.ToString();
			}
		}

	}

}
