/*
 * Lays out one text run for image output and keeps the results for later reads through its
 * getters. Layout combines the given transform with the base transform and the style's
 * colour-space matrix, then maps the run's extents into bounds. It builds a rendered path that is
 * clipped against the owner's result set when there is one, or otherwise shifted by the bounds
 * origin. It also records leading and trailing marks, spacing and outline width from the run's
 * anchors. The digest set from sourceId serves as ToString.
 */
using System;

internal sealed partial class ShapeLayout<T0, T1> : HashedNameBase where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
	private PairStoreResultBase<T0, T1> owner;
	private AffineMatrix3 baseTransform;
	private AffineMatrix3 initialTransform;
	private bool hasOverflow;
	/// <summary>
	/// Its coordinates are shifted by -bounds.X and -bounds.Y, so the top-left of the bounds
	/// becomes the origin.
	/// </summary>
	private PdfImageSupport.ValueWrapper<T0, T1> renderedPath;
	private Bounds3 bounds;
	/// <summary>
	/// After Layout passes its early return, this is never the same object as baseTransform, so
	/// later changes to it leave baseTransform intact.
	/// </summary>
	private AffineMatrix3 finalTransform;
	private Color32? leadingMark;
	private IDrawingContext leadingMarkData;
	private Color32? trailingMark;
	private IDrawingContext trailingMarkData;
	private ShadingData outline;
	private double outlineWidth;
	private double spacing;
	private uint sourceId;
	private ElementRegistry registry;

	public ShapeLayout(PairStoreResultBase<T0, T1> owner, AffineMatrix3 baseTransform, AffineMatrix3 initialTransform, uint sourceId, ElementRegistry registry) {
		this.owner = owner;
		this.baseTransform = baseTransform;
		this.initialTransform = initialTransform;
		this.sourceId = sourceId;
		SetDigestFromUint(this.sourceId);
		this.registry = registry;
	}

	public double GetOutlineWidth() {
		return outlineWidth;
	}

	public bool HasTrailingMark() {
		return trailingMark.HasValue || trailingMarkData != null;
	}

	public bool HasLeadingMark() {
		return leadingMark.HasValue || leadingMarkData != null;
	}

	/// <summary>
	/// Ignores x and y and returns a fixed resolved string.
	/// </summary>
	public string FormatIdentity(int x, int y) {
		return ManifestStrings.ResolveString(-42252191);
	}

	/// <summary>
	/// Scales the width by x and the height by y and joins them with a resolved separator; for
	/// example, width 10, height 4, x 2 and y 3 give 20 and 12.
	/// </summary>
	public string FormatOffset(int x, int y) {
		return InvariantNumbers.FormatNumber(bounds.Width * x) + ManifestStrings.ResolveString(-42047742) + InvariantNumbers.FormatNumber(bounds.Height * y);
	}

	/// <summary>
	/// Returns an empty string when the laid-out run has no source, and null otherwise, including
	/// when the clip and path are disjoint; the results are left in fields.
	/// </summary>
	public string Layout(NativeTextRun run, AffineMatrix3 transform, in ImageOutput.ExportOptions options, ElementRegistry.ElementFactory factory) {
		PendingFontData pending;
		double width;
		PdfImageSupport.ValueWrapper<T0, T1> path;
		T1 clip;
		ColorComparison comparison;
		double left, top, right, bottom;
		Bounds3 markBounds = default;
		NativeTextRun.LayoutRequest request = new NativeTextRun.LayoutRequest(NativeTextRun.ColorSpace2.Rgb, LayoutOptions.Outline, 0);
		pending = run.LayoutRun(request);
		if (pending.GetSource() == 0) {
			return string.Empty;
		}
		// A clipped base transform is not prepended, so the caller's transform is used as given;
		// otherwise the transform is cloned first so the caller's matrix is not modified.
		if (transform == null) {
			transform = baseTransform;
		} else if (!baseTransform.IsClipped()) {
			transform = transform.Clone();
			transform.Prepend(baseTransform);
		}
		finalTransform = transform;
		// The colour-space matrix is prepended to a clone, never to the shared transform.
		if (run.Style() != null && !run.Style().GetColorSpace().IsIdentity()) {
			finalTransform = finalTransform.Clone();
			finalTransform.Prepend(run.Style().GetColorSpace().NativeMatrix, run.Style().GetColorSpace());
		} else if (ReferenceEquals(finalTransform, baseTransform)) {
			finalTransform = finalTransform.Clone();
		}
		hasOverflow = pending.IsCompressed();
		left = 0d;
		top = 0d;
		right = 0d;
		bottom = 0d;
		pending.GetSettings().ToBuilder().GetExtents(ref left, ref top, ref right, ref bottom);
		// Maps the extents through finalTransform into bounds, which OffsetPoint and the path
		// offsets below rely on.
		finalTransform.GetBounds(left, top, right, bottom, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
		// With an end anchor, the bounds grow by the style's start-x on every side, for example
		// start-x 2 turns X 10 and width 30 into X 8 and width 34. Style() must be non-null
		// whenever EndAnchor is set.
		if (run.EndAnchor() != null) {
			width = run.Style().GetStartX();
			bounds.X -= width;
			bounds.Y -= width;
			bounds.Width += 2d * width;
			bounds.Height += 2d * width;
		}
		// The clip uses the transform without the colour-space matrix, while the path uses
		// finalTransform. A disjoint result ends Layout with null after bounds and finalTransform
		// are already set.
		if (owner.GetResultSet() != null) {
			clip = owner.GetResultSet().Transform(transform);
			T0 codec = new T0();
			path = new PdfImageSupport.ValueWrapper<T0, T1>(pending, finalTransform);
			comparison = codec.Compare(clip, path.GetValue());
			if (comparison == ColorComparison.Disjoint) {
				return null;
			}
			// A contained path is wrapped as it is; otherwise codec.Assign is first given the path
			// and the clip.
			if (comparison == ColorComparison.Contained) {
				renderedPath = new PdfImageSupport.ValueWrapper<T0, T1>(path, new AffineMatrix3(1d, 0d, 0d, 1d, -bounds.X, -bounds.Y));
			} else {
				codec.Assign(path, clip);
				renderedPath = new PdfImageSupport.ValueWrapper<T0, T1>(path, new AffineMatrix3(1d, 0d, 0d, 1d, -bounds.X, -bounds.Y));
			}
		} else {
			// Without a result set, OffsetPoint shifts each transformed point by the bounds
			// origin.
			renderedPath = new PdfImageSupport.ValueWrapper<T0, T1>(pending, finalTransform, new PdfImageSupport.PointTransformBase.PointTransform(OffsetPoint));
		}
		// A context-mode anchor yields a drawing context from the pattern tile; any other mode
		// takes the owner's primary item for the leading mark or its secondary item for the
		// trailing mark.
		if (run.StartAnchor() != null) {
			if (run.StartAnchor().GetMode() == RectOptions.RectMode.Context) {
				leadingMarkData = GetPatternTileContext(run.StartAnchor().GetContext(), in options, factory);
			} else {
				leadingMark = owner.GetPrimaryItem();
			}
			spacing = run.Scale();
		}
		if (run.EndAnchor() != null) {
			if (run.EndAnchor().GetMode() == RectOptions.RectMode.Context) {
				trailingMarkData = GetPatternTileContext(run.EndAnchor().GetContext(), in options, factory);
			} else {
				trailingMark = owner.GetSecondaryItem();
			}
			spacing = run.Scale();
			outline = run.Style();
			finalTransform.GetBounds(0d, 0d, outline.GetStartX(), outline.GetStartX(), out markBounds.X, out markBounds.Y, out markBounds.Width, out markBounds.Height);
			// Mean of the absolute width and height of the start-x square mapped by
			// finalTransform; for example, a uniform scale of 2 with start-x 1.5 gives 3.
			outlineWidth = (Math.Abs(markBounds.Width) + Math.Abs(markBounds.Height)) / 2d;
		}
		return null;
	}

	/// <summary>
	/// Transforms the point and subtracts the bounds origin; for example, a transformed (15, 7)
	/// with bounds at (10, 5) becomes (5, 2).
	/// </summary>
	private PointD OffsetPoint(PointD point, AffineMatrix3 matrix) {
		double x, y;
		matrix.TransformPoint(point.X, point.Y, out x, out y);
		x -= bounds.X;
		y -= bounds.Y;
		return new PointD(x, y);
	}

	/// <summary>
	/// Returns the digest set from sourceId in the constructor.
	/// </summary>
	public override string ToString() {
		return GetDigest();
	}

	public PairStoreResultBase<T0, T1> GetOwner() {
		return owner;
	}

	public bool HasOverflow() {
		return hasOverflow;
	}

	public PdfImageSupport.ValueWrapper<T0, T1> GetRenderedPath() {
		return renderedPath;
	}

	public Bounds3 GetBounds() {
		return bounds;
	}

	public AffineMatrix3 GetFinalTransform() {
		return finalTransform;
	}

	public Color32? GetLeadingMark() {
		return leadingMark;
	}

	public IDrawingContext GetLeadingMarkData() {
		return leadingMarkData;
	}

	public Color32? GetTrailingMark() {
		return trailingMark;
	}

	public IDrawingContext GetTrailingMarkData() {
		return trailingMarkData;
	}

	public ShadingData GetOutline() {
		return outline;
	}

	public double GetSpacing() {
		return spacing;
	}

	public uint GetSourceId() {
		return sourceId;
	}
}
