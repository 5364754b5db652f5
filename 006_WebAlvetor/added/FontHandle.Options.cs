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
