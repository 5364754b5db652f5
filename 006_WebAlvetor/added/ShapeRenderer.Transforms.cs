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
