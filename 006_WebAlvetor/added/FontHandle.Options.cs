// Restored for the build: FontHandle's option readers its own accessors call (GetIntOption / GetStringOption with a
// lookup key and index, 20 calls in FontHandle.cs): NFont_GetOptionInt / NFont_GetOptionString, declared in
// NativeFontMethods and wrapped nowhere, on the holder's context and this font, as GetKernings calls its entry
// point; each branch takes the name whose DllImport is that branch's library.
partial struct FontHandle
{
	internal int GetIntOption(int option, int index) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetOptionInt2(NativeHandleHolder.GetHandle(), this.ptr, option, index) : FontHandle.NativeFontMethods.GetOptionInt(NativeHandleHolder.GetHandle(), this.ptr, option, index);
	}

	internal string GetStringOption(int option, int index) {
		ErrorThrower.Default();
		return WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetOptionString(NativeHandleHolder.GetHandle(), this.ptr, option, index) : FontHandle.NativeFontMethods.GetOptionString2(NativeHandleHolder.GetHandle(), this.ptr, option, index);
	}
}
