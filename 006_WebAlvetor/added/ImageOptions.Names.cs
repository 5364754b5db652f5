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
