/*
 * Wraps one native text run: a native handle, the native layout function pointer, and the
 * transform, anchors, style and flags supplied at construction. Layout packs its arguments into a
 * LayoutRequest and calls the native function with the handle and that request. NativeReader then
 * decodes the returned pointer and length. The delegate for the function pointer is built on the
 * first layout call and reused afterwards. The other members test the flags or forward to the
 * transform, anchor and style objects.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

internal sealed partial class NativeTextRun : INameValidator
{
	private RectOptions startAnchor;
	private RectOptions endAnchor;
	private StrokeParameters transform;
	private ShadingData style;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint handle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint layoutFunction;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeLayout layoutDelegate;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RunFlags flags;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PinnedBufferBinding binding;
	internal NativeTextRun (nint handle, nint layoutFunction, StrokeParameters transform, RunFlags flags, RectOptions startAnchor, ShadingData style, RectOptions endAnchor, PinnedBufferBinding binding)
	{
		this.handle = handle;
		this.layoutFunction = layoutFunction;
		layoutDelegate = null;
		SetTransform (transform);
		this.flags = flags;
		SetStartAnchor (startAnchor);
		SetStyle (style);
		SetEndAnchor (endAnchor);
		this.binding = binding;
	}
	/// <summary>
	/// Always returns true; the name is only passed on to the pinned-buffer binding.
	/// </summary>
	public bool Validate (string name)
	{
		binding.Apply (name);
		return true;
	}
	public PendingFontData Layout (ColorSpace2 content, LayoutOptions options, int length)
	{
		return LayoutRun (new LayoutRequest (content, options, length));
	}
	internal PendingFontData LayoutRun (LayoutRequest request)
	{
		// Built from layoutFunction on first use; the constructor leaves it null, so the
		// conversion happens once per instance.
		if (layoutDelegate == null)
			layoutDelegate = (NativeLayout)NativeInterop.GetDelegateFromFunctionPointer (layoutFunction, typeof (NativeLayout));
		ErrorThrower.Default ();
		nint result;
		int length;
		// The request goes by reference as an input; the native call fills result and length,
		// which NativeReader then reads.
		layoutDelegate.Invoke (handle, ref request, out result, out length);
		NativeReader reader = new NativeReader (result, length);
		return reader.Read ();
	}
	public bool IsItalic ()
	{
		return (flags & RunFlags.Italic) == RunFlags.Italic;
	}
	public bool IsBold ()
	{
		return (flags & RunFlags.Bold) == RunFlags.Bold;
	}
	internal RectOptions StartAnchor ()
	{
		return startAnchor;
	}
	private void SetStartAnchor (RectOptions value)
	{
		startAnchor = value;
	}
	internal RectOptions EndAnchor ()
	{
		return endAnchor;
	}
	private void SetEndAnchor (RectOptions value)
	{
		endAnchor = value;
	}
	public PathSegment2 StartBox ()
	{
		if (StartAnchor () == null)
			return null;
		return StartAnchor ().GetContext ();
	}
	public PathSegment2 EndBox ()
	{
		if (EndAnchor () == null)
			return null;
		return EndAnchor ().GetContext ();
	}
	public StrokeParameters Transform ()
	{
		return transform;
	}
	private void SetTransform (StrokeParameters value)
	{
		transform = value;
	}
	internal double Scale ()
	{
		// Without a transform the run counts as unscaled (1), and Rotation reports -1.
		if (Transform () == null)
			return 1d;
		return Transform ().GetScale ();
	}
	internal int Rotation ()
	{
		if (Transform () == null)
			return -1;
		return Transform ().GetOrder ();
	}
	internal ShadingData Style ()
	{
		return style;
	}
	private void SetStyle (ShadingData value)
	{
		style = value;
	}
	/// <summary>
	/// These style accessors don't check for null, so they need a non-null style from the
	/// constructor.
	/// </summary>
	public AffineTransform Font ()
	{
		return Style ().GetColorSpace ();
	}
	public double FontSize ()
	{
		return Style ().GetStartX ();
	}
	public double LineSpacing ()
	{
		return Style ().GetStartY ();
	}
	public ExtendMode Alignment ()
	{
		return Style ().GetExtendFlags ();
	}
	public CapStyle Direction ()
	{
		return Style ().GetGradientType ();
	}
	public double[] Tabs ()
	{
		return Style ().GetCoefficients ();
	}
	public double Kerning ()
	{
		return Style ().GetDomainStart ();
	}
	public double Tracking ()
	{
		return Style ().GetDomainEnd ();
	}
	public double Baseline ()
	{
		return Style ().GetTintLimit ();
	}
	internal struct LayoutRequest
	{
		public ColorSpace2 content;
		public LayoutOptions options;
		public int length;
		public LayoutRequest (ColorSpace2 content, LayoutOptions options, int length = 0)
		{
			this.content = content;
			this.options = options;
			// Lengths of zero or less are stored as 0: -5 becomes 0, while 12 stays 12.
			this.length = length > 0 ? length : 0;
		}
	}
	/// <summary>
	/// Winapi selects the platform's default calling convention, and the field order of
	/// LayoutRequest is the layout the native side receives.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	private delegate void NativeLayout (nint handle, [In] ref LayoutRequest request, out nint result, out int length);
}
