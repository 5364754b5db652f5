using System;
using WebAlvetor.IG.Internal;

internal partial struct ColorHandle
{
	internal static ColorHandle CreateNew() {
		return new ColorHandle(Product.Uses32Bit ? NativeMethods.NColor_New(NativeHandleHolder.GetHandle(), IntPtr.Zero) : NativeMethods.NColor_New64(NativeHandleHolder.GetHandle(), IntPtr.Zero));
	}
	internal ColorHandle Copy() {
		return new ColorHandle(Product.Uses32Bit ? NativeMethods.NColor_New(NativeHandleHolder.GetHandle(), this.handle) : NativeMethods.NColor_New64(NativeHandleHolder.GetHandle(), this.handle));
	}
	public string GetString() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_String(this.handle) : NativeMethods.NColor_get_String64(this.handle);
	}
	public int GetRed() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Red(this.handle) : NativeMethods.NColor_get_Red64(this.handle);
	}
	public int GetGreen() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Green(this.handle) : NativeMethods.NColor_get_Green64(this.handle);
	}
	public int GetBlue() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Blue(this.handle) : NativeMethods.NColor_get_Blue64(this.handle);
	}
	public int GetGray() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Gray(this.handle) : NativeMethods.NColor_get_Gray64(this.handle);
	}
	public int GetCyan() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Cyan(this.handle) : NativeMethods.NColor_get_Cyan64(this.handle);
	}
	public int GetMagenta() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Magenta(this.handle) : NativeMethods.NColor_get_Magenta64(this.handle);
	}
	public int GetYellow() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Yellow(this.handle) : NativeMethods.NColor_get_Yellow64(this.handle);
	}
	public int GetBlack() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Black(this.handle) : NativeMethods.NColor_get_Black64(this.handle);
	}
	public string GetName() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Name(this.handle) : NativeMethods.NColor_get_Name64(this.handle);
	}
}
