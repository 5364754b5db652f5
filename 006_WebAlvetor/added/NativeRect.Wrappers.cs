// Restored for the build: wrappers of entry points NativeRect declares (RectInterop) and wraps nowhere, under the names
// the code calls.
// - GetTop/GetLeft/GetBottom/GetRight/GetWidth/GetHeight: the readers beside the existing SetTop … SetHeight
//   (NRect_get_*; XRect2's Top/Left/Bottom/Right/Width/Height getters call them).
// - aahx(): XRect2's constructors take a new rect from `NativeRect.aahx()` and test it with IsSatisfied; Commit deletes
//   it and releases the holder reference the private constructor takes. NRect_New on the holder's engine handle with no
//   source rect (NativeHandle.Create makes a new transform the same way).
// - aahy(): Document2's DrawRectangle/PageSize setters: "The old rectangle gets its own native copy" (`agax =
//   agax.aahy()`): NRect_New with this rect as the source.
using WebAlvetor.IG.Internal;

internal partial struct NativeRect
{
	public double GetTop()
		{ return Product.Uses32Bit ? RectInterop.NRectGetTop(m_rect) : RectInterop.NRectGetTop64(m_rect); }
	public double GetLeft()
		{ return Product.Uses32Bit ? RectInterop.NRectGetLeft(m_rect) : RectInterop.NRectGetLeft64(m_rect); }
	public double GetBottom()
		{ return Product.Uses32Bit ? RectInterop.NRectGetBottom(m_rect) : RectInterop.NRectGetBottom64(m_rect); }
	public double GetRight()
		{ return Product.Uses32Bit ? RectInterop.NRectGetRight(m_rect) : RectInterop.NRectGetRight64(m_rect); }
	public double GetWidth()
		{ return Product.Uses32Bit ? RectInterop.NRectGetWidth(m_rect) : RectInterop.NRectGetWidth64(m_rect); }
	public double GetHeight()
		{ return Product.Uses32Bit ? RectInterop.NRectGetHeight(m_rect) : RectInterop.NRectGetHeight64(m_rect); }

	public static NativeRect aahx()
		{ return new NativeRect(Product.Uses32Bit ? RectInterop.NRectNew(NativeHandleHolder.GetHandle(), System.IntPtr.Zero) : RectInterop.NRectNew64(NativeHandleHolder.GetHandle(), System.IntPtr.Zero)); }

	public NativeRect aahy()
		{ return new NativeRect(Product.Uses32Bit ? RectInterop.NRectNew(NativeHandleHolder.GetHandle(), m_rect) : RectInterop.NRectNew64(NativeHandleHolder.GetHandle(), m_rect)); }
}
