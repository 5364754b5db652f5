// Restored for the build: LineLayoutWriter's glyph-run view reads ImageOptions' getters under their obfuscated
// names. The names follow the members' declaration order from GetName (dwy), each private setter taking the next name:
// dwy GetName (string: the run's Text), dxa GetPixelBuffer (AffineTransform: its .abht handle and itself build the run
// matrix), dxc GetWeightsA (double[]: CharCount is its Length, the advances are summed from it), dxe GetWeightsB
// (double[]: the offsets), dxu GetMarginRight (double), dya/dyb/dyc HasMask/HasInvert/IsNone (bool); every name's
// position lands on a getter of the type its caller needs.
partial class ImageOptions
{
	public string dwy() { return GetName(); }

	public AffineTransform dxa() { return GetPixelBuffer(); }

	public double[] dxc() { return GetWeightsA(); }

	public double[] dxe() { return GetWeightsB(); }

	public double dxu() { return GetMarginRight(); }

	internal bool dya() { return HasMask(); }

	internal bool dyb() { return HasInvert(); }

	internal bool dyc() { return IsNone(); }
}
