/*
 * Records drawing commands into a ContentStream for a RenderSurface, behind the IDrawingContext
 * interface. It keeps two views of the graphics state. settings holds what callers asked for:
 * transform, page unit and scale, clip, brush, pen and font. currentState and the savedStates
 * stack mirror what has actually been written to the stream. Each fill, stroke, text or image call
 * first runs ApplyPaint or ApplyGraphicsState, which use SyncClip and SyncTransform to emit only
 * the save, restore, clip and matrix operations needed. Geometry then goes through the nested
 * PathSink, which flips Y against the page height and writes to the active path sink; FlushTo
 * hands buffered content to the surface and Dispose unwinds and releases everything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Each instance is bound to one surface, and the constructor refuses a surface that already has an
/// active renderer.
/// </summary>
internal sealed class CanvasRenderer : IDrawingContext<DrawingTarget>, IDisposable
{
	/// <summary>
	/// Receives flushed content and supplies page height, offsets, DPI, default brush, pen and
	/// font, and the shared adapter and dash caches.
	/// </summary>
	private readonly RenderSurface surface;
	/// <summary>
	/// Buffer of emitted operations; it is cleared after every flush.
	/// </summary>
	private ContentStream content;
	/// <summary>
	/// Created by the first text draw and reused by later ones; disposed in Dispose.
	/// </summary>
	private RenderSurface.TextSink textSink;
	/// <summary>
	/// Height used to mirror Y coordinates; NaN turns the flip off in every FlipY overload and in
	/// DrawMarkedContent.
	/// </summary>
	private double pageHeight;
	/// <summary>
	/// Page offset, prepended to the device transform; offsetY is read from the surface only when
	/// pageHeight is NaN, so on a flipped page it stays 0.
	/// </summary>
	private double offsetX;
	private double offsetY;
	/// <summary>
	/// Resolution used by the dpi-based units in GetUnitScale; LoadSettings replaces zero or
	/// negative values with 72.
	/// </summary>
	private double dpiX;
	private double dpiY;
	/// <summary>
	/// One entry per save operation in the stream, pushed by PushState; an entry becomes
	/// currentState again when PopStates restores it.
	/// </summary>
	private List<GraphicsState> savedStates;
	/// <summary>
	/// State as actually written to the stream (transform, clip, colours, alphas, line settings).
	/// It is null after Dispose or after FlushTo handed it to another renderer, and that null is
	/// how FlushTo and ApplyPaint detect disposal.
	/// </summary>
	private GraphicsState currentState;
	/// <summary>
	/// Requested state; it reaches the stream lazily, only when something is drawn.
	/// </summary>
	private GraphicsSettings settings;
	/// <summary>
	/// Companion state for settings.Clip, passed by ref into every clip region operation.
	/// </summary>
	private ClipRegion.TransformState clipState;
	/// <summary>
	/// settings.Transform with the unit scale and the page offset prepended; clip regions are
	/// stored already multiplied by it.
	/// </summary>
	private Matrix2D deviceTransform;
	/// <summary>
	/// While false, concatenating pendingTransform after currentState.Transform yields
	/// deviceTransform; once true that relation is lost and SyncTransform must rebuild the
	/// difference.
	/// </summary>
	private bool transformDirty;
	/// <summary>
	/// The part of the device transform not yet written to the stream; SyncTransform resets it to
	/// identity after concatenating it.
	/// </summary>
	private Matrix2D pendingTransform;
	/// <summary>
	/// Set by ApplyGraphicsState when caps need a CapDecoratingSink and cleared at the start of
	/// every ApplyGraphicsState call.
	/// </summary>
	private PathOperatorSink overrideSink;

	public CanvasRenderer(RenderSurface target)
	{
		// Only one renderer may be attached to a surface at a time.
		if (target.ActiveRenderer != null)
		{
			throw new Exception(StringTable.GetString(1402862823));
		}
		surface = target;
		content = new ContentStream();
		settings = new GraphicsSettings();
		// Settings must be loaded first, because the unit scale and offset below read the dpi and
		// offset fields.
		LoadSettings();
		deviceTransform.Clear();
		// The diagonal starts as the unit scale; for example, Inch at page scale 1 puts 72 on both
		// axes.
		GetUnitScale(out deviceTransform.M11, out deviceTransform.M22);
		if (!HasNoOffset())
		{
			deviceTransform.TranslatePrepend(offsetX, offsetY);
		}
		if (target.ActiveRenderer == null || !target.ActiveRenderer.FlushTo(FlushFlags.None, this))
		{
			// Nothing has been concatenated into the stream yet, so the whole device transform is
			// still pending.
			currentState = new GraphicsState();
			pendingTransform = deviceTransform;
		}
		else if (currentState.Transform.IsIdentity())
		{
			pendingTransform = deviceTransform;
		}
		else
		{
			transformDirty = true;
		}
		// Registering happens last, so a throw above leaves the surface without a renderer.
		target.ActiveRenderer = this;
	}

	public ContentStream GetRenderState()
	{
		return content;
	}

	/// <summary>
	/// Path operators go to the cap-decorating sink while one is set for the current stroke, and
	/// otherwise to the stream's default sink.
	/// </summary>
	public PathOperatorSink GetActiveSink()
	{
		if (overrideSink == null)
		{
			return content.DefaultSink;
		}
		return overrideSink;
	}

	/// <summary>
	/// Copies page geometry, DPI and the default brush, pen and font from the surface; it does not
	/// rebuild deviceTransform.
	/// </summary>
	internal void LoadSettings()
	{
		pageHeight = surface.GetFlipHeight();
		offsetX = surface.GetOffsetX();
		if (double.IsNaN(pageHeight))
		{
			offsetY = surface.GetOffsetY();
		}
		dpiX = surface.GetDpiX();
		if (dpiX <= 0d || MathUtil.IsZero(dpiX))
		{
			dpiX = 72d;
		}
		dpiY = surface.GetDpiY();
		if (dpiY <= 0d || MathUtil.IsZero(dpiY))
		{
			dpiY = 72d;
		}
		settings.Brush = surface.GetDefaultBrush();
		settings.Pen = surface.GetDefaultPen();
		settings.Font = surface.GetDefaultFont();
	}

	/// <summary>
	/// The order matters. Buffered content is flushed while currentState is still valid, and a
	/// Final flush also closes open saves. The surface is detached only if it still points at this
	/// instance, and then the remaining saved states and the current state are released.
	/// </summary>
	public void Dispose()
	{
		if (textSink != null)
		{
			textSink.Dispose();
		}
		if (currentState != null)
		{
			FlushTo(FlushFlags.Final, null);
		}
		// Another renderer may already have taken over the surface through FlushTo; it stays
		// registered.
		if (surface != null && ReferenceEquals(surface.ActiveRenderer, this))
		{
			surface.ActiveRenderer = null;
		}
		if (savedStates != null)
		{
			PopStates(savedStates.Count);
		}
		if (currentState != null)
		{
			currentState.Release();
			currentState = null;
		}
		settings.Release();
		settings = null;
	}

	public double DpiX
	{
		get { return dpiX; }
	}

	public double DpiY
	{
		get { return dpiY; }
	}

	/// <summary>
	/// Reads and writes settings.PageUnit. World is rejected, and a change rebuilds deviceTransform
	/// because GetUnitScale depends on the unit.
	/// </summary>
	public PageUnit BlendMode
	{
		get
		{
			return settings.PageUnit;
		}
		set
		{
			if (value == PageUnit.World)
			{
				throw new InvalidEnumArgumentException(StringTable.GetString(1402862777));
			}
			if (settings.PageUnit != value)
			{
				settings.PageUnit = value;
				// Marking the transform dirty first makes UpdateDeviceTransform assign the new
				// matrix directly instead of comparing.
				transformDirty = true;
				UpdateDeviceTransform();
			}
		}
	}

	/// <summary>
	/// Reads and writes settings.PageScale, the multiplier in GetUnitScale, once
	/// UnitConverter.IsValidScale accepts it; a change rebuilds deviceTransform.
	/// </summary>
	public double LineWidth
	{
		get
		{
			return settings.PageScale;
		}
		set
		{
			if (!UnitConverter.IsValidScale(value))
			{
				throw new ArgumentException();
			}
			if (settings.PageScale != value)
			{
				settings.PageScale = value;
				transformDirty = true;
				UpdateDeviceTransform();
			}
		}
	}

	/// <summary>
	/// Clip bounds adjusted by deviceTransform. The axis-aligned form is used when TryFrom
	/// succeeds; otherwise the inverse goes to ComputeBoundsWithTransform. With no clip, or a
	/// device transform that cannot be inverted, the unbounded rectangle is used instead.
	/// </summary>
	public RectF ClipBounds
	{
		get
		{
			AxisTransform axis = default(AxisTransform);
			if (axis.TryFrom(ref deviceTransform))
			{
				return axis.MapBounds(settings.Clip == null ? ClipRegion.UnboundedRect() : settings.ClipRef().ComputeBounds(ref clipState));
			}
			Matrix2D inverse = deviceTransform;
			if (settings.Clip == null || !inverse.Invert())
			{
				return deviceTransform.TransformRect(ClipRegion.UnboundedRect());
			}
			return settings.ClipRef().ComputeBoundsWithTransform(ref clipState, ref inverse);
		}
	}

	/// <summary>
	/// Surface bounds in flipped coordinates, narrowed by a bounded clip and then transformed by
	/// deviceTransform.
	/// </summary>
	public RectF VisibleBounds
	{
		get
		{
			RectF bounds = surface.GetBounds();
			bounds.Y = FlipY(bounds.Y, bounds.Height);
			if (settings.Clip != null && !settings.ClipRef().IsUnbounded())
			{
				RectF clip = settings.ClipRef().ComputeBounds(ref clipState);
				bounds.Intersect(ref clip);
			}
			return deviceTransform.TransformRect(bounds);
		}
	}

	public bool HasClip
	{
		// True only when a clip object exists and it is the empty clip; an unbounded or ordinary
		// clip gives false.
		get { return settings.Clip != null && settings.ClipRef().IsEmptyClip(); }
	}

	/// <summary>
	/// True when the surface has no area or the clip is empty. Without a clip it is false;
	/// otherwise it is true exactly when the clip does not contain the whole flipped surface
	/// rectangle.
	/// </summary>
	public bool IsClipEmpty
	{
		get
		{
			RectF bounds = surface.GetBounds();
			if (bounds.IsEmpty())
			{
				return true;
			}
			if (settings.Clip == null)
			{
				return false;
			}
			if (settings.ClipRef().IsEmptyClip())
			{
				return true;
			}
			bounds.Y = FlipY(bounds.Y, bounds.Height);
			return !settings.ClipRef().ContainsRect(ref clipState, bounds);
		}
	}

	public BrushInfo Brush
	{
		get { return settings.Brush; }
		set { settings.Brush = value; }
	}

	public PenInfo Pen
	{
		get { return settings.Pen; }
		set { settings.Pen = value; }
	}

	public FontInfo Font
	{
		get { return settings.Font; }
		set { settings.Font = value; }
	}

	/// <summary>
	/// Only the value 4 is supported; setting any other value throws.
	/// </summary>
	int IDrawingContext<DrawingTarget>.TextContrast
	{
		get
		{
			return 4;
		}
		set
		{
			if (value != 4)
			{
				throw new NotSupportedException();
			}
		}
	}

	/// <summary>
	/// Only CompositeQuality.Default is supported; setting any other value throws.
	/// </summary>
	CompositeQuality IDrawingContext<DrawingTarget>.CompositingQuality
	{
		get
		{
			return CompositeQuality.Default;
		}
		set
		{
			if (value != CompositeQuality.Default)
			{
				throw new NotSupportedException();
			}
		}
	}

	/// <summary>
	/// Fill paint goes through the linear adapter (fill alpha and colour) and stroke paint through
	/// the scaled adapter (stroke alpha and colour); both come from the surface's shared cache.
	/// </summary>
	private IGeometryAdapter GetFillAdapter()
	{
		return surface.GetShared().Adapters.GetLinearAdapter();
	}

	private IGeometryAdapter GetStrokeAdapter()
	{
		return surface.GetShared().Adapters.GetScaledAdapter();
	}

	void IDrawingContext<DrawingTarget>.Flush(FlushFlags flags)
	{
		FlushTo(flags, null);
	}

	/// <summary>
	/// Writes the buffered content to the surface and clears the buffer. With target set, it also
	/// hands its stream state and saved stack to target, disposes itself and returns true. With no
	/// buffered content it returns false and hands nothing over.
	/// </summary>
	public bool FlushTo(FlushFlags flags, CanvasRenderer target)
	{
		// Already disposed: this throws for a plain flush and returns false during a handoff.
		if (currentState == null)
		{
			if (target == null)
			{
				throw new ObjectDisposedException(StringTable.GetString(1402862722));
			}
			return false;
		}
		if (content.Length() <= 0)
		{
			return false;
		}
		// A Final flush closes every open save with a restore, so the written content is balanced.
		if (flags == FlushFlags.Final && savedStates != null)
		{
			PopStates(savedStates.Count);
		}
		surface.BeginFlush();
		content.WriteTo(surface);
		content.Clear();
		if (target != null)
		{
			// currentState is set to null before Dispose, so Dispose neither flushes again nor
			// releases state that target now owns.
			target.currentState = currentState;
			currentState = null;
			target.savedStates = savedStates;
			savedStates = null;
			Dispose();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copies the current clip into snapshot, or leaves snapshot as Init set it when no bounded
	/// clip exists.
	/// </summary>
	public void CaptureClip(out ClipSnapshot snapshot, bool relative)
	{
		snapshot = default(ClipSnapshot);
		snapshot.Init();
		if (settings.Clip != null && !settings.ClipRef().IsUnbounded())
		{
			snapshot.Data.CopyFrom(ref snapshot.State, ref settings.Clip.Data, ref clipState);
			if (!settings.ClipRef().IsEmptyClip())
			{
				if (relative)
				{
					// A relative snapshot removes only the page offset; for example, offsetX 10
					// becomes an Offset of -10. An absolute snapshot removes the whole device
					// transform.
					snapshot.Data.Region.Offset(ref snapshot.State, -offsetX, double.IsNaN(pageHeight) ? -offsetY : 0d);
				}
				else if (!deviceTransform.IsIdentity())
				{
					Matrix2D inverse = deviceTransform;
					inverse.Invert();
					snapshot.Data.Region.AppendTransform(ref snapshot.State, ref inverse);
				}
			}
			settings.ClipRef().RefreshBounds(ref clipState);
			// The snapshot keeps its own reference to the live clip, so ApplyClip and the other
			// snapshot overloads can reuse it instead of copying.
			settings.Clip.AddRef();
			snapshot.Source = settings.Clip;
		}
	}

	/// <summary>
	/// Replaces the clip with rect in world coordinates, stored multiplied by deviceTransform. An
	/// empty clip is kept when rect is also empty. A clip shared with saved states or snapshots is
	/// never edited: it is released and a new one is built (copy on write), while an unshared one
	/// is reassigned in place.
	/// </summary>
	public void ApplyClip([In] [ImageRef] ref RectF rect)
	{
		if (settings.Clip != null && settings.ClipRef().IsEmptyClip())
		{
			if (rect.IsEmpty())
			{
				return;
			}
		}
		if (settings.Clip == null || settings.Clip.IsShared())
		{
			if (settings.Clip != null)
			{
				settings.Clip.Release();
				settings.Clip = null;
			}
			settings.Clip = new SharedClip(out clipState, rect);
			settings.ClipRef().AppendTransform(ref clipState, ref deviceTransform);
			return;
		}
		settings.ClipRef().AssignRect(ref clipState, ref rect, ref deviceTransform, settings.Clip.Copier());
	}

	/// <summary>
	/// Path counterpart of the rect overload, with the same copy-on-write rule and the same
	/// empty-on-empty shortcut.
	/// </summary>
	public void ApplyClip([In] ref PathData path)
	{
		if (settings.Clip != null && settings.ClipRef().IsEmptyClip())
		{
			if (path.GetBounds().IsEmpty())
			{
				return;
			}
		}
		if (settings.Clip == null || settings.Clip.IsShared())
		{
			if (settings.Clip != null)
			{
				settings.Clip.Release();
				settings.Clip = null;
			}
			settings.Clip = new SharedClip(out clipState, ref path);
			settings.ClipRef().AppendTransform(ref clipState, ref deviceTransform);
			return;
		}
		settings.ClipRef().AssignPath(ref clipState, ref path, ref deviceTransform, settings.Clip.Copier());
	}

	/// <summary>
	/// Re-applies a captured clip. An unbounded snapshot clears the clip: a shared clip is dropped
	/// and an unshared one is reset in place.
	/// </summary>
	public void ApplyClip([In] ref ClipSnapshot snapshot, bool relative)
	{
		if (snapshot.Data.Region.IsUnbounded())
		{
			if (settings.Clip == null || settings.ClipRef().IsUnbounded())
			{
				return;
			}
			if (settings.Clip.IsShared())
			{
				settings.Clip.Release();
				settings.Clip = null;
				return;
			}
			settings.Clip.Data.Region.ResetToUnbounded(settings.Clip.Copier());
			return;
		}
		if (snapshot.Source != null)
		{
			Matrix2D transform;
			snapshot.Data.Region.GetTransform(out transform);
			if (!snapshot.Data.Region.IsEmptyClip())
			{
				if (relative)
				{
					// Rebuild the transform the snapshot would have after re-applying, to check
					// whether the captured source object can be reused unchanged.
					transform.TranslatePrepend(offsetX, double.IsNaN(pageHeight) ? offsetY : 0d);
				}
				else if (!deviceTransform.IsIdentity())
				{
					transform.MultiplyPrepend(ref deviceTransform);
				}
			}
			// When it matches, or the snapshot is empty, the source object is shared by reference
			// instead of having its region data copied.
			if (snapshot.Data.Region.IsEmptyClip() || snapshot.Source.Data.Region.HasSameTransform(ref transform))
			{
				if (!ReferenceEquals(settings.Clip, snapshot.Source))
				{
					if (settings.Clip != null)
					{
						settings.Clip.Release();
					}
					snapshot.Source.AddRef();
					settings.Clip = snapshot.Source;
					clipState.UpdateResult(ref snapshot.Source.Data.Region);
				}
				return;
			}
		}
		if (settings.Clip == null || settings.Clip.IsShared())
		{
			if (settings.Clip != null)
			{
				settings.Clip.Release();
				settings.Clip = null;
			}
			settings.Clip = new SharedClip(out clipState);
		}
		// Otherwise the region is copied into an unshared clip, and the offset or device transform
		// is put back, mirroring what CaptureClip removed.
		settings.Clip.Data.CopyFrom(ref clipState, ref snapshot.Data, ref snapshot.State);
		if (!settings.ClipRef().IsEmptyClip())
		{
			if (relative)
			{
				settings.ClipRef().Offset(ref clipState, offsetX, double.IsNaN(pageHeight) ? offsetY : 0d);
				return;
			}
			settings.ClipRef().AppendTransform(ref clipState, ref deviceTransform);
		}
	}

	/// <summary>
	/// Copy-on-write step before every in-place clip edit: a shared clip is replaced by a private
	/// copy, and this instance's reference to the shared one is released.
	/// </summary>
	private void UnshareClip()
	{
		if (settings.Clip != null && settings.Clip.IsShared())
		{
			SharedClip copy = new SharedClip(out clipState);
			copy.Data.CopyFrom(ref clipState, ref settings.Clip.Data, ref clipState);
			settings.Clip.Release();
			settings.Clip = copy;
		}
	}

	/// <summary>
	/// Nothing happens without a bounded, non-empty clip or when both offsets are near zero. The
	/// offset is mapped through deviceTransform because the clip is stored in device space.
	/// </summary>
	public void ApplyClipOffset(double x, double y)
	{
		if (settings.Clip == null || settings.ClipRef().IsUnbounded() || settings.ClipRef().IsEmptyClip() || MathUtil.IsNearlyZero(x) && MathUtil.IsNearlyZero(y))
		{
			return;
		}
		UnshareClip();
		deviceTransform.MapPoint(x, y, out x, out y);
		settings.ClipRef().Offset(ref clipState, x, y);
	}

	/// <summary>
	/// Makes the clip unbounded: a shared clip is simply dropped (null means no clip), and an
	/// unshared one is reset in place.
	/// </summary>
	public void ReleaseClip()
	{
		if (settings.Clip != null && !settings.ClipRef().IsUnbounded())
		{
			if (settings.Clip.IsShared())
			{
				settings.Clip.Release();
				settings.Clip = null;
				return;
			}
			settings.ClipRef().ResetToUnbounded(settings.Clip.Copier());
		}
	}

	/// <summary>
	/// Intersects the clip with rect. With no clip yet, rect becomes the clip, and an empty clip
	/// stays empty. An empty rect empties the clip.
	/// </summary>
	public void IntersectClipWith([In] [ImageRef] ref RectF rect)
	{
		if (settings.Clip == null)
		{
			settings.Clip = new SharedClip(out clipState, rect);
			settings.ClipRef().AppendTransform(ref clipState, ref deviceTransform);
			return;
		}
		if (settings.ClipRef().IsEmptyClip())
		{
			return;
		}
		if (!rect.IsEmpty())
		{
			RectF clipBounds = settings.ClipRef().ComputeBounds(ref clipState);
			if (!deviceTransform.IsIdentity())
			{
				clipBounds = deviceTransform.TransformRect(clipBounds);
			}
			// When rect already covers the clip's device-space bounds, the intersection cannot
			// change the clip, so the clip stays shared.
			if (rect.ContainsRectOrEmpty(ref clipBounds))
			{
				return;
			}
		}
		UnshareClip();
		if (rect.IsEmpty())
		{
			settings.ClipRef().ClearToEmpty(settings.Clip.Copier());
			return;
		}
		AxisTransform axis = default(AxisTransform);
		// An axis-aligned device transform maps rect directly; otherwise rect is built into a
		// transformed region and intersected region to region.
		if (axis.TryFrom(ref deviceTransform))
		{
			RectF mapped = axis.Map(rect);
			settings.ClipRef().IntersectRect(ref clipState, ref mapped, settings.Clip.Copier());
			return;
		}
		ClipRegion region = default(ClipRegion);
		ClipRegion.TransformState state = default(ClipRegion.TransformState);
		region.SetClipRect(ref state, ref rect);
		region.AppendTransform(ref state, ref deviceTransform);
		region.RefreshBounds(ref state);
		settings.ClipRef().IntersectClip(ref clipState, ref region, settings.Clip.Copier());
	}

	/// <summary>
	/// Unlike the rect overload there is no containment shortcut, so the clip is always unshared;
	/// with an identity device transform the path is intersected without building a region.
	/// </summary>
	public void IntersectClipWith([In] ref PathData path)
	{
		if (settings.Clip == null)
		{
			settings.Clip = new SharedClip(out clipState, ref path);
			settings.ClipRef().AppendTransform(ref clipState, ref deviceTransform);
			return;
		}
		if (settings.ClipRef().IsEmptyClip())
		{
			return;
		}
		UnshareClip();
		if (path.GetBounds().IsEmpty())
		{
			settings.ClipRef().ClearToEmpty(settings.Clip.Copier());
			return;
		}
		if (deviceTransform.IsIdentity())
		{
			settings.ClipRef().IntersectPath(ref clipState, ref path, settings.Clip.Copier());
			return;
		}
		ClipRegion region = default(ClipRegion);
		ClipRegion.TransformState state = default(ClipRegion.TransformState);
		region.SetClipGeometry(ref state, ref path);
		region.AppendTransform(ref state, ref deviceTransform);
		region.RefreshBounds(ref state);
		settings.ClipRef().IntersectClip(ref clipState, ref region, settings.Clip.Copier());
	}

	/// <summary>
	/// Nothing changes for an unbounded snapshot or when the clip is already empty.
	/// </summary>
	public void IntersectClipWith([In] ref ClipSnapshot snapshot)
	{
		if (snapshot.Data.Region.IsUnbounded() || settings.Clip != null && settings.ClipRef().IsEmptyClip())
		{
			return;
		}
		if (snapshot.Source != null)
		{
			// With no effective clip the intersection is the snapshot itself, so its source object
			// is shared when the transforms would match.
			if (settings.Clip == null || settings.ClipRef().IsUnbounded())
			{
				Matrix2D transform;
				snapshot.Data.Region.GetTransform(out transform);
				if (!snapshot.Data.Region.IsEmptyClip() && !deviceTransform.IsIdentity())
				{
					transform.Multiply(ref deviceTransform);
				}
				if (snapshot.Data.Region.IsEmptyClip() || snapshot.Source.Data.Region.HasSameTransform(ref transform))
				{
					snapshot.Source.AddRef();
					if (settings.Clip != null)
					{
						settings.Clip.Release();
					}
					settings.Clip = snapshot.Source;
					clipState.UpdateResult(ref snapshot.Source.Data.Region);
					return;
				}
			}
		}
		// Copies are transformed, so the caller's snapshot stays untouched; when IntersectClip
		// returns true the copy's data is handed to the clip through TakeFrom.
		ClipData data = snapshot.Data;
		ClipRegion.TransformState state = snapshot.State;
		data.Region.AppendTransform(ref state, ref deviceTransform);
		data.Region.RefreshBounds(ref state);
		UnshareClip();
		if (settings.ClipRef().IntersectClip(ref clipState, ref data.Region, settings.Clip.Copier()))
		{
			settings.Clip.Data.TakeFrom(ref data);
		}
	}

	/// <summary>
	/// Nothing happens without a bounded clip or with an empty rect. When rect covers the clip's
	/// device bounds, the clip becomes rect; otherwise rect is passed to SubtractRect or
	/// SubtractClip, using the axis-aligned mapping when deviceTransform allows it.
	/// </summary>
	public void UnionClipWith([In] [ImageRef] ref RectF rect)
	{
		if (settings.Clip == null || settings.ClipRef().IsUnbounded() || rect.IsEmpty())
		{
			return;
		}
		UnshareClip();
		RectF clipBounds = settings.ClipRef().ComputeBounds(ref clipState);
		if (!deviceTransform.IsIdentity())
		{
			clipBounds = deviceTransform.TransformRect(clipBounds);
		}
		if (rect.ContainsRectOrEmpty(ref clipBounds))
		{
			settings.ClipRef().AssignRect(ref clipState, ref rect, ref deviceTransform, settings.Clip.Copier());
			return;
		}
		AxisTransform axis = default(AxisTransform);
		if (axis.TryFrom(ref deviceTransform))
		{
			RectF mapped = axis.Map(rect);
			settings.ClipRef().SubtractRect(ref clipState, ref mapped, settings.Clip.Copier());
			return;
		}
		ClipRegion region = default(ClipRegion);
		ClipRegion.TransformState state = default(ClipRegion.TransformState);
		region.SetClipRect(ref state, ref rect);
		region.AppendTransform(ref state, ref deviceTransform);
		region.RefreshBounds(ref state);
		settings.ClipRef().SubtractClip(ref clipState, ref region, settings.Clip.Copier());
	}

	/// <summary>
	/// Path counterpart: with an identity device transform the path goes straight to SubtractPath,
	/// and otherwise it is first built into a transformed region.
	/// </summary>
	public void UnionClipWith([In] ref PathData path)
	{
		if (settings.Clip == null || settings.ClipRef().IsUnbounded() || path.GetBounds().IsEmpty())
		{
			return;
		}
		UnshareClip();
		if (deviceTransform.IsIdentity())
		{
			settings.ClipRef().SubtractPath(ref clipState, ref path, settings.Clip.Copier());
			return;
		}
		ClipRegion region = default(ClipRegion);
		ClipRegion.TransformState state = default(ClipRegion.TransformState);
		region.SetClipGeometry(ref state, ref path);
		region.AppendTransform(ref state, ref deviceTransform);
		region.RefreshBounds(ref state);
		settings.ClipRef().SubtractClip(ref clipState, ref region, settings.Clip.Copier());
	}

	/// <summary>
	/// An empty snapshot leaves the clip alone, and an unbounded one makes it unbounded through
	/// ReleaseClip. When the current clip is empty, the snapshot's source is shared if the
	/// transforms match; otherwise a transformed copy goes to SubtractClip.
	/// </summary>
	public void UnionClipWith([In] ref ClipSnapshot snapshot)
	{
		if (settings.Clip == null || settings.ClipRef().IsUnbounded() || snapshot.Data.Region.IsEmptyClip())
		{
			return;
		}
		if (snapshot.Data.Region.IsUnbounded())
		{
			ReleaseClip();
			return;
		}
		if (snapshot.Source != null && settings.ClipRef().IsEmptyClip())
		{
			Matrix2D transform;
			snapshot.Data.Region.GetTransform(out transform);
			if (!deviceTransform.IsIdentity())
			{
				transform.Multiply(ref deviceTransform);
			}
			if (snapshot.Source.Data.Region.HasSameTransform(ref transform))
			{
				snapshot.Source.AddRef();
				if (settings.Clip != null)
				{
					settings.Clip.Release();
				}
				settings.Clip = snapshot.Source;
				clipState.UpdateResult(ref snapshot.Source.Data.Region);
				return;
			}
		}
		ClipData data = snapshot.Data;
		ClipRegion.TransformState state = snapshot.State;
		data.Region.AppendTransform(ref state, ref deviceTransform);
		data.Region.RefreshBounds(ref state);
		UnshareClip();
		if (settings.ClipRef().SubtractClip(ref clipState, ref data.Region, settings.Clip.Copier()))
		{
			settings.Clip.Data.TakeFrom(ref data);
		}
	}

	/// <summary>
	/// Writing through this reference changes settings.Transform but neither marks the transform
	/// dirty nor updates deviceTransform.
	/// </summary>
	public ref Matrix2D TransformRef()
	{
		return ref settings.Transform;
	}

	/// <summary>
	/// An equal matrix changes nothing, so the stream keeps its pending delta.
	/// </summary>
	public void SetTransform([In] ref Matrix2D matrix)
	{
		if (!settings.Transform.EqualsMatrix(ref matrix))
		{
			settings.Transform = matrix;
			transformDirty = true;
			UpdateDeviceTransform();
		}
	}

	/// <summary>
	/// An identity settings transform leaves only the unit scale and the offset, so deviceTransform
	/// is rebuilt from those two alone.
	/// </summary>
	public void ResetTransform()
	{
		if (!settings.Transform.IsIdentity())
		{
			settings.Transform.SetIdentity();
			transformDirty = true;
			deviceTransform.SetIdentity();
			GetUnitScale(out deviceTransform.M11, out deviceTransform.M22);
			if (!HasNoOffset())
			{
				deviceTransform.TranslatePrepend(offsetX, offsetY);
			}
		}
	}

	/// <summary>
	/// Appends a translation to the settings, device and (while in sync) pending transforms; a
	/// near-zero move is ignored. Appending keeps the pending relation because the delta is
	/// post-multiplied.
	/// </summary>
	public void TranslateTransform(double x, double y)
	{
		if (MathUtil.IsNearlyZero(x) && MathUtil.IsNearlyZero(y))
		{
			return;
		}
		if (!transformDirty)
		{
			pendingTransform.Translate(x, y);
		}
		settings.Transform.Translate(x, y);
		deviceTransform.Translate(x, y);
	}

	/// <summary>
	/// Prepends a translation by (x, y) to the settings transform, and by (x, y) times the unit
	/// scale to deviceTransform; for example, Inch at page scale 1 turns x = 2 into 144.
	/// pendingTransform follows only while the settings transform is identity; otherwise the
	/// transform is marked dirty.
	/// </summary>
	public void ScaleTransform(double x, double y)
	{
		if (MathUtil.IsNearlyZero(x) && MathUtil.IsNearlyZero(y))
		{
			return;
		}
		if (!transformDirty)
		{
			if (settings.Transform.IsIdentity())
			{
				pendingTransform.TranslatePrepend(x, y);
			}
			else
			{
				transformDirty = true;
			}
		}
		settings.Transform.TranslatePrepend(x, y);
		double scaleX, scaleY;
		GetUnitScale(out scaleX, out scaleY);
		deviceTransform.TranslatePrepend(scaleX * x, scaleY * y);
	}

	/// <summary>
	/// Appends Scale(x, y) to all three matrices; (1, 1) within tolerance is ignored.
	/// </summary>
	public void SkewTransform(double x, double y)
	{
		if (MathUtil.IsNearlyOne(x) && MathUtil.IsNearlyOne(y))
		{
			return;
		}
		if (!transformDirty)
		{
			pendingTransform.Scale(x, y);
		}
		settings.Transform.Scale(x, y);
		deviceTransform.Scale(x, y);
	}

	/// <summary>
	/// Prepends Scale(x, y) to the settings transform; (1, 1) is ignored. The pending delta, which
	/// is appended to, can follow only when the prepended scale can be rewritten as an appended
	/// one; otherwise the transform is marked dirty.
	/// </summary>
	public void MirrorTransform(double x, double y)
	{
		if (MathUtil.IsNearlyOne(x) && MathUtil.IsNearlyOne(y))
		{
			return;
		}
		if (!transformDirty)
		{
			if (MathUtil.IsNearlyZero(settings.Transform.OffsetX) && MathUtil.IsNearlyZero(settings.Transform.OffsetY))
			{
				// Without offsets, a prepended scale equals an appended one when it is uniform or
				// the matrix has no off-diagonal terms. A matrix with a zero diagonal swaps the
				// axes, so the appended scale becomes (y, x).
				if (x == y || MathUtil.IsZero(settings.Transform.M12) && MathUtil.IsZero(settings.Transform.M21))
				{
					pendingTransform.Scale(x, y);
				}
				else if (MathUtil.IsZero(settings.Transform.M11) && MathUtil.IsZero(settings.Transform.M22))
				{
					AxisTransform swapped = default(AxisTransform);
					swapped.Set(y, x, 0d, 0d);
					pendingTransform.Multiply(ref swapped);
				}
				else
				{
					transformDirty = true;
				}
			}
			else
			{
				transformDirty = true;
			}
		}
		settings.Transform.ScalePrepend(x, y);
		// A scale commutes with the diagonal unit scale but not with the offset translation, so it
		// is prepended directly only when there is no offset.
		if (HasNoOffset())
		{
			deviceTransform.ScalePrepend(x, y);
			return;
		}
		UpdateDeviceTransform();
	}

	/// <summary>
	/// Appends a rotation by angle to all three matrices; a near-zero angle is skipped.
	/// </summary>
	public void RotateRadians(double angle)
	{
		if (MathUtil.IsNearlyZero(angle))
		{
			return;
		}
		if (!transformDirty)
		{
			pendingTransform.Rotate(angle);
		}
		settings.Transform.Rotate(angle);
		deviceTransform.Rotate(angle);
	}

	/// <summary>
	/// Prepends a rotation to the settings transform; the pending delta follows only while the
	/// settings transform is identity.
	/// </summary>
	public void RotateDegrees(double angle)
	{
		if (MathUtil.IsNearlyZero(angle))
		{
			return;
		}
		if (!transformDirty)
		{
			if (settings.Transform.IsIdentity())
			{
				pendingTransform.Rotate(angle);
			}
			else
			{
				transformDirty = true;
			}
		}
		settings.Transform.RotatePrepend(angle);
		// Prepending onto deviceTransform equals a rebuild only when the unit scale is the same on
		// both axes and there is no offset; otherwise the transform is rebuilt.
		if (HasUniformDpiScale() && HasNoOffset())
		{
			deviceTransform.RotatePrepend(angle);
			return;
		}
		UpdateDeviceTransform();
	}

	/// <summary>
	/// Appends matrix to all three transforms; an identity matrix is skipped.
	/// </summary>
	public void MultiplyTransform([In] ref Matrix2D matrix)
	{
		if (matrix.IsIdentity())
		{
			return;
		}
		if (!transformDirty)
		{
			pendingTransform.Multiply(ref matrix);
		}
		settings.Transform.Multiply(ref matrix);
		deviceTransform.Multiply(ref matrix);
	}

	/// <summary>
	/// Prepends matrix to the settings transform, with the same pending and direct-prepend rules as
	/// RotateDegrees.
	/// </summary>
	public void PrependTransform([In] ref Matrix2D matrix)
	{
		if (matrix.IsIdentity())
		{
			return;
		}
		if (!transformDirty)
		{
			if (settings.Transform.IsIdentity())
			{
				pendingTransform.Multiply(ref matrix);
			}
			else
			{
				transformDirty = true;
			}
		}
		settings.Transform.MultiplyPrepend(ref matrix);
		if (HasUniformDpiScale() && HasNoOffset())
		{
			deviceTransform.MultiplyPrepend(ref matrix);
			return;
		}
		UpdateDeviceTransform();
	}

	/// <summary>
	/// Mirrors a point's Y against pageHeight; for example, height 792 and y 100 give 691.5.
	/// </summary>
	private void FlipY(ref double y)
	{
		if (!double.IsNaN(pageHeight))
		{
			y = pageHeight - y + -0.5;
		}
	}

	/// <summary>
	/// The flipped rectangle's origin is its old bottom edge; for example, height 792, y 100 and
	/// height 50 give 641.5.
	/// </summary>
	private double FlipY(double y, double height)
	{
		if (!double.IsNaN(pageHeight))
		{
			return pageHeight - (y + height) + -0.5;
		}
		return y;
	}

	/// <summary>
	/// Returns the flipped top and outputs the flipped bottom; for example, height 792, y 100 and
	/// height 50 give 691.5 and 641.5. Without a flip, top is y and bottom is y + height.
	/// </summary>
	private double FlipY(double y, double height, out double bottom)
	{
		if (double.IsNaN(pageHeight))
		{
			bottom = y + height;
			return y;
		}
		bottom = pageHeight - (y + height) + -0.5;
		return pageHeight - y + -0.5;
	}

	/// <summary>
	/// Rewrites a matrix so it acts on flipped coordinates. The off-diagonal terms change sign and
	/// the offsets absorb pageHeight; for example, a Y translation of 10 becomes -10, and identity
	/// stays identity.
	/// </summary>
	private void FlipY(ref Matrix2D matrix)
	{
		if (!double.IsNaN(pageHeight))
		{
			matrix.OffsetX += pageHeight * matrix.M21;
			matrix.OffsetY = pageHeight * (1d - matrix.M22) - matrix.OffsetY;
			matrix.M12 = -matrix.M12;
			matrix.M21 = -matrix.M21;
		}
	}

	/// <summary>
	/// Rebuilds deviceTransform as settings.Transform with the unit scale and then the offset
	/// prepended. When already dirty it just assigns; otherwise it marks dirty only if the result
	/// differs, so an unchanged matrix keeps pendingTransform valid.
	/// </summary>
	private void UpdateDeviceTransform()
	{
		double scaleX, scaleY;
		GetUnitScale(out scaleX, out scaleY);
		if (transformDirty)
		{
			deviceTransform = settings.Transform;
			if (scaleX != 1d || scaleY != 1d)
			{
				deviceTransform.ScalePrepend(scaleX, scaleY);
			}
			if (!HasNoOffset())
			{
				deviceTransform.TranslatePrepend(offsetX, offsetY);
			}
			return;
		}
		Matrix2D updated = settings.Transform;
		if (scaleX != 1d || scaleY != 1d)
		{
			updated.ScalePrepend(scaleX, scaleY);
		}
		if (!HasNoOffset())
		{
			updated.TranslatePrepend(offsetX, offsetY);
		}
		if (!deviceTransform.EqualsMatrix(ref updated))
		{
			deviceTransform = updated;
			transformDirty = true;
		}
	}

	private bool HasNoOffset()
	{
		return MathUtil.IsNearlyZero(offsetX) && MathUtil.IsNearlyZero(offsetY);
	}

	/// <summary>
	/// Decides whether a prepended rotation or matrix may go onto deviceTransform directly. Units
	/// other than Display and Pixel give this true, and so do nearly equal dpiX and dpiY.
	/// </summary>
	private bool HasUniformDpiScale()
	{
		return settings.PageUnit != PageUnit.Display && settings.PageUnit != PageUnit.Pixel || MathUtil.IsNearlyZero(dpiX - dpiY);
	}

	/// <summary>
	/// Page-unit scale per axis, times PageScale. Point gives 1, Inch 72, Document 6/25 = 0.24 and
	/// Millimeter 360/127 ≈ 2.835, which is 72/25.4. Any other unit uses 72/dpi per axis, so 96 dpi
	/// gives 0.75.
	/// </summary>
	private void GetUnitScale(out double x, out double y)
	{
		switch (settings.PageUnit)
		{
			case PageUnit.Point:
				y = x = settings.PageScale;
				return;
			case PageUnit.Inch:
				y = x = settings.PageScale * 72d;
				return;
			case PageUnit.Document:
				y = x = settings.PageScale * 6d / 25d;
				return;
			case PageUnit.Millimeter:
				y = x = settings.PageScale * 360d / 127d;
				return;
			default:
				x = settings.PageScale * 72d / dpiX;
				y = settings.PageScale * 72d / dpiY;
				return;
		}
	}

	/// <summary>
	/// Emits a save and pushes a retained clone of currentState, keeping the saved stack in step
	/// with the stream's save depth.
	/// </summary>
	private void PushState()
	{
		if (savedStates == null)
		{
			savedStates = new List<GraphicsState>();
		}
		content.SaveState();
		GraphicsState saved = currentState.Clone();
		saved.Retain();
		savedStates.Add(saved);
	}

	/// <summary>
	/// Restores count saves, clamped to the stack size; for example, count 5 with 2 saved restores
	/// twice.
	/// </summary>
	private void PopStates(int count)
	{
		if (count <= 0)
		{
			return;
		}
		if (savedStates == null || savedStates.Count < count)
		{
			count = savedStates == null ? 0 : savedStates.Count;
			if (count <= 0)
			{
				return;
			}
		}
		int remaining = count;
		do
		{
			content.RestoreState();
			remaining--;
		} while (remaining > 0);
		GraphicsState previous = currentState;
		int index = savedStates.Count;
		// Walk down, releasing the current state and adopting each saved one. For example, with 3
		// saved and count 2 the index goes 3, 2, 1, so currentState ends as entry 1 and entries 1
		// and 2 leave the list.
		do
		{
			currentState.Release();
			index--;
			currentState = savedStates[index];
		} while (index > savedStates.Count - count);
		// A restore that brings back a different transform breaks the pending-delta relation.
		if (!transformDirty && !currentState.Transform.EqualsMatrix(ref previous.Transform))
		{
			transformDirty = true;
		}
		savedStates.RemoveRange(index, count);
	}

	/// <summary>
	/// Makes the stream transform equal target with as few operators as possible and returns
	/// whether the stream changed. matchesDevice says target is deviceTransform, which enables the
	/// pending fast path. stopAtClip forbids restoring past a state whose clip differs. pushed
	/// counts saves already opened for this draw, so this call adds at most one.
	/// </summary>
	private bool SyncTransform([In] ref Matrix2D target, bool matchesDevice, bool stopAtClip, ref int pushed)
	{
		bool changed = false;
		if (!matchesDevice)
		{
			matchesDevice = target.EqualsMatrix(ref deviceTransform);
		}
		// Fast path: the pending delta is exactly what is missing.
		if (matchesDevice && !transformDirty)
		{
			if (!pendingTransform.IsIdentity())
			{
				// A save is opened first unless one exists for this draw or the delta is a pure
				// translation; the delta is flipped before it is concatenated.
				if (pushed <= 0 && !pendingTransform.IsPureTranslation())
				{
					PushState();
					pushed = pushed + 1;
				}
				FlipY(ref pendingTransform);
				content.ConcatMatrix(ref pendingTransform);
				pendingTransform.SetIdentity();
				currentState.Transform = target;
				changed = true;
			}
			return changed;
		}
		// Slow path: recompute the delta from the stream transform, restoring saved states when
		// that helps.
		transformDirty = true;
		int index = savedStates == null ? 0 : savedStates.Count;
		while (true)
		{
			// When currentState.Transform passes HasNoScale, the delta is target with the current
			// offsets taken off as a prepended negative translation.
			if (currentState.Transform.HasNoScale())
			{
				pendingTransform = target;
				pendingTransform.TranslatePrepend(-currentState.Transform.OffsetX, -currentState.Transform.OffsetY);
				break;
			}
			// Same linear part means only the offsets differ, and equal offsets need nothing.
			// Otherwise the delta is the target offset mapped back through the current transform;
			// for example, current offset (10, 0) at unit scale and target offset (30, 0) give
			// (20, 0).
			if (target.HasSameLinearPart(ref currentState.Transform))
			{
				if (MathUtil.IsNearlyZero(target.OffsetX - currentState.Transform.OffsetX) && MathUtil.IsNearlyZero(target.OffsetY - currentState.Transform.OffsetY))
				{
					if (matchesDevice)
					{
						pendingTransform.SetIdentity();
						transformDirty = false;
					}
					return changed;
				}
				pendingTransform.SetIdentity();
				currentState.Transform.InverseTransformPoint(target.OffsetX, target.OffsetY, out pendingTransform.OffsetX, out pendingTransform.OffsetY);
				// That delta is accepted unless it exceeds int.MaxValue in magnitude while the
				// target's own offsets do not; then the loop restores an earlier state instead.
				if (Math.Abs(pendingTransform.OffsetX) < 2147483647d && Math.Abs(pendingTransform.OffsetY) < 2147483647d || (Math.Abs(target.OffsetX) >= 2147483647d || Math.Abs(target.OffsetY) >= 2147483647d))
				{
					break;
				}
			}
			bool exhausted = false;
			GraphicsState saved;
			// Find the nearest saved state whose linear part differs from the current one, restore
			// to it, and try again.
			do
			{
				saved = index <= 0 ? null : savedStates[--index];
				// With no such state, or when restoring would also change the clip in effect under
				// stopAtClip, the delta becomes inverse(current) × target.
				if (saved == null || stopAtClip && !ReferenceEquals(saved.Clip, currentState.Clip))
				{
					pendingTransform = currentState.Transform;
					pendingTransform.Invert();
					pendingTransform.Multiply(ref target);
					exhausted = true;
					break;
				}
			} while (currentState.Transform.HasSameLinearPart(ref saved.Transform));
			if (exhausted)
			{
				break;
			}
			PopStates(savedStates.Count - index);
			changed = true;
		}
		if (!pendingTransform.IsIdentity())
		{
			if (pushed <= 0 && !pendingTransform.IsPureTranslation())
			{
				PushState();
				pushed = pushed + 1;
			}
			FlipY(ref pendingTransform);
			content.ConcatMatrix(ref pendingTransform);
			currentState.Transform = target;
		}
		// Target is deviceTransform, so the stream now matches it exactly; the pending delta
		// resets and the in-sync state resumes.
		if (matchesDevice)
		{
			pendingTransform.SetIdentity();
			transformDirty = false;
		}
		return true;
	}

	/// <summary>
	/// Makes the stream clip the same object as settings.Clip and returns whether anything was
	/// emitted. It restores saved states while the stream holds a clip that does not match. Unless
	/// CompareClip reports nothing to add, it then opens a save, aligns the transform with the
	/// clip's own transform and emits the clip path.
	/// </summary>
	private bool SyncClip(ref int pushed)
	{
		// Clip objects are shared, so the same instance means the stream is already right.
		if (ReferenceEquals(settings.Clip, currentState.Clip))
		{
			return false;
		}
		int comparison = 0;
		bool changed = false;
		ClipRegion target = default(ClipRegion);
		int index = savedStates == null ? 0 : savedStates.Count;
		while (true)
		{
			// The stream has no clip: nothing is needed if none is wanted, otherwise the whole
			// settings clip must be emitted.
			if (currentState.Clip == null)
			{
				if (settings.Clip == null || settings.ClipRef().IsUnbounded())
				{
					return changed;
				}
				comparison = 2;
				break;
			}
			// Clips in the same space are compared; a nonzero result ends the search, and target
			// may receive a region to emit.
			if (settings.Clip != null && !settings.ClipRef().IsUnbounded() && settings.ClipRef().HasSameTransform(ref currentState.ClipRef()))
			{
				comparison = settings.ClipRef().CompareClip(ref clipState, ref currentState.ClipRef(), out target);
				if (comparison != 0)
				{
					break;
				}
			}
			// Otherwise restore to the nearest saved state with a different clip and test again;
			// when none is left, every save is unwound.
			bool exhausted = false;
			GraphicsState saved;
			do
			{
				if (index <= 0)
				{
					if (savedStates != null && savedStates.Count > 0)
					{
						PopStates(savedStates.Count);
						changed = true;
					}
					exhausted = true;
					break;
				}
				saved = savedStates[--index];
			} while (ReferenceEquals(saved.Clip, currentState.Clip));
			if (exhausted)
			{
				break;
			}
			PopStates(savedStates.Count - index);
			changed = true;
		}
		// Result 1 needs no further clip operation.
		if (comparison == 1)
		{
			return changed;
		}
		// Except for result 3, where target already holds the region from CompareClip, the full
		// settings clip is emitted.
		if (comparison != 3)
		{
			if (settings.Clip == null || settings.ClipRef().IsUnbounded())
			{
				return changed;
			}
			settings.ClipRef().RefreshBounds(ref clipState);
			target = settings.ClipRef();
		}
		else
		{
			settings.ClipRef().RefreshBounds(ref clipState);
		}
		// A clip can only be undone by a restore, so it is always scoped by a save.
		if (pushed <= 0)
		{
			PushState();
			pushed = pushed + 1;
		}
		Matrix2D clipTransform;
		settings.ClipRef().GetTransform(out clipTransform);
		// The clip is emitted in its own transform; stopAtClip is set when an existing clip must
		// be kept, so SyncTransform does not restore past it.
		SyncTransform(ref clipTransform, false, comparison != 0, ref pushed);
		// Restoring inside SyncTransform can bring back a state that already holds this clip.
		if (ReferenceEquals(settings.Clip, currentState.Clip))
		{
			return true;
		}
		// NullPathHandler makes no paint changes and maps no points, so the builder writes
		// geometry only; ProducesPoints keeps zero-length segments.
		PathSink<int, NullPathHandler> builder = new PathSink<int, NullPathHandler>();
		builder.Owner = this;
		builder.ProducesPoints = true;
		int context = 0;
		FillRule rule = EmitClipPath<int, PathSink<int, NullPathHandler>>(ref context, ref builder, ref target, false, true);
		pushed = pushed + builder.PushedCount;
		if (builder.HasOutput)
		{
			ApplyClipRule(rule);
		}
		settings.Clip.AddRef();
		if (currentState.Clip != null)
		{
			currentState.Clip.Release();
		}
		currentState.Clip = settings.Clip;
		return true;
	}

	private void ApplyPaint(IGeometryAdapter adapter, [In] FillPaint fill, ref int pushed)
	{
		ApplyPaint(adapter, fill, false, ref deviceTransform, true, ref pushed);
	}

	/// <summary>
	/// Resolves the paint. A SolidFill gives its colour, an ImageFill with both factories gives a
	/// resource name, any other non-null fill is named by the surface, and a null fill keeps
	/// ColorValue.Default().
	/// </summary>
	private void ApplyPaint(IGeometryAdapter adapter, [In] FillPaint fill, bool forceAlpha, [In] ref Matrix2D transform, bool matchesDevice, ref int pushed)
	{
		ColorValue color = ColorValue.Default();
		string name = null;
		SolidFill solid = fill as SolidFill;
		if (solid != null)
		{
			color = solid.Color;
		}
		else
		{
			ImageFill image = fill as ImageFill;
			if (image != null)
			{
				if (image.ImageFactory != null && image.ResourceFactory != null)
				{
					name = ResolveName(image.ImageFactory(), image.ResourceFactory);
				}
			}
			else if (fill != null)
			{
				name = ResolveName(fill);
			}
		}
		ApplyPaint(adapter, ref color, name, forceAlpha, ref transform, matchesDevice, ref pushed);
	}

	private void ApplyPaint(IGeometryAdapter adapter, [In] ref ColorValue color, [In] string name, ref int pushed)
	{
		ApplyPaint(adapter, ref color, name, false, ref deviceTransform, true, ref pushed);
	}

	/// <summary>
	/// Brings clip, transform, alpha and colour for one side, fill or stroke as chosen by adapter,
	/// into the stream. With forceAlpha only content's opacity is applied to the alpha and the
	/// colour is left alone; otherwise the colour is adjusted by content.
	/// </summary>
	private void ApplyPaint(IGeometryAdapter adapter, [In] ref ColorValue color, [In] string name, bool forceAlpha, [In] ref Matrix2D transform, bool matchesDevice, ref int pushed)
	{
		if (currentState == null)
		{
			throw new ObjectDisposedException(StringTable.GetString(1402862722));
		}
		ColorValue adjusted = color;
		if (forceAlpha)
		{
			adjusted.Alpha = content.ApplyOpacity(adjusted.Alpha);
		}
		else
		{
			adjusted.Adjust(content);
		}
		double alpha = adjusted.Alpha;
		string colorText = name != null ? adapter.SerializeText(name) : adapter.SerializeState(adjusted);
		double currentAlpha = adapter.GetDistance(currentState);
		bool sameAlpha = MathUtil.AreClose(alpha, currentAlpha, 1e-05);
		// Before any save is open for this draw, a new opaque alpha is reached by restoring to the
		// nearest saved state whose fill and stroke alphas are both opaque.
		if (pushed <= 0 && content.IsOpaque(alpha) && !sameAlpha)
		{
			int index = savedStates == null ? 0 : savedStates.Count;
			while (index > 0)
			{
				index--;
				GraphicsState saved = savedStates[index];
				if (content.IsOpaque(GetFillAdapter().GetDistance(saved)) && content.IsOpaque(GetStrokeAdapter().GetDistance(saved)))
				{
					PopStates(savedStates.Count - index);
					break;
				}
			}
		}
		// Clip comes first and transform second, because SyncClip may restore states that change
		// the transform, which SyncTransform then corrects.
		bool changed = SyncClip(ref pushed);
		changed |= SyncTransform(ref transform, matchesDevice, true, ref pushed);
		string currentText = adapter.GetText(currentState);
		bool sameText = forceAlpha || colorText == currentText;
		if (!sameAlpha)
		{
			// A new alpha is scoped by a save when none is open yet or the clip or transform just
			// changed, and only while both current alphas are opaque.
			if ((pushed <= 0 | changed) && content.IsOpaque(currentState.FillAlpha) && content.IsOpaque(currentState.StrokeAlpha))
			{
				PushState();
				pushed = pushed + 1;
			}
			MathUtil.ClampUnit(ref alpha);
			adapter.ApplyDistance(this, alpha);
		}
		if (!sameText)
		{
			adapter.ApplyText(this, colorText);
		}
	}

	/// <summary>
	/// Applies fill and/or stroke settings before a path is built. The return value is false when
	/// the pen transform is non-uniform and the path must be drawn in the pen's space.
	/// strokeTransform then receives the inverse linear pen transform scaled by the stroke width,
	/// used to map path points. With uniform set, a non-uniform pen just scales the pen width by its
	/// average scale, the square root of the determinant.
	/// </summary>
	private bool ApplyGraphicsState([In] FillPaint fill, [In] StrokeStyle? stroke, ref int pushed, out Matrix2D strokeTransform, bool uniform)
	{
		strokeTransform = default(Matrix2D);
		StrokeStyle pen;
		bool result = true;
		bool matchesDevice = true;
		Matrix2D transform = deviceTransform;
		double width = 0d;
		// Cleared on every call, so a decorating sink from an earlier stroke never carries into
		// this one.
		overrideSink = null;
		if (stroke.HasValue)
		{
			pen = stroke.Value;
			if (MathUtil.IsPositive(pen.Width))
			{
				if (pen.Transform.TryGetUniformScale(out width))
				{
					// Uniform pen transform: the width is the pen width times the absolute scale;
					// for example, scale 2 and width 1.5 give 3 before rounding.
					width = content.RoundWidth(Math.Abs(width) * pen.Width);
				}
				else if (uniform)
				{
					// Geometric mean; for example, scales 4 and 1 give determinant 4 and a factor
					// of 2.
					width = content.RoundWidth(Math.Sqrt(Math.Abs(pen.Transform.Determinant())) * pen.Width);
				}
				else
				{
					strokeTransform = pen.Transform;
					strokeTransform.OffsetX = 0d;
					strokeTransform.OffsetY = 0d;
					// A pen transform that cannot be inverted leaves width 0 and the result true.
					if (strokeTransform.Invert())
					{
						transform = pen.Transform;
						transform.OffsetX = 0d;
						transform.OffsetY = 0d;
						width = Math.Sqrt(Math.Abs(transform.Determinant()));
						strokeTransform.Scale(width, width);
						result = false;
						// The stream transform becomes device times the pen's linear part divided
						// by its mean scale. Mapping points by strokeTransform and then by this
						// matrix cancels out, so geometry lands where deviceTransform puts it
						// while the width follows the pen's shape.
						transform.Unscale(width, width);
						transform.MultiplyPrepend(ref deviceTransform);
						matchesDevice = false;
						width = content.RoundWidth(width * pen.Width);
					}
				}
			}
		}
		if (fill != null)
		{
			// Fill and stroke paint share one transform target, so SyncTransform settles it once.
			ApplyPaint(GetFillAdapter(), fill, false, ref transform, matchesDevice, ref pushed);
		}
		if (stroke.HasValue)
		{
			ApplyPaint(GetStrokeAdapter(), stroke.Value.Fill, false, ref transform, matchesDevice, ref pushed);
		}
		if (stroke.HasValue)
		{
			pen = stroke.Value;
			if (!MathUtil.IsNearlyZero(currentState.Line.Width - width))
			{
				content.SetLineWidth(width);
				currentState.Line.Width = width;
			}
			CapStyle startCap, endCap;
			bool startMapped = StrokeMapping.TryMapCap(pen.StartCap, out startCap);
			bool endMapped = StrokeMapping.TryMapCap(pen.EndCap, out endCap);
			bool customCaps = pen.CustomStartCap != null || pen.CustomEndCap != null;
			// Custom or unmappable caps, or differing start and end caps, cannot be expressed by
			// one stream cap. A CapDecoratingSink draws them instead, and the stream cap becomes
			// butt.
			if ((!startMapped || !endMapped || startCap != endCap) | customCaps)
			{
				CapShape startShape = pen.CustomStartCap;
				CapShape endShape = pen.CustomEndCap;
				double capScale = 1d;
				if (startShape == null)
				{
					if (startCap != CapStyle.Butt || !startMapped)
					{
						startShape = CapShape.Create(pen.StartCap, capScale);
					}
				}
				if (endShape == null)
				{
					if (endCap != CapStyle.Butt || !endMapped)
					{
						endShape = CapShape.Create(pen.EndCap, capScale);
					}
				}
				overrideSink = new CapDecoratingSink(content, startShape, endShape, width, currentState.StrokeColor, deviceTransform.M11);
				endCap = CapStyle.Butt;
				startCap = CapStyle.Butt;
			}
			// Solid lines and empty patterns both mean no dash.
			double[] dash = pen.DashStyle == LineDash.Solid ? null : pen.GetDashPattern(ref surface.GetShared().DashCache);
			if (dash != null && dash.Length == 0)
			{
				dash = null;
			}
			if (currentState.Line.Cap != startCap)
			{
				content.SetLineCap(startCap);
				currentState.Line.Cap = startCap;
			}
			JoinStyle join;
			StrokeMapping.MapJoin(pen.LineJoin, out join);
			if (currentState.Line.Join != join)
			{
				content.SetLineJoin(join);
				currentState.Line.Join = join;
			}
			if (join == JoinStyle.Miter)
			{
				// Limits at or below 1 become 1.
				double miterLimit = pen.MiterLimit > 1d ? ContentStream.Round(pen.MiterLimit) : 1d;
				if (!MathUtil.IsNearlyZero(currentState.Line.MiterLimit - miterLimit))
				{
					content.SetMiterLimit(miterLimit);
					currentState.Line.MiterLimit = miterLimit;
				}
			}
			// Dash entries are in pen widths, so they need scaling unless the width is 1.
			bool rescale = !MathUtil.IsNearlyOne(width);
			// When the stream already holds an equal-length dash whose entries equal these scaled
			// by width, that array is reused and no rescale happens.
			if (currentState.Line.Dash != dash && dash != null && currentState.Line.Dash != null && currentState.Line.Dash.Length == dash.Length)
			{
				int i = 0;
				for (; i < dash.Length; i++)
				{
					if (!MathUtil.IsNearlyZero(currentState.Line.Dash[i] - ContentStream.Round(width * dash[i])))
					{
						break;
					}
				}
				if (i >= dash.Length)
				{
					rescale = false;
					dash = currentState.Line.Dash;
				}
			}
			double dashOffset = dash == null ? 0d : ContentStream.Round(width * pen.DashOffset);
			if (rescale || currentState.Line.Dash != dash || dash != null && !MathUtil.IsNearlyZero(currentState.Line.DashOffset - dashOffset))
			{
				if (rescale || currentState.Line.Dash != dash)
				{
					if (dash != null)
					{
						// Copy on write, so the cached pattern is never modified. For example,
						// width 2 and [3, 1] give a new array [6, 2], while width 1 keeps the
						// source array.
						double[] source = dash;
						for (int i = 0; i < dash.Length; i++)
						{
							double scaled = ContentStream.Round(width * source[i]);
							if (source != dash)
							{
								dash[i] = scaled;
							}
							else if (!MathUtil.IsNearlyZero(scaled - source[i]))
							{
								dash = new double[source.Length];
								Array.Copy(source, dash, i);
								dash[i] = scaled;
							}
						}
					}
				}
				content.SetDash(dash, dashOffset);
				currentState.Line.Dash = dash;
				currentState.Line.DashOffset = dashOffset;
			}
		}
		return result;
	}

	/// <summary>
	/// Writes a clip region into builder and returns the rule to clip with. With transform set,
	/// points are mapped by the inverse of deviceTransform combined with the region's transform.
	/// Several nodes are emitted one by one, each except the last clipped at once, so the caller
	/// applies only the returned rule.
	/// </summary>
	private FillRule EmitClipPath<ContextT, PathT>(ref ContextT context, ref PathT builder, [In] ref ClipRegion region, bool closeFigures, bool transform) where PathT : IPathBuilder<ContextT>
	{
		RectF bounds, pieceBounds;
		FillRule rule;
		BezierSegment curve = default(BezierSegment);
		PointD corner = default(PointD);
		PointD pieceCorner = default(PointD);
		Matrix2D matrix = deviceTransform;
		AxisTransform axis = default(AxisTransform);
		bool axisAligned = false;
		if (transform)
		{
			matrix.Invert();
			Matrix2D regionTransform;
			region.GetTransform(out regionTransform);
			matrix.Multiply(ref regionTransform);
			// An axis-aligned matrix maps rectangles directly, and an identity one means no
			// mapping at all.
			if (axis.TryFrom(ref matrix))
			{
				axisAligned = true;
				if (axis.IsIdentity())
				{
					transform = false;
				}
			}
		}
		IList<ClipRegion.RegionNode> nodes = region.GetPieces();
		// A region without pieces is its raw bounds: one rectangle, or four mapped corners closed
		// by LineToEnd under a skewed mapping.
		if (ListUtil.IsNullOrEmpty<ClipRegion.RegionNode>(nodes))
		{
			bounds = region.GetRawBounds();
			if (!transform)
			{
				builder.Rect(ref context, ref bounds);
			}
			else if (axisAligned)
			{
				bounds = axis.MapBounds(bounds);
				builder.Rect(ref context, ref bounds);
			}
			else
			{
				matrix.TransformPoint(bounds.X, bounds.Y, out corner.X, out corner.Y);
				builder.MoveTo(ref context, corner);
				matrix.TransformPoint(bounds.X + bounds.Width, bounds.Y, out corner.X, out corner.Y);
				builder.LineTo(ref context, corner);
				matrix.TransformPoint(bounds.X + bounds.Width, bounds.Y + bounds.Height, out corner.X, out corner.Y);
				builder.LineTo(ref context, corner);
				matrix.TransformPoint(bounds.X, bounds.Y + bounds.Height, out corner.X, out corner.Y);
				builder.LineToEnd(ref context, corner);
			}
			return FillRule.Winding;
		}
		int nodeIndex = 0;
		while (true)
		{
			// The multiple flag switches PathSink to the TryStartPath route while more nodes
			// follow.
			builder.BeginSegment(ref context, nodeIndex + 1 < nodes.Count);
			rule = FillRule.Winding;
			IList<ClipRegion.PathSegment2> segments = nodes[nodeIndex].GetSegments();
			for (int segmentIndex = 0; segmentIndex < segments.Count; segmentIndex++)
			{
				ClipRegion.PathSegment2 segment = segments[segmentIndex];
				if (segment.IsRectangle())
				{
					pieceBounds = region.GetRawBounds();
					if (!transform)
					{
						builder.Rect(ref context, ref pieceBounds);
					}
					else if (axisAligned)
					{
						pieceBounds = axis.MapBounds(pieceBounds);
						builder.Rect(ref context, ref pieceBounds);
					}
					else
					{
						matrix.TransformPoint(pieceBounds.X, pieceBounds.Y, out pieceCorner.X, out pieceCorner.Y);
						builder.MoveTo(ref context, pieceCorner);
						matrix.TransformPoint(pieceBounds.X + pieceBounds.Width, pieceBounds.Y, out pieceCorner.X, out pieceCorner.Y);
						builder.LineTo(ref context, pieceCorner);
						matrix.TransformPoint(pieceBounds.X + pieceBounds.Width, pieceBounds.Y + pieceBounds.Height, out pieceCorner.X, out pieceCorner.Y);
						builder.LineTo(ref context, pieceCorner);
						matrix.TransformPoint(pieceBounds.X, pieceBounds.Y + pieceBounds.Height, out pieceCorner.X, out pieceCorner.Y);
						builder.LineToEnd(ref context, pieceCorner);
					}
				}
				else
				{
					IList<PathData.PointType> types = segment.GetEdgeTypes();
					IList<PointD> points = segment.GetPoints();
					for (int pointIndex = 0; pointIndex < types.Count; pointIndex++)
					{
						PathData.PointType type = types[pointIndex];
						switch (type & PathData.PointType.TypeMask)
						{
							case PathData.PointType.Start:
								curve.End = points[pointIndex];
								if (transform)
								{
									matrix.TransformPoint(curve.End, out curve.End);
								}
								builder.MoveTo(ref context, curve.End);
								break;
							case PathData.PointType.Line:
								curve.End = points[pointIndex];
								if (transform)
								{
									matrix.TransformPoint(curve.End, out curve.End);
								}
								if (builder.LineTo(ref context, curve.End))
								{
									if (closeFigures && (type & PathData.PointType.CloseSubpath) != 0)
									{
										content.ClosePath();
									}
									if (rule == FillRule.Winding)
									{
										// The rule is the Kind of the first segment that drew a
										// line or curve; it stays Winding until then.
										rule = segment.Kind;
									}
								}
								break;
							case PathData.PointType.Bezier:
								curve.Control1 = points[pointIndex];
								// A Bezier consumes three points, and the close flag is read from
								// the end point's type.
								curve.Control2 = points[++pointIndex];
								curve.End = points[++pointIndex];
								if (transform)
								{
									matrix.TransformPoint(curve.Control1, out curve.Control1);
									matrix.TransformPoint(curve.Control2, out curve.Control2);
									matrix.TransformPoint(curve.End, out curve.End);
								}
								if (builder.CurveTo(ref context, ref curve))
								{
									if (closeFigures)
									{
										type = types[pointIndex];
										if ((type & PathData.PointType.CloseSubpath) != 0)
										{
											content.ClosePath();
										}
									}
									if (rule == FillRule.Winding)
									{
										rule = segment.Kind;
									}
								}
								break;
						}
					}
				}
			}
			// Last node: its rule is returned for the caller to apply.
			if ((nodeIndex = nodeIndex + 1) >= nodes.Count)
			{
				return rule;
			}
			// A node that produced no geometry ends emission with the Winding rule.
			if (!builder.HasPath)
			{
				break;
			}
			// Each finished node is applied as its own clip operation before the next node starts.
			ApplyClipRule(rule);
		}
		return FillRule.Winding;
	}

	/// <summary>
	/// Alternate selects the even-odd clip; every other rule uses the plain Clip operation.
	/// </summary>
	private void ApplyClipRule(FillRule rule)
	{
		if (rule == FillRule.Alternate)
		{
			content.ClipEvenOdd();
			return;
		}
		content.Clip();
	}

	/// <summary>
	/// Alternate selects the even-odd fill; every other rule uses the plain Fill operation.
	/// </summary>
	private void FillWithRule(FillRule rule)
	{
		if (rule == FillRule.Alternate)
		{
			content.FillEvenOdd();
			return;
		}
		content.Fill();
	}

	/// <summary>
	/// Fill builders use the fill adapter, which PointPathAdapterHandler applies on the first
	/// output.
	/// </summary>
	private void InitFillBuilder(ref PathSink<FillPaint, PointPathAdapterHandler> builder)
	{
		builder.Owner = this;
		builder.Handler.Adapter = GetFillAdapter();
	}

	/// <summary>
	/// Discards all buffered content and state and rebuilds settings and the device transform as
	/// the constructor does. It then resets the surface page and, when the background colour is
	/// visible, paints it over a square reaching extent on each side of the origin.
	/// </summary>
	public void ResetState([In] ref ColorValue background)
	{
		content.Clear();
		if (savedStates != null)
		{
			int index = savedStates.Count;
			while (index > 0)
			{
				index--;
				savedStates[index].Release();
			}
			savedStates.Clear();
		}
		currentState.Release();
		currentState = new GraphicsState();
		settings.Release();
		settings = new GraphicsSettings();
		deviceTransform.SetIdentity();
		GetUnitScale(out deviceTransform.M11, out deviceTransform.M22);
		if (!HasNoOffset())
		{
			deviceTransform.TranslatePrepend(offsetX, offsetY);
		}
		pendingTransform = deviceTransform;
		transformDirty = false;
		surface.ResetPage();
		if (content.IsVisible(background.Alpha))
		{
			SolidFill fill = new SolidFill();
			fill.Color = background;
			double extent = 2.68435455e+08;
			RectF area = new RectF(-extent, -extent, extent * 2d, extent * 2d);
			FillRectangle(fill, ref area);
		}
	}

	/// <summary>
	/// Every fill method follows one pattern. It skips when there is nothing to draw or Prepare
	/// rejects the fill. It builds the shape through a PathSink whose handler applies the paint on
	/// the first emitted operator, and it fills only if the sink produced output, so a shape that
	/// emits nothing writes no paint changes.
	/// </summary>
	public void FillRectangle([In] FillPaint fill, [In] [ImageRef] ref RectF rect)
	{
		if (rect.IsEmpty() || !fill.Prepare(content))
		{
			return;
		}
		PathSink<FillPaint, PointPathAdapterHandler> builder = new PathSink<FillPaint, PointPathAdapterHandler>();
		InitFillBuilder(ref builder);
		builder.AddRectPath(ref fill, ref rect);
		if (builder.HasOutput)
		{
			content.Fill();
		}
	}

	public void FillRectangle([In] FillPaint fill, [In] [ImageRef] ref RectF rect, SizeD corners)
	{
		if (rect.IsEmpty() || !fill.Prepare(content))
		{
			return;
		}
		PathSink<FillPaint, PointPathAdapterHandler> builder = new PathSink<FillPaint, PointPathAdapterHandler>();
		InitFillBuilder(ref builder);
		PathData.EmitRoundRect<FillPaint, PathSink<FillPaint, PointPathAdapterHandler>>(ref fill, ref builder, ref rect, ref corners);
		if (builder.HasOutput)
		{
			content.Fill();
		}
	}

	/// <summary>
	/// Needs at least two points; the figure is left open and filled with rule.
	/// </summary>
	public void FillPoints<PointT>([In] FillPaint fill, PointList<PointT> points, FillRule rule)
	{
		if (points.GetCount() <= 1 || !fill.Prepare(content))
		{
			return;
		}
		PathSink<FillPaint, PointPathAdapterHandler> builder = new PathSink<FillPaint, PointPathAdapterHandler>();
		InitFillBuilder(ref builder);
		builder.MoveTo(ref fill, points[0]);
		for (int i = 1; i < points.GetCount(); i++)
		{
			builder.LineTo(ref fill, points[i]);
		}
		if (builder.HasOutput)
		{
			FillWithRule(rule);
		}
	}

	public void FillOval([In] FillPaint fill, [In] [ImageRef] ref RectF rect)
	{
		if (rect.IsEmpty() || !fill.Prepare(content))
		{
			return;
		}
		PathSink<FillPaint, PointPathAdapterHandler> builder = new PathSink<FillPaint, PointPathAdapterHandler>();
		InitFillBuilder(ref builder);
		PathData.EmitEllipse<FillPaint, PathSink<FillPaint, PointPathAdapterHandler>>(ref fill, builder, false, ref rect);
		if (builder.HasOutput)
		{
			content.Fill();
		}
	}

	public void FillPieSlice([In] FillPaint fill, [In] [ImageRef] ref RectF rect, double startAngle, double sweepAngle)
	{
		if (rect.IsEmpty() || !fill.Prepare(content))
		{
			return;
		}
		PathSink<FillPaint, PointPathAdapterHandler> builder = new PathSink<FillPaint, PointPathAdapterHandler>();
		InitFillBuilder(ref builder);
		PathData.EmitPie<FillPaint, PathSink<FillPaint, PointPathAdapterHandler>>(ref fill, builder, false, ref rect, startAngle, sweepAngle);
		if (builder.HasOutput)
		{
			content.Fill();
		}
	}

	/// <summary>
	/// Needs at least three points.
	/// </summary>
	public void FillPathCurve<PointT>([In] FillPaint fill, PointList<PointT> points, FillRule rule, double tension)
	{
		if (points.GetCount() <= 2 || !fill.Prepare(content))
		{
			return;
		}
		PathSink<FillPaint, PointPathAdapterHandler> builder = new PathSink<FillPaint, PointPathAdapterHandler>();
		InitFillBuilder(ref builder);
		PathData.EmitCurve<FillPaint, PathSink<FillPaint, PointPathAdapterHandler>, PointT>(ref fill, builder, false, points, tension);
		if (builder.HasOutput)
		{
			FillWithRule(rule);
		}
	}

	/// <summary>
	/// Uses the path's own FillMode.
	/// </summary>
	public void FillSegments([In] FillPaint fill, [In] ref PathData path)
	{
		if (path.PointCount() <= 1 || !fill.Prepare(content))
		{
			return;
		}
		PathSink<FillPaint, PointPathAdapterHandler> builder = new PathSink<FillPaint, PointPathAdapterHandler>();
		InitFillBuilder(ref builder);
		path.Emit<FillPaint, PathSink<FillPaint, PointPathAdapterHandler>>(ref fill, ref builder, false, null);
		if (builder.HasOutput)
		{
			FillWithRule(path.FillMode);
		}
	}

	/// <summary>
	/// Fills a clip snapshot's area. An unbounded shape fills the whole page unless the surface has
	/// no area, and an empty one draws nothing. Otherwise the geometry is emitted in the region's
	/// own space, and PathPointHandler sets the stream transform to deviceTransform times the
	/// region transform.
	/// </summary>
	public void FillPathShape([In] FillPaint fill, [In] ref ClipSnapshot shape)
	{
		if (shape.Data.Region.IsUnbounded())
		{
			if (surface.GetBounds().IsEmpty())
			{
				return;
			}
		}
		else if (shape.Data.Region.IsEmptyClip())
		{
			return;
		}
		if (!fill.Prepare(content))
		{
			return;
		}
		if (shape.Data.Region.IsUnbounded())
		{
			FillPage(fill);
			return;
		}
		PathSink<FillPaint, PathPointHandler> builder = new PathSink<FillPaint, PathPointHandler>();
		builder.Owner = this;
		shape.Data.Region.GetTransform(out builder.Handler.Transform);
		FillRule rule = EmitClipPath<FillPaint, PathSink<FillPaint, PathPointHandler>>(ref fill, ref builder, ref shape.Data.Region, false, false);
		if (builder.HasOutput)
		{
			FillWithRule(rule);
		}
		// HasProcessedPath is set only on the multi-node route, where a save scopes the clips
		// written between nodes; one restore removes them.
		if (builder.Handler.HasProcessedPath)
		{
			PopStates(1);
		}
	}

	/// <summary>
	/// Covers the whole surface whatever the current transform: the handler asks for an identity
	/// stream transform, and the rectangle is the flipped surface bounds.
	/// </summary>
	private void FillPage([In] FillPaint fill)
	{
		PathSink<FillPaint, TransformedPathHandler> builder = new PathSink<FillPaint, TransformedPathHandler>();
		builder.Owner = this;
		builder.Handler.Adapter = GetFillAdapter();
		builder.Handler.Transform = Matrix2D.Identity;
		RectF bounds = surface.GetBounds();
		bounds.Y = FlipY(bounds.Y, bounds.Height);
		builder.AddRectPath(ref fill, ref bounds);
		if (builder.HasOutput)
		{
			content.Fill();
		}
	}

	/// <summary>
	/// Every stroke method follows one pattern. MatrixPathHandler applies the pen on the first
	/// emitted operator and, for a non-uniform pen, maps each point by the returned transform. The
	/// path is then ended, stroked and committed through the active sink.
	/// </summary>
	public void StrokeLine([In] ref StrokeStyle pen, PointD start, PointD end)
	{
		if (!pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		builder.MoveTo(ref pen, start);
		builder.LineTo(ref pen, end);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokeCurve([In] ref StrokeStyle pen, PointD start, ref BezierSegment curve)
	{
		if (!pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		builder.MoveTo(ref pen, start);
		builder.CurveTo(ref pen, ref curve);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokeRectangle([In] ref StrokeStyle pen, [In] [ImageRef] ref RectF rect)
	{
		if (rect.IsEmpty() || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		builder.AddRectPath(ref pen, ref rect);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokeRectangle([In] ref StrokeStyle pen, [In] [ImageRef] ref RectF rect, SizeD corners)
	{
		if (rect.IsEmpty() || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		PathData.EmitRoundRect<StrokeStyle, PathSink<StrokeStyle, MatrixPathHandler>>(ref pen, ref builder, ref rect, ref corners);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokeEllipse([In] ref StrokeStyle pen, [In] [ImageRef] ref RectF rect)
	{
		if (rect.IsEmpty() || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		PathData.EmitEllipse<StrokeStyle, PathSink<StrokeStyle, MatrixPathHandler>>(ref pen, builder, true, ref rect);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokeArc([In] ref StrokeStyle pen, [In] [ImageRef] ref RectF rect, double startAngle, double sweepAngle)
	{
		if (rect.IsEmpty() || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		PathData.EmitArc<StrokeStyle, PathSink<StrokeStyle, MatrixPathHandler>>(ref pen, builder, ref rect, startAngle, sweepAngle);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokePie([In] ref StrokeStyle pen, [In] [ImageRef] ref RectF rect, double startAngle, double sweepAngle)
	{
		if (rect.IsEmpty() || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		PathData.EmitPie<StrokeStyle, PathSink<StrokeStyle, MatrixPathHandler>>(ref pen, builder, true, ref rect, startAngle, sweepAngle);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	/// <summary>
	/// Needs more than start + count points, and draws from points[start] through the points
	/// EmitCurveRun produces.
	/// </summary>
	public void StrokeCurveRun<PointT>([In] ref StrokeStyle pen, PointList<PointT> points, int start, int count, double tension)
	{
		if (points.GetCount() <= start + count || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		PointD first = points[start];
		builder.MoveTo(ref pen, first);
		PathData.EmitCurveRun<StrokeStyle, PathSink<StrokeStyle, MatrixPathHandler>, PointT>(ref pen, builder, first, points, start + 1, count, tension);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokeCurveSmooth<PointT>([In] ref StrokeStyle pen, PointList<PointT> points, double tension)
	{
		if (points.GetCount() <= 2 || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		PathData.EmitCurve<StrokeStyle, PathSink<StrokeStyle, MatrixPathHandler>, PointT>(ref pen, builder, true, points, tension);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokePolyline<PointT>([In] ref StrokeStyle pen, PointList<PointT> points)
	{
		if (points.GetCount() <= 1 || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		builder.MoveTo(ref pen, points[0]);
		for (int i = 1; i < points.GetCount(); i++)
		{
			builder.LineTo(ref pen, points[i]);
		}
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	/// <summary>
	/// Like StrokePolyline, but the figure is closed once anything has been drawn.
	/// </summary>
	public void StrokePolygon<PointT>([In] ref StrokeStyle pen, PointList<PointT> points)
	{
		if (points.GetCount() <= 1 || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		builder.MoveTo(ref pen, points[0]);
		for (int i = 1; i < points.GetCount(); i++)
		{
			builder.LineTo(ref pen, points[i]);
		}
		builder.CloseIfOpen();
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	/// <summary>
	/// After the first point, each group of three makes one curve and any leftovers are ignored;
	/// for example, 7 points give 2 curves and 6 give 1.
	/// </summary>
	public void StrokeBeziers<PointT>([In] ref StrokeStyle pen, PointList<PointT> points)
	{
		if (points.GetCount() <= 3 || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		builder.MoveTo(ref pen, points[0]);
		for (int i = 1; i + 3 <= points.GetCount(); i += 3)
		{
			BezierSegment curve;
			curve.Control1 = points[i];
			curve.Control2 = points[i + 1];
			curve.End = points[i + 2];
			builder.CurveTo(ref pen, ref curve);
		}
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	/// <summary>
	/// All rectangles form one path and one stroke operation.
	/// </summary>
	public void StrokeRects<RectT>([In] ref StrokeStyle pen, RectList<RectT> rects)
	{
		if (rects.GetCount() <= 0 || !pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		for (int i = 0; i < rects.GetCount(); i++)
		{
			RectF rect = rects[i];
			builder.AddRectPath(ref pen, ref rect);
		}
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	public void StrokePath([In] ref StrokeStyle pen, [In] ref PathData path)
	{
		if (!pen.Prepare(content))
		{
			return;
		}
		PathSink<StrokeStyle, MatrixPathHandler> builder = new PathSink<StrokeStyle, MatrixPathHandler>();
		builder.Owner = this;
		path.Emit<StrokeStyle, PathSink<StrokeStyle, MatrixPathHandler>>(ref pen, ref builder, true, null);
		builder.EndFillPath();
		content.Stroke();
		builder.EndStrokePath();
	}

	/// <summary>
	/// Nothing is drawn for blank text or when neither fill nor pen passes Prepare. The pen is
	/// applied with uniform set, so a non-uniform pen only scales the width. The shared TextSink,
	/// created on first use, is then started with mode 0 for fill, 1 for stroke or 2 for both.
	/// </summary>
	public void DrawText<FontT>(string text, [In] ref FontT font, [In] FillPaint fill, [In] StrokeStyle? stroke, [In] [ImageRef] ref RectF rect, [In] ref TextLayout layout) where FontT : IPageElement<FontT, DrawingTarget>
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return;
		}
		bool doFill = fill != null && fill.Prepare(content);
		bool doStroke;
		if (stroke.HasValue)
		{
			StrokeStyle pen = stroke.Value;
			doStroke = pen.Prepare(content);
		}
		else
		{
			doStroke = false;
		}
		if (!doFill && !doStroke)
		{
			return;
		}
		int pushed = 0;
		Matrix2D strokeTransform;
		ApplyGraphicsState(fill, stroke, ref pushed, out strokeTransform, true);
		if (textSink == null)
		{
			textSink = new RenderSurface.TextSink(surface, content);
		}
		textSink.Reset();
		int mode = doStroke & doFill ? 2 : doStroke ? 1 : 0;
		textSink.Begin(currentState, font.Core.Handle, mode);
		double bottom;
		// The rect is flipped so its top and bottom are in stream coordinates.
		double top = FlipY(rect.Y, rect.Height, out bottom);
		// The font size is converted to points with the page unit and the vertical dpi.
		int count = surface.RenderText<FontT>(text, ref font, font.Rotate(this), UnitConverter.ToPoints(font.GetStyle(), settings.PageUnit, dpiY, font.GetWidth()), rect.X, top, rect.X + rect.Width, bottom, ref layout, textSink);
		textSink.State = null;
		content.AddTextRuns(count);
	}

	/// <summary>
	/// Draws text along path. The path is copied and flattened, TextOnPath places the glyphs with
	/// the registered font, and each glyph is rendered at its own origin inside a save and restore
	/// with a translation, a rotation and a baseline shift.
	/// </summary>
	public void DrawText<FontT>(string text, [In] ref FontT font, [In] FillPaint fill, [In] StrokeStyle? stroke, PathData path, [In] ref TextLayout layout) where FontT : IPageElement<FontT, DrawingTarget>
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return;
		}
		bool doFill = fill != null && fill.Prepare(content);
		bool doStroke;
		if (stroke.HasValue)
		{
			StrokeStyle pen = stroke.Value;
			doStroke = pen.Prepare(content);
		}
		else
		{
			doStroke = false;
		}
		if (!doFill && !doStroke)
		{
			return;
		}
		int pushed = 0;
		Matrix2D strokeTransform;
		ApplyGraphicsState(fill, stroke, ref pushed, out strokeTransform, true);
		if (textSink == null)
		{
			textSink = new RenderSurface.TextSink(surface, content);
		}
		textSink.Reset();
		int mode = doStroke & doFill ? 2 : doStroke ? 1 : 0;
		textSink.Begin(currentState, font.Core.Handle, mode);
		PathData flattened = new PathData();
		flattened.Append(ref path);
		flattened.Flatten(0.25, true);
		int fontId = surface.RegisterFont(new RenderSurface.FontKey(textSink.FontName, textSink.GetFontKey()));
		TextOnPath placement = new TextOnPath(surface.Doc.Fonts, fontId, font.Rotate(this), text, flattened.Points);
		placement.SetFont(fontId);
		placement.SetIndent(layout.Indent);
		placement.SetCharSpacing(layout.CharSpacing);
		placement.SetWordSpacing(layout.WordSpacing);
		// Spacing and indent go to TextOnPath and are then zeroed, with rise and scaling reset, so
		// the per-glyph calls do not apply them again; layout is passed by ref, so the caller sees
		// the reset values.
		layout.Indent = 0d;
		layout.CharSpacing = 0d;
		layout.WordSpacing = 0d;
		layout.Rise = 0d;
		layout.Scaling = 100d;
		placement.Layout();
		int count = 0;
		for (int i = 0; i < placement.GetGlyphs().Count; i++)
		{
			TextOnPath.PlacedGlyph glyph = placement.GetGlyphs()[i];
			double bottom;
			// With an infinite height, bottom becomes an infinite bound and only the flipped glyph
			// Y is used.
			double y = FlipY(glyph.Position.Y, double.PositiveInfinity, out bottom);
			double x = glyph.Position.X;
			textSink.Content.SaveState();
			Matrix2D glyphTransform = Matrix2D.Identity;
			glyphTransform.Translate(x, y);
			glyphTransform.Rotate(glyph.Angle);
			glyphTransform.Translate(0d, placement.GetBaselineOffset());
			textSink.Content.ConcatMatrix(ref glyphTransform);
			count = count + surface.RenderText<FontT>(glyph.Char.ToString(), ref font, font.Rotate(this), UnitConverter.ToPoints(font.GetStyle(), settings.PageUnit, dpiY, font.GetWidth()), 0d, 0d, double.PositiveInfinity, bottom, ref layout, textSink);
			textSink.Content.RestoreState();
		}
		content.AddTextRuns(count);
		textSink.State = null;
	}

	/// <summary>
	/// Returns the boxes covering each CharRange in layout. A range outside text, or with Last
	/// before First, throws; empty text or no ranges gives an empty list. The text is laid out on a
	/// scratch surface of rect's size, read back by a TextExtractor, and the extracted spans are
	/// mapped through the scratch surface's inverse transform.
	/// </summary>
	public List<List<RectF>> MeasureCharacters<FontT>(string text, [In] ref FontT font, [In] [ImageRef] ref RectF rect, [In] ref TextLayout layout) where FontT : IPageElement<FontT, DrawingTarget>
	{
		if (font == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1402862737));
		}
		CharRange[] ranges = layout.Ranges;
		if (string.IsNullOrEmpty(text) || ranges.Length == 0)
		{
			return new List<List<RectF>>();
		}
		foreach (CharRange range in ranges)
		{
			if (range.First < 0 || range.First >= text.Length || range.Last < 0 || range.Last >= text.Length)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1402862700));
			}
			if (range.Last < range.First)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1402862659));
			}
		}
		using (RenderSurface scratch = RenderSurface.CreateScratch(rect.Width, rect.Height, DpiX, DpiY))
		{
			// Disposing the temporary renderer flushes its content to the scratch surface before
			// Finish.
			using (CanvasRenderer renderer = new CanvasRenderer(scratch))
			{
				renderer.DrawText<FontT>(text, ref font, new FillPaint(), null, ref rect, ref layout);
			}
			scratch.Finish();
			TextExtractor extractor = new TextExtractor(scratch.Doc);
			extractor.SetLayoutMode(false);
			extractor.GetOptions().Reset();
			string extracted = extractor.GetText();
			// Maps each input character to its index in the extracted text, skipping line breaks
			// on either side. For example, "ab cd" extracted as "ab\ncd" gives 0, 1, 2, 3, 4, with
			// the space mapped to the line break.
			int[] offsets = new int[text.Length];
			int charIndex = 0;
			for (int textIndex = 0; textIndex < extracted.Length; textIndex++)
			{
				if (extracted[textIndex] == '\r' || extracted[textIndex] == '\n')
				{
					while (charIndex < text.Length && char.IsWhiteSpace(text[charIndex]))
					{
						offsets[charIndex] = textIndex;
						charIndex++;
					}
					while (textIndex < extracted.Length && (extracted[textIndex] == '\r' || extracted[textIndex] == '\n'))
					{
						textIndex++;
					}
					if (textIndex >= extracted.Length)
					{
						break;
					}
				}
				if (text[charIndex] == '\r' || text[charIndex] == '\n')
				{
					while (charIndex < text.Length && (text[charIndex] == '\r' || text[charIndex] == '\n'))
					{
						offsets[charIndex] = textIndex;
						charIndex++;
					}
					if (charIndex >= text.Length)
					{
						break;
					}
				}
				offsets[charIndex++] = textIndex;
			}
			Matrix2D inverse = scratch.GetInverseTransform();
			List<List<RectF>> result = new List<List<RectF>>();
			foreach (CharRange range in ranges)
			{
				int start = offsets[range.First];
				int end = offsets[range.Last];
				IList<TextSpan> spans = extractor.GetRange(start, end - start + 1);
				List<RectF> boxes = new List<RectF>();
				for (int spanIndex = 0; spanIndex < spans.Count; spanIndex++)
				{
					ConfigBag bounds = spans[spanIndex].GetBounds();
					scratch.Doc.Options.Rect = bounds.ToString();
					scratch.Doc.Refresh();
					RectF box = new RectF(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
					box = inverse.MapRect(box);
					boxes.Add(box);
				}
				result.Add(boxes);
			}
			return result;
		}
	}

	/// <summary>
	/// The font size is converted separately with dpiX and dpiY before the surface measures the
	/// text.
	/// </summary>
	public SizeD MeasureText<FontT>(string text, [In] ref FontT font, [In] ref TextLayout layout) where FontT : IPageElement<FontT, DrawingTarget>
	{
		return surface.MeasureText<FontT>(text, ref font, UnitConverter.ToPoints(font.GetStyle(), settings.PageUnit, dpiX, font.GetWidth()), UnitConverter.ToPoints(font.GetStyle(), settings.PageUnit, dpiY, font.GetWidth()), ref layout);
	}

	/// <summary>
	/// Draws an image resource placed by placement, skipping one that cannot be inverted.
	/// ApplyPaint with forceAlpha makes the adjusted placement the stream transform and sets an
	/// opaque fill alpha without touching the fill colour. The surface then names the resource and
	/// it is drawn.
	/// </summary>
	public void DrawMarkedContent([In] ImageHandle image, [In] Func<ImageResource> resource, [In] ref Matrix2D placement)
	{
		if (!placement.IsInvertible())
		{
			return;
		}
		Matrix2D matrix;
		bool matchesDevice = true;
		matrix = placement;
		if (!double.IsNaN(pageHeight))
		{
			// Flip adjustment; for example, an identity placement with pageHeight 792 gets OffsetY
			// 1 − 792 = −791 and an unchanged OffsetX.
			matrix.OffsetX -= matrix.M21 * (1d - pageHeight);
			matrix.OffsetY += matrix.M22 * (1d - pageHeight);
		}
		// An identity result needs no extra matrix, so deviceTransform itself becomes the target
		// and the pending fast path applies.
		if (!matrix.IsIdentity())
		{
			matrix.MultiplyPrepend(ref deviceTransform);
			matchesDevice = false;
		}
		else
		{
			matrix = deviceTransform;
		}
		string name;
		ColorValue color = ColorValue.Opaque();
		int pushed = 0;
		ApplyPaint(GetFillAdapter(), ref color, null, true, ref matrix, matchesDevice, ref pushed);
		name = surface.PlaceImage(image, resource);
		// Keeps image reachable until PlaceImage has finished with it.
		GC.KeepAlive(image);
		if (name != null)
		{
			content.DrawXObject(name);
		}
	}

	public string ResolveName([In] ImageHandle image, [In] Func<ImageResource> resource)
	{
		return surface.ResolveName(image, resource);
	}

	public string ResolveName([In] FillPaint fill)
	{
		return surface.ResolveName(fill);
	}

	/// <summary>
	/// The explicit interface members from here on only forward to the public methods.
	/// </summary>
	void IDrawingContext<DrawingTarget>.SetClip([In] [ImageRef] ref RectF rect)
	{
		ApplyClip(ref rect);
	}

	void IDrawingContext<DrawingTarget>.IntersectClip([In] [ImageRef] ref RectF rect)
	{
		IntersectClipWith(ref rect);
	}

	void IDrawingContext<DrawingTarget>.UnionClip([In] [ImageRef] ref RectF rect)
	{
		UnionClipWith(ref rect);
	}

	void IDrawingContext<DrawingTarget>.FillRect(FillPaint fill, [In] [ImageRef] ref RectF rect)
	{
		FillRectangle(fill, ref rect);
	}

	void IDrawingContext<DrawingTarget>.FillRect(FillPaint fill, [In] [ImageRef] ref RectF rect, SizeD corners)
	{
		FillRectangle(fill, ref rect, corners);
	}

	void IDrawingContext<DrawingTarget>.FillEllipse(FillPaint fill, [In] [ImageRef] ref RectF rect)
	{
		FillOval(fill, ref rect);
	}

	void IDrawingContext<DrawingTarget>.FillPie(FillPaint fill, [In] [ImageRef] ref RectF rect, double startAngle, double sweepAngle)
	{
		FillPieSlice(fill, ref rect, startAngle, sweepAngle);
	}

	void IDrawingContext<DrawingTarget>.DrawRect(ref StrokeStyle pen, [In] [ImageRef] ref RectF rect)
	{
		StrokeRectangle(ref pen, ref rect);
	}

	void IDrawingContext<DrawingTarget>.DrawRect(ref StrokeStyle pen, [In] [ImageRef] ref RectF rect, SizeD corners)
	{
		StrokeRectangle(ref pen, ref rect, corners);
	}

	void IDrawingContext<DrawingTarget>.DrawEllipse(ref StrokeStyle pen, [In] [ImageRef] ref RectF rect)
	{
		StrokeEllipse(ref pen, ref rect);
	}

	void IDrawingContext<DrawingTarget>.DrawArc(ref StrokeStyle pen, [In] [ImageRef] ref RectF rect, double startAngle, double sweepAngle)
	{
		StrokeArc(ref pen, ref rect, startAngle, sweepAngle);
	}

	void IDrawingContext<DrawingTarget>.DrawPie(ref StrokeStyle pen, [In] [ImageRef] ref RectF rect, double startAngle, double sweepAngle)
	{
		StrokePie(ref pen, ref rect, startAngle, sweepAngle);
	}

	void IDrawingContext<DrawingTarget>.DrawString<FontT>(string text, ref FontT font, FillPaint fill, StrokeStyle? stroke, [In] [ImageRef] ref RectF rect, ref TextLayout layout)
	{
		DrawText<FontT>(text, ref font, fill, stroke, ref rect, ref layout);
	}

	List<List<RectF>> IDrawingContext<DrawingTarget>.MeasureCharacterRanges<FontT>(string text, ref FontT font, [In] [ImageRef] ref RectF rect, ref TextLayout layout)
	{
		return MeasureCharacters<FontT>(text, ref font, ref rect, ref layout);
	}

	/// <summary>
	/// Turns builder calls into path operators on the owner's active sink, flipping every Y through
	/// the owner. Moves wait until a line, curve or rectangle follows. The handler runs once on the
	/// first output, so paint and transform state reach the stream only for shapes that draw
	/// something, and HasOutput records that.
	/// </summary>
	private sealed class PathSink<T0, T1> : IPathBuilder<T0>, IPathTarget<T0> where T1 : IPathHandler<T0>
	{
		public CanvasRenderer Owner;
		public T1 Handler;
		public int PushedCount;
		public bool ProducesPoints;
		public bool HasOutput;
		private bool hasStart;
		private bool moveDeferred;
		private PointD current;
		/// <summary>
		/// Bit flags: 1 is multi-segment mode, 2 means ProcessPath was called, 4 means TryStartPath
		/// was called, 8 means ProcessPath asked for point mapping and 16 means TryStartPath asked
		/// for it.
		/// </summary>
		private int state;

		public PathSink()
		{
		}

		/// <summary>
		/// Tests bit 8 in single mode and bit 16 in multi mode; for example, state 21 (1, 4 and 16
		/// set) shifts 8 to 16 and gives true.
		/// </summary>
		private bool TracksPoints()
		{
			return (state & (8 << (state & 1))) != 0;
		}

		public void MoveTo(ref T0 context, PointD point)
		{
			current = point;
			hasStart = true;
			moveDeferred = true;
		}

		public void MoveToDeferred(ref T0 context, PointD point)
		{
			current = point;
			hasStart = true;
			moveDeferred = true;
		}

		/// <summary>
		/// Single mode calls ProcessPath once and multi mode calls TryStartPath once; since
		/// BeginSegment touches only bit 1, later segments do not call the handler again.
		/// </summary>
		private void EnsureStarted(ref T0 context)
		{
			if ((state & 3) == 0)
			{
				state |= 2;
				if (Handler.ProcessPath(ref context, Owner, ref PushedCount))
				{
					state |= 8;
				}
			}
			else if ((state & 5) == 1)
			{
				state |= 4;
				if (Handler.TryStartPath(ref context, Owner, ref PushedCount))
				{
					state |= 16;
				}
			}
			HasOutput = true;
		}

		/// <summary>
		/// The deferred move is written just before the first drawing operator, with the handler's
		/// mapping applied first and the flip second.
		/// </summary>
		private void FlushMove(ref T0 context)
		{
			if (moveDeferred)
			{
				moveDeferred = false;
				EnsureStarted(ref context);
				if (TracksPoints())
				{
					Handler.AddPoint(ref context, ref current);
				}
				Owner.FlipY(ref current.Y);
				Owner.GetActiveSink().MoveTo(current.X, current.Y);
			}
		}

		/// <summary>
		/// A line with no earlier move starts at the origin. Unless ProducesPoints is set, a line
		/// to the current point is dropped and reports false.
		/// </summary>
		public bool LineTo(ref T0 context, PointD point)
		{
			if (!hasStart)
			{
				MoveTo(ref context, default(PointD));
			}
			if (!ProducesPoints && current.NearlyEquals(point))
			{
				return false;
			}
			FlushMove(ref context);
			current = point;
			if (TracksPoints())
			{
				Handler.AddPoint(ref context, ref point);
			}
			Owner.FlipY(ref point.Y);
			Owner.GetActiveSink().LineTo(point.X, point.Y);
			return true;
		}

		/// <summary>
		/// Closes the figure after a drawn line; the next operator then starts from the origin
		/// unless a move comes first.
		/// </summary>
		public bool LineToEnd(ref T0 context, PointD point)
		{
			if (!LineTo(ref context, point))
			{
				return false;
			}
			Owner.GetActiveSink().ClosePath();
			hasStart = false;
			return true;
		}

		public bool CurveTo(ref T0 context, ref BezierSegment curve)
		{
			if (!hasStart)
			{
				MoveTo(ref context, default(PointD));
			}
			// A curve whose points all coincide with the current point is dropped unless
			// ProducesPoints is set.
			if (!ProducesPoints && current.NearlyEquals(curve.Control1) && curve.Control1.NearlyEquals(curve.Control2) && curve.Control2.NearlyEquals(curve.End))
			{
				return false;
			}
			FlushMove(ref context);
			// When the first control point sits on the current point, the short CurveToV form is
			// used, taking only the second control point and the end.
			bool startsAtCurrent = MathUtil.IsNearlyZero(curve.Control1.X - current.X) && MathUtil.IsNearlyZero(curve.Control1.Y - current.Y);
			current = curve.End;
			if (TracksPoints())
			{
				if (!startsAtCurrent)
				{
					Handler.AddPoint(ref context, ref curve.Control1);
				}
				Handler.AddPoint(ref context, ref curve.Control2);
				Handler.AddPoint(ref context, ref curve.End);
			}
			Owner.FlipY(ref curve.Control2.Y);
			Owner.FlipY(ref curve.End.Y);
			if (startsAtCurrent)
			{
				Owner.GetActiveSink().CurveToV(curve.Control2.X, curve.Control2.Y, curve.End.X, curve.End.Y);
			}
			else
			{
				Owner.FlipY(ref curve.Control1.Y);
				Owner.GetActiveSink().CurveTo(curve.Control1.X, curve.Control1.Y, curve.Control2.X, curve.Control2.Y, curve.End.X, curve.End.Y);
			}
			return true;
		}

		public bool CurveToEnd(ref T0 context, ref BezierSegment curve)
		{
			if (!CurveTo(ref context, ref curve))
			{
				return false;
			}
			Owner.GetActiveSink().ClosePath();
			hasStart = false;
			return true;
		}

		/// <summary>
		/// Closes the current figure whenever anything was output and reports whether it did.
		/// </summary>
		public bool CloseIfOpen()
		{
			if (HasOutput)
			{
				Owner.GetActiveSink().ClosePath();
			}
			return HasOutput;
		}

		public void EndFillPath()
		{
			Owner.GetActiveSink().EndPath();
		}

		public void EndStrokePath()
		{
			Owner.GetActiveSink().Commit();
		}

		bool IPathBuilder<T0>.HasPath
		{
			get { return HasOutput; }
		}

		bool IPathBuilder<T0>.ProducesPointPath
		{
			get { return ProducesPoints; }
		}

		/// <summary>
		/// Starts a region node: the sink's current path is ended, the per-figure flags are
		/// cleared, and bit 1 is set while more nodes follow or cleared for the last one.
		/// </summary>
		public void BeginSegment(ref T0 context, bool multiple)
		{
			Owner.GetActiveSink().EndPath();
			HasOutput = false;
			hasStart = false;
			moveDeferred = false;
			if (multiple)
			{
				state |= 1;
				return;
			}
			state &= -2;
		}

		/// <summary>
		/// Adds a closed rectangle; unless ProducesPoints is set, an empty rect is skipped. When
		/// points are mapped and the mapping is not axis-aligned, the corners go through LineTo.
		/// Otherwise the rect, mapped by the axis form if present, becomes one Rectangle operator
		/// with its Y flipped.
		/// </summary>
		public bool AddRectPath(ref T0 context, [In] [ImageRef] ref RectF rect)
		{
			RectF target;
			if (!ProducesPoints)
			{
				if (rect.IsEmpty())
				{
					return false;
				}
			}
			EnsureStarted(ref context);
			target = rect;
			if (TracksPoints())
			{
				AxisTransform axis = default(AxisTransform);
				if (!Handler.TryGetTransformedRect(ref context, ref axis))
				{
					MoveTo(ref context, new PointD(rect.X, rect.Y));
					// The non-short-circuit | makes all three LineTo calls run, so the rectangle
					// is dropped only if every edge was degenerate.
					if (!(LineTo(ref context, new PointD(rect.X + rect.Width, rect.Y)) | LineTo(ref context, new PointD(rect.X + rect.Width, rect.Y + rect.Height)) | LineTo(ref context, new PointD(rect.X, rect.Y + rect.Height))))
					{
						return false;
					}
					Owner.GetActiveSink().ClosePath();
					hasStart = false;
					return true;
				}
				target = axis.Map(rect);
			}
			moveDeferred = false;
			Owner.GetActiveSink().Rectangle(target.X, Owner.FlipY(target.Y, target.Height), target.Width, target.Height);
			hasStart = false;
			return true;
		}

		bool IPathBuilder<T0>.Rect(ref T0 context, [In] [ImageRef] ref RectF rect)
		{
			return AddRectPath(ref context, ref rect);
		}
	}

	/// <summary>
	/// Handler for FillPathShape: it applies the fill and sets the stream transform to
	/// deviceTransform times Transform once, without mapping points.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct PathPointHandler : IPathHandler<FillPaint>
	{
		public Matrix2D Transform;
		public bool HasProcessedPath;
		public bool Started;
		public bool NeedsSave;

		/// <summary>
		/// Multi-node route: on first use it runs ProcessPath and opens a save when ProcessPath
		/// opened none, so FillPathShape can restore after filling.
		/// </summary>
		public bool TryStartPath(ref FillPaint fill, CanvasRenderer renderer, ref int pushed)
		{
			if (!HasProcessedPath)
			{
				HasProcessedPath = true;
				ProcessPath(ref fill, renderer, ref pushed);
				if (NeedsSave)
				{
					renderer.PushState();
					pushed = pushed + 1;
				}
			}
			return false;
		}

		public bool ProcessPath(ref FillPaint fill, CanvasRenderer renderer, ref int pushed)
		{
			if (!Started)
			{
				Started = true;
				renderer.ApplyPaint(renderer.GetFillAdapter(), fill, ref pushed);
				int before = pushed;
				if (!Transform.IsIdentity())
				{
					Matrix2D combined = renderer.deviceTransform;
					combined.Multiply(ref Transform);
					renderer.SyncTransform(ref combined, false, true, ref pushed);
				}
				// Nothing was pushed for this draw, so TryStartPath must open the save itself.
				if (pushed <= before)
				{
					NeedsSave = true;
				}
			}
			return false;
		}

		public void AddPoint(ref FillPaint fill, ref PointD point)
		{
		}

		public bool TryGetTransformedRect(ref FillPaint fill, ref AxisTransform axis)
		{
			return false;
		}
	}

	/// <summary>
	/// Handler with no side effects, used by SyncClip so clip geometry is written without paint
	/// changes or point mapping.
	/// </summary>
	private struct NullPathHandler : IPathHandler<int>
	{
		public bool TryStartPath(ref int context, CanvasRenderer renderer, ref int pushed)
		{
			return false;
		}

		public bool ProcessPath(ref int context, CanvasRenderer renderer, ref int pushed)
		{
			return false;
		}

		public void AddPoint(ref int context, ref PointD point)
		{
		}

		public bool TryGetTransformedRect(ref int context, ref AxisTransform axis)
		{
			return false;
		}
	}

	/// <summary>
	/// Stroke half of the graphics state. GetDistance and GetText read the stroke alpha and colour,
	/// the Serialize methods format for stroking, and the Apply methods write stroke operators and
	/// record the values in currentState.
	/// </summary>
	private sealed class ScaledGeometryAdapter : IGeometryAdapter
	{
		public ScaledGeometryAdapter()
		{
		}

		public double GetDistance(GraphicsState state)
		{
			return state.StrokeAlpha;
		}

		public string GetText(GraphicsState state)
		{
			return state.StrokeColor;
		}

		public string SerializeState(ColorValue color)
		{
			return ContentStream.FormatColor(color, true);
		}

		public string SerializeText(string name)
		{
			return ContentStream.FormatColorName(name, true);
		}

		public void ApplyDistance(CanvasRenderer renderer, double alpha)
		{
			// The operator is skipped when alpha is within 1e-05 of the stream's value.
			if (MathUtil.AreClose(alpha, renderer.currentState.StrokeAlpha, 1e-05))
			{
				return;
			}
			renderer.content.SetStrokeAlpha(new RenderSurface.AlphaState(alpha));
			renderer.currentState.StrokeAlpha = alpha;
		}

		public void ApplyText(CanvasRenderer renderer, string text)
		{
			// The operator is skipped when the colour string equals the stream's.
			if (text == renderer.currentState.StrokeColor)
			{
				return;
			}
			renderer.content.SetStrokeColor(text);
			renderer.currentState.StrokeColor = text;
		}
	}

	/// <summary>
	/// Handler for ordinary fills: it applies the paint through its adapter with deviceTransform as
	/// the target and never maps points.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct PointPathAdapterHandler : IPathHandler<FillPaint>
	{
		public IGeometryAdapter Adapter;

		public bool TryStartPath(ref FillPaint fill, CanvasRenderer renderer, ref int pushed)
		{
			return false;
		}

		public bool ProcessPath(ref FillPaint fill, CanvasRenderer renderer, ref int pushed)
		{
			renderer.ApplyPaint(Adapter, fill, ref pushed);
			return false;
		}

		public void AddPoint(ref FillPaint fill, ref PointD point)
		{
		}

		public bool TryGetTransformedRect(ref FillPaint fill, ref AxisTransform axis)
		{
			return false;
		}
	}

	/// <summary>
	/// Fill counterpart of ScaledGeometryAdapter, reading and writing the fill alpha and fill
	/// colour.
	/// </summary>
	private sealed class LinearGeometryAdapter : IGeometryAdapter
	{
		public LinearGeometryAdapter()
		{
		}

		public double GetDistance(GraphicsState state)
		{
			return state.FillAlpha;
		}

		public string GetText(GraphicsState state)
		{
			return state.FillColor;
		}

		public string SerializeState(ColorValue color)
		{
			return ContentStream.FormatColor(color, false);
		}

		public string SerializeText(string name)
		{
			return ContentStream.FormatColorName(name, false);
		}

		public void ApplyDistance(CanvasRenderer renderer, double alpha)
		{
			if (MathUtil.AreClose(alpha, renderer.currentState.FillAlpha, 1e-05))
			{
				return;
			}
			renderer.content.SetFillAlpha(new RenderSurface.AlphaState(alpha));
			renderer.currentState.FillAlpha = alpha;
		}

		public void ApplyText(CanvasRenderer renderer, string text)
		{
			if (text == renderer.currentState.FillColor)
			{
				return;
			}
			renderer.content.SetFillColor(text);
			renderer.currentState.FillColor = text;
		}
	}

	/// <summary>
	/// Like PointPathAdapterHandler, but the target stream transform is given explicitly and is not
	/// treated as deviceTransform; FillPage passes identity.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct TransformedPathHandler : IPathHandler<FillPaint>
	{
		public IGeometryAdapter Adapter;
		public Matrix2D Transform;

		public bool TryStartPath(ref FillPaint fill, CanvasRenderer renderer, ref int pushed)
		{
			return false;
		}

		public bool ProcessPath(ref FillPaint fill, CanvasRenderer renderer, ref int pushed)
		{
			renderer.ApplyPaint(Adapter, fill, false, ref Transform, false, ref pushed);
			return false;
		}

		public void AddPoint(ref FillPaint fill, ref PointD point)
		{
		}

		public bool TryGetTransformedRect(ref FillPaint fill, ref AxisTransform axis)
		{
			return false;
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct GeometryAdapterCache
	{
		private IGeometryAdapter linear;
		private IGeometryAdapter scaled;

		public IGeometryAdapter GetLinearAdapter()
		{
			if (linear == null)
			{
				IGeometryAdapter adapter = new LinearGeometryAdapter();
				// The barrier keeps the adapter's construction ahead of publishing the reference.
				// Concurrent callers may each create one, but the adapters have no fields, so any
				// instance behaves the same.
				Thread.MemoryBarrier();
				linear = adapter;
			}
			return linear;
		}

		public IGeometryAdapter GetScaledAdapter()
		{
			if (scaled == null)
			{
				IGeometryAdapter adapter = new ScaledGeometryAdapter();
				Thread.MemoryBarrier();
				scaled = adapter;
			}
			return scaled;
		}
	}

	/// <summary>
	/// Handler for strokes. ProcessPath applies the pen and asks for point mapping when the pen
	/// transform is non-uniform, and AddPoint then maps each point by the returned Transform.
	/// TryGetTransformedRect lets rectangles use the axis-aligned form.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct MatrixPathHandler : IPathHandler<StrokeStyle>
	{
		public Matrix2D Transform;
		/// <summary>
		/// Passed as the uniform flag to ApplyGraphicsState; the stroke methods never set it, so it
		/// stays false.
		/// </summary>
		public bool UseStroke;

		public bool TryStartPath(ref StrokeStyle pen, CanvasRenderer renderer, ref int pushed)
		{
			return false;
		}

		public bool ProcessPath(ref StrokeStyle pen, CanvasRenderer renderer, ref int pushed)
		{
			return !renderer.ApplyGraphicsState(null, new StrokeStyle?(pen), ref pushed, out Transform, UseStroke);
		}

		public void AddPoint(ref StrokeStyle pen, ref PointD point)
		{
			Transform.MapPoint(point.X, point.Y, out point.X, out point.Y);
		}

		public bool TryGetTransformedRect(ref StrokeStyle pen, ref AxisTransform axis)
		{
			return axis.TryFrom(ref Transform);
		}
	}

	/// <summary>
	/// Builder contract EmitClipPath writes through, covering node starts, rectangles and output
	/// checks.
	/// </summary>
	private interface IPathBuilder<T0> : IPathTarget<T0>
	{
		bool HasPath { get; }

		bool ProducesPointPath { get; }

		void BeginSegment(ref T0 context, bool multiple);

		bool Rect(ref T0 context, [In] [ImageRef] ref RectF rect);
	}

	/// <summary>
	/// Abstracts the fill or stroke half of the graphics state so ApplyPaint can treat both alike.
	/// </summary>
	internal interface IGeometryAdapter
	{
		double GetDistance(GraphicsState state);

		string GetText(GraphicsState state);

		string SerializeState(ColorValue color);

		string SerializeText(string name);

		void ApplyDistance(CanvasRenderer renderer, double alpha);

		void ApplyText(CanvasRenderer renderer, string text);
	}

	/// <summary>
	/// Per-draw hook called by PathSink: TryStartPath in multi-segment mode and ProcessPath
	/// otherwise. Either returns true to have points passed through AddPoint, and
	/// TryGetTransformedRect offers an axis-aligned form for rectangles.
	/// </summary>
	private interface IPathHandler<T0>
	{
		bool TryStartPath(ref T0 context, CanvasRenderer renderer, ref int pushed);

		bool ProcessPath(ref T0 context, CanvasRenderer renderer, ref int pushed);

		void AddPoint(ref T0 context, ref PointD point);

		bool TryGetTransformedRect(ref T0 context, ref AxisTransform axis);
	}
}
