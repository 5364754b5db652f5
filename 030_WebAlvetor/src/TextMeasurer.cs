using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Measures text on a small internal canvas.
/// </summary>
internal sealed class TextMeasurer : IDisposable {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Canvas2 Page;

	// The canvas size is meaningless here; only its resolution matters.
	private TextMeasurer() {
		Page = Canvas2.ahge(1d, 1d, 72, 72);
	}

	public static TextMeasurer Create(PageSettings settings) {

		// Only settings where both values equal 1 are accepted; anything else throws.
		if(settings.acry() != 1 || settings.acrz() != 1) {

			throw new ArgumentException(StringTable.anny(1402602705));
		}

		return new TextMeasurer();
	}

	/// <summary>
	/// The finalizer runs Dispose so that Page is released even if the caller never disposes.
	/// </summary>
	~TextMeasurer() {
		this.Dispose();
	}

	public void Dispose() {
		Page.Dispose();
		GC.SuppressFinalize(this);
	}

	public IntPtr GetHandle() {
		throw new NotImplementedException(StringTable.anny(1402603109));
	}

	public void SetHandle(IntPtr handle) {
		throw new NotImplementedException(StringTable.anny(1402603109));
	}

	/// <summary>
	/// Measures the size of a string.
	/// </summary>
	/// <param name="text">The string to measure.</param>
	/// <param name="font">The font to use.</param>
	/// <param name="maxSize">The maximum size allowed for the bounding box.</param>
	public Extent MeasureText(string text, ResourceHandle font, Extent maxSize) {

		Extent size = default(Extent);
		// The renderer is disposed in the finally block even when measuring throws.
		CanvasRenderer renderer = new CanvasRenderer(Page);

		try {
			RectF bounds = new RectF(0d, 0d, maxSize.omz(), maxSize.onb());

			NativeStringLayout layout = default(NativeStringLayout);
			layout.ilo();

			IndexRange[] ranges = new IndexRange[] {
				new IndexRange(0, text.Length - 1),
			};
			layout.ils<IndexRange>(ArrayWrapper.anmc(ranges));

			// The size grows to the furthest right and bottom edge of any character rectangle. It
			// starts at zero, so no rectangles gives 0 by 0.
			foreach(List<RectF> line in renderer.MeasureCharacters<FontHandle>(text, ref font.Binding, ref bounds, ref layout)) {

				foreach(RectF rect in line) {

					size.ona(Math.Max(size.omz(), rect.X + rect.Width));
					size.onc(Math.Max(size.onb(), rect.Y + rect.Height));
				}
			}

		} finally {

			((IDisposable)renderer).Dispose();
		}

		// Sizes are measured at 72 DPI and scaled to 96 DPI, so a width of 36 becomes 48.
		return new Extent(size.omz() * (96.0 / 72), size.onb() * (96.0 / 72));
	}

	public Extent MeasureText(string text, ResourceHandle font, int maxWidth) {
		// An int.MaxValue height leaves the height effectively unbounded.
		return MeasureText(text, font, new Extent(maxWidth, int.MaxValue));
	}

	public Extent MeasureText(string text, ResourceHandle font) {
		return MeasureText(text, font, new Extent(int.MaxValue, int.MaxValue));
	}
}
