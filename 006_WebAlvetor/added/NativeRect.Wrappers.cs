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

	public static NativeRect Create()
		{ return new NativeRect(Product.Uses32Bit ? RectInterop.NRectNew(NativeHandleHolder.GetHandle(), System.IntPtr.Zero) : RectInterop.NRectNew64(NativeHandleHolder.GetHandle(), System.IntPtr.Zero)); }

	public NativeRect Copy()
		{ return new NativeRect(Product.Uses32Bit ? RectInterop.NRectNew(NativeHandleHolder.GetHandle(), m_rect) : RectInterop.NRectNew64(NativeHandleHolder.GetHandle(), m_rect)); }
}
