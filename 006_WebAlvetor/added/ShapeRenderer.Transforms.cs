// Restored for the build: two helpers of the older copy's SWF renderer base, ported (030_WebAlvetor/src/WebAlvetor/
// FlashEngine/SwfRenderer.cs, rule 1; ShapeRenderer's CreateImage/CreateIndexedImage are SwfPdfRenderer.GetImage's
// twins, which call them at the same points):
// - NormalizeTransform(colorTransform) = GetNullableEffectiveColorTransform: the renderer-wide transform (ParentTransform,
//   combined with a child's as ElementPairFactory.CreateFor(ParentTransform, …) where the older code combines with
//   ColorTransformD.Combine(_colorTransform, …)) applied before the given one, or null when there is none or it is the
//   identity. ElementPairFactory's members follow ColorTransformD's in order (GetPrimaryInfo = TransformType …
//   Normalize = Transform, IsEnabled = IsIdentity, IsReady = IsOpaque, IsConnected = ColorIsIndependent, IsActive =
//   AlphaIsIndependent, GetRatio = Alpha; GetImage's twin reads IsConnected/IsActive/IsReady where the older reads
//   ColorIsIndependent/AlphaIsIndependent/IsOpaque).
// - BuildPlacement(colorTransform) = GetEffectiveColorTransform: the same combination as a colour matrix (identity when
//   there is none), the key part TryFindMatch takes beside node and matrix (the older AddPatternKey(style, ctm,
//   GetEffectiveColorTransform(colorTransform), out key)); ColorMatrix3 is the older ColorMatrixD (its (ISystemSnapshot)
//   constructor takes any transform, so the combined one is always wrapped).
// - ExtractBytes(ref data, length) = DecompressAndDiscardCompressed: inflate expecting exactly length bytes; on a mismatch
//   the reader is dropped and null returned; otherwise the inflated bytes are kept and the compressed copy released.
internal sealed partial class ShapeRenderer
{
	private ISystemSnapshot NormalizeTransform(ISystemSnapshot colorTransform) {
		if (ParentTransform != null && colorTransform != null) {
			colorTransform = ElementPairFactory.CreateFor(ParentTransform, colorTransform);
		}
		else if (ParentTransform != null) {
			colorTransform = ParentTransform;
		}
		else if (colorTransform == null) {
			return null;
		}
		ElementPairFactory factory = colorTransform as ElementPairFactory;
		if (factory != null && factory.IsEnabled()) {
			return null;
		}
		return colorTransform;
	}

	private ColorMatrix3 BuildPlacement(ISystemSnapshot colorTransform) {
		if (ParentTransform != null && colorTransform != null) {
			return new ColorMatrix3(ElementPairFactory.CreateFor(ParentTransform, colorTransform));
		}
		else if (ParentTransform != null) {
			return new ColorMatrix3(ParentTransform);
		}
		else if (colorTransform != null) {
			return new ColorMatrix3(colorTransform);
		}
		return new ColorMatrix3();
	}

	private static byte[] ExtractBytes(ref CompressedStreamReader data, int length) {
		int inflatedLength = length;
		byte[] bytes = data.Inflate(ref inflatedLength);
		if (inflatedLength != length) {
			data = null;
			return null;
		}
		data.SetPresetData(bytes);
		data.SetData(null);
		return bytes;
	}
}
