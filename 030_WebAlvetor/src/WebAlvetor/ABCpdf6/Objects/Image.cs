/*
 * Declares interpolation modes as single bits, with Auto as zero.
 */
namespace WebAlvetor.ABCpdf6.Objects {
	internal enum Interpolation {
		Auto=0x0,
		NearestNeighbor=0x1,
		Linear=0x2,
		Cubic=0x4,
		Super=0x8,
		Lanczos=0x10
	}
	
	/// <summary>
	/// Rendering intents count up from 0 to 3.
	/// </summary>
	internal enum RenderingIntent {
		Perceptual,
		RelativeColorimetric,
		Saturation,
		AbsoluteColorimetric
	}

}
