using WebAlvetor.IG.Internal;

internal partial struct EffectHandle
{
	public static EffectHandle Create(string name) {
		return new EffectHandle(Product.Uses32Bit ? EffectNative.NewFromString32(NativeHandleHolder.GetHandle(), name) : EffectNative.NewFromString64(NativeHandleHolder.GetHandle(), name));
	}

	public string GetLabel() {
		return Product.Uses32Bit ? EffectNative.GetDescription32(p) : EffectNative.GetDescription64(p);
	}

	public string GetParameterTable() {
		return Product.Uses32Bit ? EffectNative.GetParameters32(p) : EffectNative.GetParameters64(p);
	}

	public string SetParameter(string parameter, string value) {
		return Product.Uses32Bit ? EffectNative.ApplyParameter32(p, parameter, value) : EffectNative.ApplyParameter64(p, parameter, value);
	}

	public string Apply(NativeThingHandle bitmap) {
		return Product.Uses32Bit ? EffectNative.Apply32(p, bitmap.GetRawPointer()) : EffectNative.Apply64(p, bitmap.GetRawPointer());
	}

	public static string GetEffectList() {
		return Product.Uses32Bit ? EffectNative.GetNames32(NativeHandleHolder.GetHandle()) : EffectNative.GetNames64(NativeHandleHolder.GetHandle());
	}
}
