/*
 * Keeps one drawable element's placement state: its transform, bounds, scale, blend mode, label
 * and renderer, plus a resource that Dispose releases. Attach builds the transform from a supplied
 * matrix composed with the base transform. ParseState rebuilds transform, bounds, scale and blend
 * mode from a pipe-separated string, and needs the renderer to be set first. BuildSourceKey
 * derives a lookup key and colour settings for a deferred tag.
 */
using System;

internal abstract partial class ElementBase2 : HashedNameBase, IDisposable  {
	public readonly uint Id;

	protected bool isActive;
	protected string label;
	protected BlendMode kind;
	protected IDrawingContext renderer;
	protected AffineMatrix3 baseTransform;
	protected AffineMatrix3 transform;
	protected Bounds3 bounds;
	protected double scale = 1.0;
	protected ElementRegistry context;
	protected PdfImageSupport.ImageEncoderFactory resource;

	protected ElementBase2(AffineMatrix3 a, uint b, ElementRegistry e) {
		baseTransform=a;
		Id=b;
		context=e;
	}

	public void Dispose() {
		if (resource !=null) resource.Dispose();
	}

	public double Left() {
		return bounds.Left;
	}

	public double Top() {
		return bounds.Top;
	}

	public double Right() {
		return bounds.Right;
	}

	public double Bottom() {
		return bounds.Bottom;
	}

	public AffineMatrix3 GetTransform() {
		return transform;
	}

	public IDrawingContext GetRenderer() {
		return renderer;
	}

	public string GetLabel() {
		return label;
	}

	public double GetScale() {
		return scale;
	}

	public bool IsActive() {
		return isActive;
	}

	/// <summary>
	/// transform starts from a clone of the given matrix; baseTransform is appended only when it
	/// does not report IsClipped().
	/// </summary>
	protected void Attach(AffineMatrix3 a) {
		transform=a.Clone();
		if (!baseTransform.IsClipped()) {
			transform.Append(baseTransform);
		}
	}
	protected void Attach(AffineTransform a) {
		transform=new AffineMatrix3(a.NativeMatrix, a);
		if (!baseTransform.IsClipped()) {
			transform.Append(baseTransform);}}

	public void ParseState(string a) {
		// A count limit of 9 lets a ninth field show up as Length 9 and be rejected, so exactly
		// eight fields pass: six matrix numbers, the scale and a BlendMode name.
		string[] b = a.Split('|',9);
		if (b.Length != 8) throw new ArgumentException(ManifestStrings.ResolveString(-42294176));
		transform=new AffineMatrix3(InvariantNumbers.ParseInvariant(b[0]),InvariantNumbers.ParseInvariant(b[1]),InvariantNumbers.ParseInvariant(b[2]),InvariantNumbers.ParseInvariant(b[3]),InvariantNumbers.ParseInvariant(b[4]),InvariantNumbers.ParseInvariant(b[5]));
		// Bounds come from mapping a rectangle at the origin, sized by the renderer's scales,
		// through the new transform, so renderer must already be non-null.
		transform.GetBounds(0,0,renderer.GetScaleX(),renderer.GetScaleY(),out bounds.X,out bounds.Y,out bounds.Width,out bounds.Height);
		scale = InvariantNumbers.ParseInvariant(b[6]);
		// Enum.Parse throws when the text names no BlendMode member.
		kind= (BlendMode) Enum.Parse(typeof(BlendMode),b[7]);
	}

	public static string BuildSourceKey(DeferredTag a, PdfImageSupport.ImageFlags b, out PdfImageSupport.ImageEncoderFactory.ColorSettings e) {
		// The colour settings come back through e; the returned key depends only on the tag's
		// space name and its filter matrix.
		e=PdfImageSupport.ImageEncoderFactory.ResolveColorSpace(b, a.Descriptor, a);
		return ComposeKey(a.GetSpaceName(), new AffineMatrix3(a.GetFilter().NativeMatrix, a.GetFilter()));
}}
