using WebAlvetor.IG.Internal;

internal partial struct NativeRect
{
	internal partial struct NativeRectView
	{
		public string GetText()
			{ ErrorThrower.Default(); return Product.Uses32Bit ? DoubleRectInterop.NDRectGetString(m_rect) : DoubleRectInterop.NDRectGetString64(m_rect); }
	}
}
