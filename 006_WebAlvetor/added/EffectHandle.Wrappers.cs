using WebAlvetor.IG.Internal;

// Restored for the build: EffectHandle's wrappers of the entry points its EffectNative class declares and nothing wraps,
// under the names ImageEffect calls (parameter lists and names agree one for one): Create(name) = NEffect_NewFromString
// on the holder's engine handle (as the other handle factories make their objects; the private constructor takes the
// reference Commit releases), GetLabel = NEffect_get_Description, GetParameterTable = NEffect_get_Parameters (the table
// ImageEffect parses), SetParameter(key, value) = NEffect_ApplyParameter (a non-empty result is the error text),
// Apply(bitmap) = NEffect_Apply on the pixmap object's native pointer, GetEffectList() = NEffect_GetNames (the
// tab-separated effect names).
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
