using WebAlvetor.IG.Internal;

// Restored for the build: the view's text getter beside its SetText (NDRect_put_String), over the declared
// NDRect_get_String (DoubleRectInterop.NDRectGetString), as NativeRect.GetText reads NRect_get_String beside its SetText.
internal partial struct NativeRect
{
	internal partial struct NativeRectView
	{
		public string GetText()
			{ ErrorThrower.Default(); return Product.Uses32Bit ? DoubleRectInterop.NDRectGetString(m_rect) : DoubleRectInterop.NDRectGetString64(m_rect); }
	}
}
