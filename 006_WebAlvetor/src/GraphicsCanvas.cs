/*
 * Records vector drawing, clipping, text and images for a PageRenderer2 page by writing operators
 * into a DrawingRecorder. Callers change a requested state in renderState (unit, scale, world
 * matrix, clip), and deviceTransform is rebuilt from it. The outline field and outlineStack track
 * the state the recorded stream is actually in. Nothing is synchronized until a primitive emits
 * its first segment: a PathEmitter visitor then calls ApplyPaint or ApplyStroke, whose SyncClip
 * and SyncTransform push or pop saved states and write only what differs. Segments then reach the
 * path sink with y flipped against flipHeight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class GraphicsCanvas : IGraphicsContext<HandleHolder>, IDisposable
{
    /// <summary>
    /// Page this canvas records into; while attached, its widget field points back at this canvas.
    /// </summary>
    private readonly PageRenderer2 surface;
    private DrawingRecorder canvasBuilder;
    /// <summary>
    /// Created by the first DrawString and reused by later ones; Dispose disposes it.
    /// </summary>
    private PageRenderer2.TextRenderSession textSession;
    /// <summary>
    /// NaN disables every FlipY variant; any other value is the height that y is mirrored against.
    /// </summary>
    private double flipHeight;
    /// <summary>
    /// Margin offset added to deviceTransform after the unit scale; skipped entirely when both
    /// parts are near zero.
    /// </summary>
    private double offsetX;
    private double offsetY;
    /// <summary>
    /// Dots per inch used by the fallback case of GetUnitScale and by text size conversion; never
    /// below the 72 fallback when zero or negative.
    /// </summary>
    private double worldResolutionXDotsPerInch;
    private double worldResolutionYDotsPerInch;
    /// <summary>
    /// Saved copies of outline, one per PushState, restored in last-in first-out order by
    /// PopStates.
    /// </summary>
    private List<ViewState> outlineStack;
    /// <summary>
    /// State the recorded stream is currently in: transform, clip object (Canvas), pen styles,
    /// alphas and paint keys. It is null after Dispose or after FlushFrames hands it to a
    /// successor.
    /// </summary>
    private ViewState outline;
    /// <summary>
    /// State requested by the caller; its Document is the current clip object, shared by reference
    /// count.
    /// </summary>
    private RenderState2 renderState;
    /// <summary>
    /// Descriptor paired with renderState.Document's region and passed by ref to every region
    /// operation on it.
    /// </summary>
    private ClipRegion.RegionSnapshot clipSnapshot;
    /// <summary>
    /// Context scaled by the unit factors, then translated by the margin offset; every world-space
    /// input is mapped through it.
    /// </summary>
    private AffineMatrix2 deviceTransform;
    /// <summary>
    /// While false, every world transform call applies the same step to pendingTransform, so
    /// SyncTransform can write that accumulated step instead of recomputing it from
    /// outline.Transform.
    /// </summary>
    private bool transformDirty;
    private AffineMatrix2 pendingTransform;
    /// <summary>
    /// Set by ApplyStroke when a pen needs drawn line ends; GetPathSink then routes segments
    /// through it instead of the recorder's adapter.
    /// </summary>
    private PathForwarder lineDecorator;

    #region Initialization and disposal

    public GraphicsCanvas(PageRenderer2 surface)
    {
        // A surface holds at most one canvas: the constructor refuses a surface whose widget is
        // already set, claims it at the end, and Dispose clears it again.
        if (surface.widget != null)
            throw new Exception(ManifestStrings.ResolveString(-42188737));

        this.surface = surface;
        canvasBuilder = new DrawingRecorder();
        renderState = new RenderState2();
        // LoadSettings must run first, because GetUnitScale divides by the resolutions it fills in
        // and the offset it reads is applied right after.
        LoadSettings();
        deviceTransform.ResetScale();
        GetUnitScale(out deviceTransform.ScaleX, out deviceTransform.ScaleY);
        if (!HasNoOffset())
            deviceTransform.Translate(offsetX, offsetY);
        if (surface.widget == null || !surface.widget.FlushFrames(FlushKind.Partial, this))
        {
            // Recording starts from a fresh ViewState, and pendingTransform is seeded with the
            // whole device transform so the first SyncTransform fast path writes it out as one
            // step.
            outline = new ViewState();
            pendingTransform = deviceTransform;
        }
        else if (outline.Transform.IsFlipped())
        {
            pendingTransform = deviceTransform;
        }
        else
        {
            transformDirty = true;
        }

        surface.widget = this;
    }

    public DrawingRecorder GetRecorder()
    {
        return canvasBuilder;
    }

    /// <summary>
    /// Returns the end-decorating sink that ApplyStroke installed for the current stroke, otherwise
    /// the recorder's adapter. PathEmitter asks for it on every segment, so a sink chosen while the
    /// first segment is flushed receives the rest of the path.
    /// </summary>
    public PathForwarder GetPathSink()
    {
        if (lineDecorator == null)
            return canvasBuilder.Adapter;
        return lineDecorator;
    }

    /// <summary>
    /// Reads page geometry and resolution from the surface and seeds the pen-style fields of
    /// renderState from it.
    /// </summary>
    internal void LoadSettings()
    {
        flipHeight = surface.GetHorizontalScale();
        offsetX = surface.GetLeftMargin();
        // offsetY is only read from the surface when there is no flip; otherwise it keeps its
        // previous value, zero for a new canvas.
        if (double.IsNaN(flipHeight))
            offsetY = surface.GetLineSpacing();
        worldResolutionXDotsPerInch = surface.GetResolutionX();
        // Zero, negative or near-zero resolutions fall back to 72, keeping the division in
        // GetUnitScale finite; with 72 a fallback-unit value at scale 1 maps one to one.
        if (worldResolutionXDotsPerInch <= 0d || MathUtil.IsNearZero(worldResolutionXDotsPerInch))
            worldResolutionXDotsPerInch = 72d;
        worldResolutionYDotsPerInch = surface.GetTopMargin();
        if (worldResolutionYDotsPerInch <= 0d || MathUtil.IsNearZero(worldResolutionYDotsPerInch))
            worldResolutionYDotsPerInch = 72d;

        renderState.Target = surface.GetCapStyle();
        renderState.Layout = surface.GetJoinStyle();
        renderState.Surface = surface.GetDashStyle();
    }

    public void Dispose()
    {
        // Dispose order matters: the text session goes first, then the final flush runs while
        // outline is still live, then the surface link is cleared and remaining states are popped.
        if (textSession != null)
            textSession.Dispose();

        // A Full flush pops every pushed state and writes the page; after a hand-over in
        // FlushFrames outline is null and this step is skipped.
        if (outline != null)
            FlushFrames(FlushKind.Full, null);

        // The link is only cleared while it still points at this canvas, so a newer canvas
        // attached to the same surface stays attached.
        if (surface != null && surface.widget == this)
            surface.widget = null;

        // Pops whatever the flush left, writing one EmitSecondOperator per level.
        if (outlineStack != null)
            PopStates(outlineStack.Count);

        if (outline != null)
        {
            // Clearing outline also marks the canvas as disposed: FlushFrames and ApplyPaint throw
            // ObjectDisposedException when they see it null.
            outline.ResumeTracking();
            outline = null;
        }
        // The requested state is committed and then dropped, so no method that reads renderState
        // may run after this.
        renderState.CommitDocument();
        renderState = null;
    }

    #endregion Initialization and disposal

    #region Element attributes

    /// <summary>
    /// Returns the horizontal resolution in dots per inch, 72 when the surface gave none;
    /// MeasureCharRanges passes it to its scratch page.
    /// </summary>
    public double LineWidth()
    {
        return worldResolutionXDotsPerInch;
    }

    /// <summary>
    /// Returns the vertical resolution in dots per inch, 72 when the surface gave none;
    /// MeasureCharRanges passes it to its scratch page.
    /// </summary>
    public double MiterLimit()
    {
        return worldResolutionYDotsPerInch;
    }

    public NativeGraphicsUnit GetBrush()
    {
        return renderState.Mode;
    }

    /// <summary>
    /// Changes the unit GetUnitScale converts from; World is rejected. A real change sets
    /// transformDirty first, so UpdateDeviceTransform replaces deviceTransform outright and
    /// SyncTransform later recomputes the step from outline.Transform.
    /// </summary>
    public void SetBrush(NativeGraphicsUnit unit)
    {
        if (unit == NativeGraphicsUnit.World)
            throw new InvalidEnumArgumentException(ManifestStrings.ResolveString(-42188675));
        if (renderState.Mode != unit)
        {
            renderState.Mode = unit;
            transformDirty = true;
            UpdateDeviceTransform();
        }
    }

    public double GetFlatness()
    {
        return renderState.Scale;
    }

    /// <summary>
    /// Sets the page scale multiplied into every unit factor; UnitConversion.IsPositive must accept
    /// it, and an unchanged value writes nothing. Example: in Inch units a scale of 0.5 makes one
    /// unit 36 device units.
    /// </summary>
    public void SetFlatness(double scale)
    {
        if (!UnitConversion.IsPositive(scale))
            throw new ArgumentException();
        if (renderState.Scale != scale)
        {
            renderState.Scale = scale;
            transformDirty = true;
            UpdateDeviceTransform();
        }
    }

    /// <summary>
    /// Returns the clip bounds in world units: the clip's device-space bounds, or an unbounded
    /// rectangle without a clip, mapped back through deviceTransform.
    /// </summary>
    public RectangleD GetTransform()
    {
        AffineTransform2 simple = default(AffineTransform2);
        // When TryReadMatrix accepts deviceTransform as an AffineTransform2, its inverse bounds
        // mapping is used. Otherwise the full matrix is inverted, and the clip is only read
        // through it when inversion succeeds.
        if (simple.TryReadMatrix(ref deviceTransform))
        {
            return simple.InverseTransformBounds(renderState.Document == null ?
                ClipRegion.UnboundedRect() : renderState.GetPageRef().GetBoundsFor(ref clipSnapshot));
        }

        AffineMatrix2 inverse = deviceTransform;
        if (renderState.Document == null || !inverse.TryInvert())
            return deviceTransform.Invert(ClipRegion.UnboundedRect());

        return renderState.GetPageRef().GetBoundsWith(ref clipSnapshot, ref inverse);
    }

    /// <summary>
    /// Takes the page rectangle from the surface, flips it into the canvas y direction, cuts it to
    /// the clip bounds when a bounded clip exists, and maps the result into world units.
    /// </summary>
    public RectangleD GetClipBounds()
    {
        RectangleD clip = surface.GetCurrentTransform();
        clip.Y = FlipY(clip.Y, clip.Height);
        if (renderState.Document != null && !renderState.GetPageRef().IsUnbounded())
        {
            RectangleD bounds = renderState.GetPageRef().GetBoundsFor(ref clipSnapshot);
            clip.IntersectWith(in bounds);
        }
        return deviceTransform.Invert(clip);
    }

    /// <summary>
    /// True only when a clip is set and it is empty.
    /// </summary>
    public bool IsAntialiased()
    {
        return renderState.Document != null &&
            renderState.GetPageRef().IsEmpty();
    }

    /// <summary>
    /// True when drawing can be cut off: the page is empty, the clip is empty, or the clip does not
    /// contain the whole flipped page rectangle. With no clip and a non-empty page the answer is
    /// false.
    /// </summary>
    public bool IsAdjusting()
    {
        RectangleD clip = surface.GetCurrentTransform();
        if (clip.IsEmpty())
            return true;
        if (renderState.Document == null)
            return false;
        if (renderState.GetPageRef().IsEmpty())
            return true;
        clip.Y = FlipY(clip.Y, clip.Height);
        return !renderState.GetPageRef().ContainsRect(ref clipSnapshot, clip);
    }

    public InterpolationKind GetFont()
    {
        return renderState.Target;
    }

    public void SetFont(InterpolationKind value)
    {
        renderState.Target = value;
    }

    public LineJoinStyle GetStrokeStyle()
    {
        return renderState.Layout;
    }

    public void SetStrokeStyle(LineJoinStyle value)
    {
        renderState.Layout = value;
    }

    public DashStyle GetFillStyle()
    {
        return renderState.Surface;
    }

    public void SetFillStyle(DashStyle value)
    {
        renderState.Surface = value;
    }

    #endregion Element attributes

    #region Interface forwarding

    /// <summary>
    /// Fixed at 4; setting any other value throws NotSupportedException.
    /// </summary>
    int IGraphicsContext<HandleHolder>.TextContrast
    {
        get { return 4; }
        set
        {
            if (value != 4)
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Fixed at Default; setting any other value throws NotSupportedException.
    /// </summary>
    CompositingNative IGraphicsContext<HandleHolder>.CompositingQuality
    {
        get { return CompositingNative.Default; }
        set
        {
            if (value != CompositingNative.Default)
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Fill paint and alpha are tracked through the screen source and stroke paint and alpha
    /// through the print source; each reads and writes its own pair of outline fields.
    /// </summary>
    private ITextMetricsSource GetScreenMetrics()
    {
        return surface.GetGlyphEncoder().Metrics.GetScreenSource();
    }

    private ITextMetricsSource GetPrintMetrics()
    {
        return surface.GetGlyphEncoder().Metrics.GetPrintSource();
    }

    void IGraphicsContext<HandleHolder>.Flush(FlushKind kind)
    {
        FlushFrames(kind, null);
    }

    #endregion Interface forwarding

    /// <summary>
    /// Hands recorded content to the surface. Returns true only after state has been passed to
    /// successor; a missing successor, an empty recording or a disposed canvas gives false.
    /// </summary>
    public bool FlushFrames(FlushKind kind, GraphicsCanvas successor)
    {
        // A disposed canvas throws unless it is being asked to hand over, in which case there is
        // nothing to hand and false is returned.
        if (outline == null)
        {
            if (successor == null)
                throw new ObjectDisposedException(ManifestStrings.ResolveString(-42188710));
            return false;
        }

        // GetDepth of zero or less means nothing was recorded, so the states are left untouched.
        if (canvasBuilder.GetDepth() <= 0)
            return false;

        // A Full flush pops every pushed state first so each EmitFirstOperator is matched before
        // the content is written.
        if (kind == FlushKind.Full && outlineStack != null)
            PopStates(outlineStack.Count);

        // The surface's current object is opened, the recorder writes its content into the
        // surface, and BeginPage starts the recorder afresh.
        surface.OpenCurrentObject();
        canvasBuilder.WriteResource(surface);
        canvasBuilder.BeginPage();

        // The successor takes ownership of outline and the stack. Clearing them here first makes
        // the following Dispose skip its own flush and pops, which would otherwise close states
        // the successor now records from.
        if (successor != null)
        {
            successor.outline = outline;
            outline = null;

            successor.outlineStack = outlineStack;
            outlineStack = null;

            Dispose();
            return true;
        }
        return false;
    }

    #region Clipping

    /// <summary>
    /// Exports the current clip as a ResourceHandle that holds an extra reference to
    /// renderState.Document in Resource, so a later SetClip, IntersectClip or UnionClip with it can
    /// reuse that object. Without a bounded clip the handle stays cleared.
    /// </summary>
    public void ReadPixels(out ResourceHandle clip, bool relative)
    {
        clip = default(ResourceHandle);
        clip.Clear();
        if (renderState.Document != null && !renderState.GetPageRef().IsUnbounded())
        {
            clip.Handle.EmitFrom(ref clip.Descriptor, ref renderState.Document.Handle, ref clipSnapshot);
            if (!renderState.GetPageRef().IsEmpty())
            {
                // relative subtracts the margin offset (offsetY only without a flip), matching
                // what the relative SetClip adds back. Otherwise the inverse device transform is
                // applied unless deviceTransform IsFlipped, leaving the region in world units.
                if (relative)
                {
                    clip.Handle.Target.Offset(ref clip.Descriptor, -offsetX, double.IsNaN(flipHeight) ?
                        -offsetY : 0d);
                }
                else if (!deviceTransform.IsFlipped())
                {
                    AffineMatrix2 inverse = deviceTransform;
                    inverse.TryInvert();
                    clip.Handle.Target.ApplyMatrix(ref clip.Descriptor, ref inverse);
                }
            }
            // Refresh brings clipSnapshot up to date before the document gains a second holder
            // through AddRef.
            renderState.GetPageRef().Refresh(ref clipSnapshot);
            renderState.Document.AddRef();
            clip.Resource = renderState.Document;
        }
    }

    public void SetClip(in RectangleD clip)
    {
        // Replacing an empty clip with another empty rectangle changes nothing, so the early
        // return avoids allocating a clip object.
        if (renderState.Document != null && renderState.GetPageRef().IsEmpty())
        {
            RectangleD newClip = clip;
            if (newClip.IsEmpty())
                return;
        }

        // A new clip object is created if there is none yet or the current one is shared.
        if (renderState.Document == null || renderState.Document.IsShared())
        {
            if (renderState.Document != null)
            {
                renderState.Document.Release();
                renderState.Document = null;
            }

            // The new clip object is built from the world rectangle and then moved through
            // deviceTransform, so stored clips are kept in device coordinates.
            renderState.Document = new SharedHandle(out clipSnapshot, clip);
            renderState.GetPageRef().ApplyMatrix(ref clipSnapshot, ref deviceTransform);
            return;
        }

        // An unshared clip object is rewritten in place by SetRect, which takes the device
        // transform to do the same mapping.
        renderState.GetPageRef().SetRect(ref clipSnapshot, in clip, ref deviceTransform, renderState.Document.TryGetShared());
    }

    /// <summary>
    /// Same copy-on-write rules as the rectangle overload, with the bounds of the path deciding
    /// emptiness.
    /// </summary>
    public void SetClip([In] ref GeometryPath clip)
    {
        if (renderState.Document != null && renderState.GetPageRef().IsEmpty())
        {
            if (clip.GetBounds().IsEmpty())
                return;
        }

        // A new clip object is created if there is none yet or the current one is shared.
        if (renderState.Document == null || renderState.Document.IsShared())
        {
            if (renderState.Document != null)
            {
                renderState.Document.Release();
                renderState.Document = null;
            }

            renderState.Document = new SharedHandle(out clipSnapshot, ref clip);
            renderState.GetPageRef().ApplyMatrix(ref clipSnapshot, ref deviceTransform);
            return;
        }

        renderState.GetPageRef().SetPath(ref clipSnapshot, ref clip, ref deviceTransform, renderState.Document.TryGetShared());
    }

    public void SetClip([In] ref ResourceHandle clip, bool relative)
    {
        // An unbounded region clears the clip: a shared object is only released, an owned one is
        // invalidated in place, and an absent or unbounded clip needs nothing.
        if (clip.Handle.Target.IsUnbounded())
        {
            if (renderState.Document == null || renderState.GetPageRef().IsUnbounded())
                return;

            if (renderState.Document.IsShared())
            {
                renderState.Document.Release();
                renderState.Document = null;
                return;
            }
            renderState.Document.Handle.Target.Invalidate(renderState.Document.TryGetShared());
            return;
        }
        // A handle exported by ReadPixels carries its source object. diff rebuilds the matrix the
        // region would have after this canvas's mapping, the reverse of ReadPixels; when it equals
        // the source's own matrix the source is shared instead of copying the region.
        if (clip.Resource != null)
        {
            // Pre-calculated transformation
            AffineMatrix2 diff;
            clip.Handle.Target.GetMatrix(out diff);
            if (!clip.Handle.Target.IsEmpty())
            {
                if (relative)
                {
                    diff.Translate(offsetX, double.IsNaN(flipHeight) ? offsetY : 0d);
                }
                else if (!deviceTransform.IsFlipped())
                {
                    diff.PrependMatrix(ref deviceTransform);
                }
            }

            // An empty region, or a matching matrix, reuses the source: an extra reference is
            // taken and its matrix recaptured into clipSnapshot. If the source already is the
            // current clip nothing changes.
            if (clip.Handle.Target.IsEmpty() || clip.Resource.Handle.Target.HasSameTransform(ref diff))
            {
                // Use the old clip object.
                if (renderState.Document != clip.Resource)
                {
                    if (renderState.Document != null)
                        renderState.Document.Release();
                    clip.Resource.AddRef();
                    renderState.Document = clip.Resource;
                    clipSnapshot.CaptureMatrix(ref clip.Resource.Handle.Target);
                }
                return;
            }
        }
        // Otherwise the region is copied into a clip object this canvas owns alone, then moved
        // into device space, by the margin offset when relative or by the full device transform
        // otherwise.
        if (renderState.Document == null || renderState.Document.IsShared())
        {
            if (renderState.Document != null)
            {
                renderState.Document.Release();
                renderState.Document = null;
            }
            renderState.Document = new SharedHandle(out clipSnapshot);
        }
        renderState.Document.Handle.EmitFrom(ref clipSnapshot, ref clip.Handle, ref clip.Descriptor);
        if (!renderState.GetPageRef().IsEmpty())
        {
            if (relative)
            {
                renderState.GetPageRef().Offset(ref clipSnapshot, offsetX, double.IsNaN(flipHeight) ?
                    offsetY : 0d);
                return;
            }
            renderState.GetPageRef().ApplyMatrix(ref clipSnapshot, ref deviceTransform);
        }
    }

    /// <summary>
    /// Copy-on-write: before an in-place change, a clip object that IsShared is copied into a new
    /// one and the shared reference released, so other holders keep their region. An unshared or
    /// absent clip is left alone.
    /// </summary>
    private void IsolateClip()
    {
        if (renderState.Document != null && renderState.Document.IsShared())
        {
            SharedHandle newClip = new SharedHandle(out clipSnapshot);
            newClip.Handle.EmitFrom(ref clipSnapshot, ref renderState.Document.Handle, ref clipSnapshot);
            renderState.Document.Release();
            renderState.Document = newClip;
        }
    }

    /// <summary>
    /// Moves the clip by a world-space vector converted with TransformVectorDouble. Example: with a
    /// device scale of 2 and no rotation, dx = 5 moves the clip 10 device units. No clip, an
    /// unbounded or empty clip, or a near-zero vector returns early.
    /// </summary>
    public void Translate(double dx, double dy)
    {
        if (renderState.Document == null || renderState.GetPageRef().IsUnbounded() || renderState.GetPageRef().IsEmpty() ||
            MathUtil.IsNearMinimum(dx) && MathUtil.IsNearMinimum(dy))
            return;

        IsolateClip();
        deviceTransform.TransformVectorDouble(dx, dy, out dx, out dy);
        renderState.GetPageRef().Offset(ref clipSnapshot, dx, dy);
    }

    /// <summary>
    /// A shared clip object is released rather than changed, leaving no clip; an owned one is
    /// invalidated in place. An absent or unbounded clip needs nothing.
    /// </summary>
    public void ResetClip()
    {
        if (renderState.Document != null && !renderState.GetPageRef().IsUnbounded())
        {
            if (renderState.Document.IsShared())
            {
                renderState.Document.Release();
                renderState.Document = null;
                return;
            }
            renderState.GetPageRef().Invalidate(renderState.Document.TryGetShared());
        }
    }

    public void IntersectClip(in RectangleD clip)
    {
        // With no clip yet, the rectangle becomes the clip directly, mapped into device space.
        if (renderState.Document == null)
        {
            renderState.Document = new SharedHandle(out clipSnapshot, clip);
            renderState.GetPageRef().ApplyMatrix(ref clipSnapshot, ref deviceTransform);
            return;
        }

        // An empty clip stays empty whatever is combined with it.
        if (renderState.GetPageRef().IsEmpty())
            return;

        RectangleD newClip = clip;
        RectangleD currentClip;
        // When the new rectangle contains the current clip bounds (mapped back to world units
        // unless deviceTransform IsFlipped), the clip cannot shrink, so nothing is copied or
        // written.
        if (!newClip.IsEmpty())
        {
            currentClip = renderState.GetPageRef().GetBoundsFor(ref clipSnapshot);
            if (!deviceTransform.IsFlipped())
                currentClip = deviceTransform.Invert(currentClip);
            newClip = clip;
            if (newClip.ContainsOrIsEmpty(in currentClip))
                return;
        }

        IsolateClip();

        // An empty rectangle empties the clip without building a region.
        newClip = clip;
        if (newClip.IsEmpty())
        {
            renderState.GetPageRef().SetEmpty(renderState.Document.TryGetShared());
            return;
        }

        AffineTransform2 simple = default(AffineTransform2);
        // Under a matrix that TryReadMatrix accepts, the rectangle stays a rectangle and goes to
        // UnionRect. Otherwise a temporary ClipRegion is built, moved through deviceTransform and
        // refreshed before UnionRegion combines it.
        if (simple.TryReadMatrix(ref deviceTransform))
        {
            newClip = simple.TransformBounds(clip);
            renderState.GetPageRef().UnionRect(ref clipSnapshot, in newClip, renderState.Document.TryGetShared());
            return;
        }

        ClipRegion region = default(ClipRegion);
        ClipRegion.RegionSnapshot regionSnapshot = default(ClipRegion.RegionSnapshot);
        region.ResetToRect(ref regionSnapshot, in clip);
        region.ApplyMatrix(ref regionSnapshot, ref deviceTransform);
        region.Refresh(ref regionSnapshot);
        renderState.GetPageRef().UnionRegion(ref clipSnapshot, ref region, renderState.Document.TryGetShared());
    }

    public void IntersectClip([In] ref GeometryPath clip)
    {
        if (renderState.Document == null)
        {
            renderState.Document = new SharedHandle(out clipSnapshot, ref clip);
            renderState.GetPageRef().ApplyMatrix(ref clipSnapshot, ref deviceTransform);
            return;
        }

        if (renderState.GetPageRef().IsEmpty())
            return;

        IsolateClip();

        if (clip.GetBounds().IsEmpty())
        {
            renderState.GetPageRef().SetEmpty(renderState.Document.TryGetShared());
            return;
        }

        // When deviceTransform IsFlipped the path is combined as given; otherwise it first goes
        // through a temporary region moved into device space.
        if (deviceTransform.IsFlipped())
        {
            renderState.GetPageRef().UnionPath(ref clipSnapshot, ref clip, renderState.Document.TryGetShared());
            return;
        }

        ClipRegion region = default(ClipRegion);
        ClipRegion.RegionSnapshot regionSnapshot = default(ClipRegion.RegionSnapshot);
        region.ResetToPath(ref regionSnapshot, ref clip);
        region.ApplyMatrix(ref regionSnapshot, ref deviceTransform);
        region.Refresh(ref regionSnapshot);
        renderState.GetPageRef().UnionRegion(ref clipSnapshot, ref region, renderState.Document.TryGetShared());
    }

    public void IntersectClip([In] ref ResourceHandle clip)
    {
        // An unbounded region cannot narrow the clip and an empty clip cannot change, so both
        // return at once.
        if (clip.Handle.Target.IsUnbounded() || renderState.Document != null && renderState.GetPageRef().IsEmpty())
            return;

        if (clip.Resource != null)
        {
            // Pre-calculated transformation
            if (renderState.Document == null || renderState.GetPageRef().IsUnbounded())
            {
                AffineMatrix2 diff;
                clip.Handle.Target.GetMatrix(out diff);
                if (!clip.Handle.Target.IsEmpty() && !deviceTransform.IsFlipped())
                    diff.AppendMatrix(ref deviceTransform);

                if (clip.Handle.Target.IsEmpty() || clip.Resource.Handle.Target.HasSameTransform(ref diff))
                {
                    // Use the old clip object.
                    clip.Resource.AddRef();
                    if (renderState.Document != null)
                        renderState.Document.Release();
                    renderState.Document = clip.Resource;
                    clipSnapshot.CaptureMatrix(ref clip.Resource.Handle.Target);
                    return;
                }
            }
        }

        // The incoming handle and descriptor are read into locals, moved through deviceTransform
        // and refreshed. When UnionRegion reports true, TryShare lets the clip keep the incoming
        // handle.
        SharedHandle2 handle = clip.Handle;
        ClipRegion.RegionSnapshot handleSnapshot = clip.Descriptor;
        handle.Target.ApplyMatrix(ref handleSnapshot, ref deviceTransform);
        handle.Target.Refresh(ref handleSnapshot);

        IsolateClip();

        if (renderState.GetPageRef().UnionRegion(ref clipSnapshot, ref handle.Target, renderState.Document.TryGetShared()))
            renderState.Document.Handle.TryShare(ref handle);
    }

    public void UnionClip(in RectangleD clip)
    {
        // No clip or an unbounded one already covers everything, and an empty rectangle adds
        // nothing.
        if (renderState.Document == null || renderState.GetPageRef().IsUnbounded())
            return;

        RectangleD outputClip = clip;
        if (outputClip.IsEmpty())
            return;

        IsolateClip();
        RectangleD currentClip = renderState.GetPageRef().GetBoundsFor(ref clipSnapshot);
        if (!deviceTransform.IsFlipped())
            currentClip = deviceTransform.Invert(currentClip);

        outputClip = clip;
        // When the rectangle contains the whole current clip, the result is the rectangle itself,
        // set with SetRect.
        if (outputClip.ContainsOrIsEmpty(in currentClip))
        {
            renderState.GetPageRef().SetRect(ref clipSnapshot, in clip, ref deviceTransform, renderState.Document.TryGetShared());
            return;
        }

        // Otherwise the rectangle is combined through IntersectRect when the matrix stays simple,
        // or through a temporary device-space region and IntersectRegion.
        AffineTransform2 simple = default(AffineTransform2);
        if (simple.TryReadMatrix(ref deviceTransform))
        {
            outputClip = simple.TransformBounds(clip);
            renderState.GetPageRef().IntersectRect(ref clipSnapshot, in outputClip, renderState.Document.TryGetShared());
            return;
        }

        ClipRegion region = default(ClipRegion);
        ClipRegion.RegionSnapshot regionSnapshot = default(ClipRegion.RegionSnapshot);
        region.ResetToRect(ref regionSnapshot, in clip);
        region.ApplyMatrix(ref regionSnapshot, ref deviceTransform);
        region.Refresh(ref regionSnapshot);
        renderState.GetPageRef().IntersectRegion(ref clipSnapshot, ref region, renderState.Document.TryGetShared());
    }

    public void UnionClip([In] ref GeometryPath clip)
    {
        // Same early returns as the rectangle overload; when deviceTransform IsFlipped the path is
        // combined as given, otherwise it goes through a temporary device-space region.
        if (renderState.Document == null || renderState.GetPageRef().IsUnbounded() || clip.GetBounds().IsEmpty())
            return;

        IsolateClip();

        if (deviceTransform.IsFlipped())
        {
            renderState.GetPageRef().IntersectPath(ref clipSnapshot, ref clip, renderState.Document.TryGetShared());
            return;
        }

        ClipRegion region = default(ClipRegion);
        ClipRegion.RegionSnapshot regionSnapshot = default(ClipRegion.RegionSnapshot);
        region.ResetToPath(ref regionSnapshot, ref clip);
        region.ApplyMatrix(ref regionSnapshot, ref deviceTransform);
        region.Refresh(ref regionSnapshot);
        renderState.GetPageRef().IntersectRegion(ref clipSnapshot, ref region, renderState.Document.TryGetShared());
    }

    public void UnionClip([In] ref ResourceHandle clip)
    {
        if (renderState.Document == null || renderState.GetPageRef().IsUnbounded() || clip.Handle.Target.IsEmpty())
            return;

        // An unbounded region makes the clip unbounded, which ResetClip does.
        if (clip.Handle.Target.IsUnbounded())
        {
            ResetClip();
            return;
        }

        // The source object is shared only when the current clip is empty, since then the result
        // is exactly the incoming region.
        if (clip.Resource != null && renderState.GetPageRef().IsEmpty())
        {
            // Pre-calculated transformation
            AffineMatrix2 diff;
            clip.Handle.Target.GetMatrix(out diff);
            if (!deviceTransform.IsFlipped())
                diff.AppendMatrix(ref deviceTransform);

            if (clip.Resource.Handle.Target.HasSameTransform(ref diff))
            {
                // Use the old clip object.
                clip.Resource.AddRef();
                if (renderState.Document != null)
                    renderState.Document.Release();
                renderState.Document = clip.Resource;
                clipSnapshot.CaptureMatrix(ref clip.Resource.Handle.Target);
                return;
            }
        }

        SharedHandle2 handle = clip.Handle;
        ClipRegion.RegionSnapshot handleSnapshot = clip.Descriptor;
        handle.Target.ApplyMatrix(ref handleSnapshot, ref deviceTransform);
        handle.Target.Refresh(ref handleSnapshot);

        IsolateClip();

        if (renderState.GetPageRef().IntersectRegion(ref clipSnapshot, ref handle.Target, renderState.Document.TryGetShared()))
            renderState.Document.Handle.TryShare(ref handle);
    }

    #endregion Clipping

    #region World transformation

    /// <summary>
    /// Returns a reference to the world matrix itself; writes through it change neither
    /// deviceTransform nor transformDirty, which SetPathBuffer does update.
    /// </summary>
    public ref AffineMatrix2 GetPathBuffer()
    {
        return ref renderState.Context;
    }

    /// <summary>
    /// An equal matrix is ignored; a new one sets transformDirty and rebuilds deviceTransform.
    /// </summary>
    public void SetPathBuffer([In] ref AffineMatrix2 matrix)
    {
        if (!renderState.Context.HasSameTransform(ref matrix))
        {
            renderState.Context = matrix;
            transformDirty = true;
            UpdateDeviceTransform();
        }
    }

    /// <summary>
    /// Resets the world matrix to identity and rebuilds deviceTransform from unit scale and offset
    /// alone; when Context already IsFlipped nothing happens.
    /// </summary>
    public void Restore()
    {
        if (!renderState.Context.IsFlipped())
        {
            renderState.Context.SetIdentity();
            transformDirty = true;
            deviceTransform.SetIdentity();
            GetUnitScale(out deviceTransform.ScaleX, out deviceTransform.ScaleY);
            if (!HasNoOffset())
                deviceTransform.Translate(offsetX, offsetY);
        }
    }

    /// <summary>
    /// Sets the translation part of the world and device matrices; pendingTransform follows only
    /// while transformDirty is false. A near-zero pair returns early.
    /// </summary>
    public void MoveTo2(double dx, double dy)
    {
        if (MathUtil.IsNearMinimum(dx) && MathUtil.IsNearMinimum(dy))
            return;

        if (!transformDirty)
            pendingTransform.SetTranslation(dx, dy);

        renderState.Context.SetTranslation(dx, dy);
        deviceTransform.SetTranslation(dx, dy);
    }

    /// <summary>
    /// Translates the world matrix by (dx, dy) and deviceTransform by the same step in device
    /// units; e.g. Inch mode at scale 1 turns dx = 1 into 72. pendingTransform follows only while
    /// Context IsFlipped, otherwise transformDirty is set.
    /// </summary>
    public void LineTo2(double dx, double dy)
    {
        if (MathUtil.IsNearMinimum(dx) && MathUtil.IsNearMinimum(dy))
            return;

        if (!transformDirty)
        {
            if (renderState.Context.IsFlipped())
                pendingTransform.Translate(dx, dy);
            else
                transformDirty = true;
        }

        renderState.Context.Translate(dx, dy);
        double scaleX, scaleY;
        GetUnitScale(out scaleX, out scaleY);
        deviceTransform.Translate(scaleX * dx, scaleY * dy);
    }

    /// <summary>
    /// Applies a local scale to all three matrices; a pair near one returns early.
    /// </summary>
    public void CurveTo(double sx, double sy)
    {
        if (MathUtil.IsNearOne(sx) && MathUtil.IsNearOne(sy))
            return;

        if (!transformDirty)
            pendingTransform.ScaleLocal(sx, sy);

        renderState.Context.ScaleLocal(sx, sy);
        deviceTransform.ScaleLocal(sx, sy);
    }

    public void ArcTo(double sx, double sy)
    {
        if (MathUtil.IsNearOne(sx) && MathUtil.IsNearOne(sy))
            return;

        // pendingTransform follows only when Context has near-zero offsets and the scale stays
        // expressible: equal factors or no shear scale it locally, near-zero scale entries take a
        // swapped matrix, anything else sets transformDirty.
        if (!transformDirty)
        {
            if (MathUtil.IsNearMinimum(renderState.Context.OffsetX) && MathUtil.IsNearMinimum(renderState.Context.OffsetY))
            {
                if (sx == sy || MathUtil.IsNearZero(renderState.Context.ShearY) && MathUtil.IsNearZero(renderState.Context.ShearX))
                {
                    pendingTransform.ScaleLocal(sx, sy);
                }
                else if (MathUtil.IsNearZero(renderState.Context.ScaleX) && MathUtil.IsNearZero(renderState.Context.ScaleY))
                {
                    // Still expressible as a simple matrix.
                    AffineTransform2 swapped = default(AffineTransform2);
                    swapped.SetSwappedScaleAndOffset(sy, sx, 0d, 0d);
                    pendingTransform.AppendMatrixData(ref swapped);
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

        renderState.Context.ScaleAll(sx, sy);
        // With no margin offset deviceTransform takes the same ScaleAll; with an offset present it
        // is rebuilt from Context instead.
        if (HasNoOffset())
        {
            deviceTransform.ScaleAll(sx, sy);
            return;
        }
        UpdateDeviceTransform();
    }

    /// <summary>
    /// Applies Rotate(angle) to all three matrices; a near-zero angle returns early.
    /// </summary>
    public void ScaleBy(double angle)
    {
        if (MathUtil.IsNearMinimum(angle))
            return;

        if (!transformDirty)
            pendingTransform.Rotate(angle);

        renderState.Context.Rotate(angle);
        deviceTransform.Rotate(angle);
    }

    /// <summary>
    /// Applies RotateWithOffset to the world matrix; pendingTransform follows only while Context
    /// IsFlipped. deviceTransform takes the same step directly only when HasUniformResolution and
    /// HasNoOffset hold, and is rebuilt from Context in every other case.
    /// </summary>
    public void RotateBy(double angle)
    {
        if (MathUtil.IsNearMinimum(angle))
            return;

        if (!transformDirty)
        {
            if (renderState.Context.IsFlipped())
                pendingTransform.Rotate(angle);
            else
                transformDirty = true;
        }

        renderState.Context.RotateWithOffset(angle);
        if (HasUniformResolution() && HasNoOffset())
        {
            deviceTransform.RotateWithOffset(angle);
            return;
        }
        UpdateDeviceTransform();
    }

    /// <summary>
    /// Appends matrix to all three matrices; an IsFlipped matrix returns early.
    /// </summary>
    public void AppendPath([In] ref AffineMatrix2 matrix)
    {
        if (matrix.IsFlipped())
            return;

        if (!transformDirty)
            pendingTransform.AppendMatrix(ref matrix);

        renderState.Context.AppendMatrix(ref matrix);
        deviceTransform.AppendMatrix(ref matrix);
    }

    /// <summary>
    /// Prepends matrix to the world matrix, with the same direct-or-rebuild choice for
    /// deviceTransform as RotateBy; pendingTransform follows only while Context IsFlipped.
    /// </summary>
    public void StrokePath([In] ref AffineMatrix2 matrix)
    {
        if (matrix.IsFlipped())
            return;

        if (!transformDirty)
        {
            if (renderState.Context.IsFlipped())
                pendingTransform.AppendMatrix(ref matrix);
            else
                transformDirty = true;
        }

        renderState.Context.PrependMatrix(ref matrix);
        if (HasUniformResolution() && HasNoOffset())
        {
            deviceTransform.PrependMatrix(ref matrix);
            return;
        }
        UpdateDeviceTransform();
    }

    /// <summary>
    /// Mirrors y against flipHeight with a half-unit shift: flipHeight 792 and y 100 give 691.5. A
    /// NaN flipHeight leaves y unchanged.
    /// </summary>
    private void FlipY(ref double y)
    {
        if (!double.IsNaN(flipHeight))
            y = flipHeight - y - 0.5;
    }

    /// <summary>
    /// Returns the flipped top of a rectangle, the mirror of its bottom edge: flipHeight 792, y 100
    /// and height 50 give 792 − 150 − 0.5 = 641.5.
    /// </summary>
    private double FlipY(double y, double h)
    {
        if (!double.IsNaN(flipHeight))
            return flipHeight - (y + h) - 0.5;
        return y;
    }

    /// <summary>
    /// Returns the flipped top edge and, in newH, the flipped bottom: flipHeight 792, y 100, height
    /// 50 give 691.5 and 641.5. Without a flip y is returned and newH is the bottom edge y + h,
    /// e.g. 150.
    /// </summary>
    private double FlipY(double y, double h, out double newH)
    {
        if (double.IsNaN(flipHeight))
        {
            newH = y + h;
            return y;
        }
        newH = flipHeight - (y + h) - 0.5;
        return flipHeight - y - 0.5;
    }

    /// <summary>
    /// Conjugates a step matrix with the flip so a step computed in unflipped space applies to
    /// flipped coordinates: shears change sign and offsets are corrected. Example: with ScaleY 1, a
    /// pure y-translation of 10 becomes −10.
    /// </summary>
    private void FlipY(ref AffineMatrix2 diff)
    {
        if (!double.IsNaN(flipHeight))
        {
            diff.OffsetX += flipHeight * diff.ShearX;
            diff.OffsetY = flipHeight * (1d - diff.ScaleY) - diff.OffsetY;
            diff.ShearY = -diff.ShearY;
            diff.ShearX = -diff.ShearX;
        }
    }

    /// <summary>
    /// Rebuilds the device matrix as Context, then ScaleAll by the unit factors, then Translate by
    /// the offset; Inch mode at scale 1 with no offset turns an identity Context into a 72 by 72
    /// scale. When already dirty it just assigns; otherwise only a real difference sets
    /// transformDirty.
    /// </summary>
    private void UpdateDeviceTransform()
    {
        double scaleX, scaleY;
        GetUnitScale(out scaleX, out scaleY);

        if (transformDirty)
        {
            deviceTransform = renderState.Context;
            if (scaleX != 1d || scaleY != 1d)
                deviceTransform.ScaleAll(scaleX, scaleY);
            if (!HasNoOffset())
                deviceTransform.Translate(offsetX, offsetY);
            return;
        }

        AffineMatrix2 updated = renderState.Context;
        if (scaleX != 1d || scaleY != 1d)
            updated.ScaleAll(scaleX, scaleY);
        if (!HasNoOffset())
            updated.Translate(offsetX, offsetY);

        if (!deviceTransform.HasSameTransform(ref updated))
        {
            deviceTransform = updated;
            transformDirty = true;
        }
    }

    private bool HasNoOffset()
    {
        return MathUtil.IsNearMinimum(offsetX) && MathUtil.IsNearMinimum(offsetY);
    }

    /// <summary>
    /// True for any unit except Display and Pixel, and for those two only when the x and y
    /// resolutions match within tolerance; e.g. 96 by 96 passes, 96 by 120 does not.
    /// </summary>
    private bool HasUniformResolution()
    {
        return renderState.Mode != NativeGraphicsUnit.Display && renderState.Mode != NativeGraphicsUnit.Pixel ||
            MathUtil.IsNearMinimum(worldResolutionXDotsPerInch - worldResolutionYDotsPerInch);
    }

    /// <summary>
    /// Gives device units per caller unit as the page scale times a per-unit factor: Point 1, Inch
    /// 72, Document 6/25 (300 units to 72), Millimeter 360/127 (25.4 to 72). Any other unit divides
    /// 72 by each axis's resolution, so Pixel at 96 dpi and scale 1 gives 0.75.
    /// </summary>
    private void GetUnitScale(out double scaleX, out double scaleY)
    {
        switch (renderState.Mode)
        {
            case NativeGraphicsUnit.Point:
                scaleY = scaleX = renderState.Scale;
                return;
            case NativeGraphicsUnit.Inch:
                scaleY = scaleX = renderState.Scale * 72d;
                return;
            case NativeGraphicsUnit.Document:
                scaleY = scaleX = renderState.Scale * 6d / 25d;
                return;
            case NativeGraphicsUnit.Millimeter:
                scaleY = scaleX = renderState.Scale * 360d / 127d;
                return;
        }
        scaleX = renderState.Scale * 72d / worldResolutionXDotsPerInch;
        scaleY = renderState.Scale * 72d / worldResolutionYDotsPerInch;
    }

    #endregion World transformation

    #region State stack

    /// <summary>
    /// Writes EmitFirstOperator and saves a paused clone of outline, which stays the live state.
    /// Each push must be matched by one level in PopStates, which writes EmitSecondOperator for it.
    /// </summary>
    private void PushState()
    {
        if (outlineStack == null)
            outlineStack = new List<ViewState>();

        canvasBuilder.EmitFirstOperator();

        ViewState saved = outline.Clone();
        saved.PauseTracking();
        outlineStack.Add(saved);
    }

    private void PopStates(int count)
    {
        // A count larger than the stack is clamped to its size, and zero or an empty stack does
        // nothing.
        if (count <= 0)
            return;
        if (outlineStack == null || outlineStack.Count < count)
        {
            count = outlineStack == null ? 0 : outlineStack.Count;
            if (count <= 0)
                return;
        }

        int remaining = count;
        do
        {
            canvasBuilder.EmitSecondOperator();
            remaining--;
        }
        while (remaining > 0);

        // Walks down from the top, resuming each state left behind and ending with outline set to
        // the saved copy at Count − count. Example: Count 3 and count 2 resume the current outline
        // and entry 2, restore entry 1, then remove entries 1 and 2.
        ViewState previous = outline;
        int index = outlineStack.Count;
        do
        {
            outline.ResumeTracking();
            index--;
            outline = outlineStack[index];
        }
        while (index > outlineStack.Count - count);

        // If the restored transform differs from the one just left, pendingTransform no longer
        // describes the step, so transformDirty is set.
        if (!transformDirty && !outline.Transform.HasSameTransform(ref previous.Transform))
            transformDirty = true;

        outlineStack.RemoveRange(index, count);
    }

    /// <summary>
    /// Makes the recorded transform equal target and returns whether anything was written or
    /// popped. force means target is the current deviceTransform (it is also set when they match)
    /// and lets the call clear transformDirty afterwards. depth counts states pushed for the
    /// current draw, so at most one is pushed here.
    /// </summary>
    private bool SyncTransform([In] ref AffineMatrix2 target, bool force, bool matchCanvas, ref int depth)
    {
        bool changed = false;
        if (!force)
            force = target.HasSameTransform(ref deviceTransform);

        // Fast path: while not dirty, pendingTransform holds the step since the last write. A
        // state is pushed first unless one exists for this draw or the step IsQuarterTurn, then
        // the step is flipped, written through ClampOperands and cleared.
        if (force && !transformDirty)
        {
            if (!pendingTransform.IsFlipped())
            {
                if (depth <= 0 && !pendingTransform.IsQuarterTurn())
                {
                    PushState();
                    depth = depth + 1;
                }
                FlipY(ref pendingTransform);
                canvasBuilder.ClampOperands(ref pendingTransform);
                pendingTransform.SetIdentity();
                outline.Transform = target;
                changed = true;
            }
            return changed;
        }

        // Slow path: the step is recomputed by comparing target with outline.Transform, popping
        // saved states when no usable step exists from the current one.
        transformDirty = true;
        int stackIndex = outlineStack == null ? 0 : outlineStack.Count;
        while (true)
        {
            if (outline.Transform.IsRotated())
            {
                pendingTransform = target;
                pendingTransform.Translate(-outline.Transform.OffsetX, -outline.Transform.OffsetY);
                break;
            }

            // Same linear part: equal offsets mean the stream already matches, so a forced call
            // only clears the dirty flag; otherwise the step is a translation whose offset
            // difference is converted through outline.Transform.
            if (target.HasSameLinearPart(ref outline.Transform))
            {
                if (MathUtil.IsNearMinimum(target.OffsetX - outline.Transform.OffsetX) &&
                    MathUtil.IsNearMinimum(target.OffsetY - outline.Transform.OffsetY))
                {
                    if (force)
                    {
                        pendingTransform.SetIdentity();
                        transformDirty = false;
                    }
                    return changed;
                }

                pendingTransform.SetIdentity();
                outline.Transform.Convert(target.OffsetX, target.OffsetY,
                    out pendingTransform.OffsetX, out pendingTransform.OffsetY);

                // The translation is used when both parts stay below 2147483647 in magnitude, or
                // when target's own offsets already reach that size; e.g. a target offset of 3e9
                // breaks out at once.
                if (Math.Abs(pendingTransform.OffsetX) < 2.147483647e+09 &&
                    Math.Abs(pendingTransform.OffsetY) < 2.147483647e+09 ||
                    (Math.Abs(target.OffsetX) >= 2.147483647e+09 ||
                    Math.Abs(target.OffsetY) >= 2.147483647e+09))
                    break;
            }

            ViewState saved;
            bool rebuilt = false;
            // Looks down the stack for the nearest saved state whose linear part differs from
            // outline's. Reaching the bottom, or with matchCanvas a saved state holding a
            // different clip Canvas, ends the search, and the step becomes
            // inverse(outline.Transform) combined with target.
            do
            {
                saved = stackIndex <= 0 ? null : outlineStack[--stackIndex];
                if (saved == null || matchCanvas && saved.Canvas != outline.Canvas)
                {
                    pendingTransform = outline.Transform;
                    pendingTransform.TryInvert();
                    pendingTransform.AppendMatrix(ref target);
                    rebuilt = true;
                    break;
                }
            }
            while (outline.Transform.HasSameLinearPart(ref saved.Transform));

            if (rebuilt)
                break;

            // Otherwise pop to that state and retry the comparison from its transform.
            PopStates(outlineStack.Count - stackIndex);
            changed = true;
        }

        // A step that is not IsFlipped is pushed, flipped and written as in the fast path, and
        // outline.Transform becomes target; the slow path always returns true.
        if (!pendingTransform.IsFlipped())
        {
            if (depth <= 0 && !pendingTransform.IsQuarterTurn())
            {
                PushState();
                depth = depth + 1;
            }
            FlipY(ref pendingTransform);
            canvasBuilder.ClampOperands(ref pendingTransform);
            outline.Transform = target;
        }
        if (force)
        {
            pendingTransform.SetIdentity();
            transformDirty = false;
        }
        return true;
    }

    /// <summary>
    /// Makes the recorded clip (outline.Canvas) the same object as renderState.Document, popping
    /// states and writing clip paths as needed; returns whether anything changed. Identical objects
    /// need nothing.
    /// </summary>
    private bool SyncClip(ref int depth)
    {
        if (renderState.Document == outline.Canvas)
            return false;

        int comparison = 0;
        bool changed = false;
        PathEmitter<int, NullIntPathVisitor> emitter;
        FillRule2 rule;
        ViewState saved;
        ClipRegion region = default(ClipRegion);
        int stackIndex = outlineStack == null ? 0 : outlineStack.Count;
        while (true)
        {
            // No recorded clip: without a bounded requested clip there is nothing to do; otherwise
            // the whole clip must be written, marked by comparison 2.
            if (outline.Canvas == null)
            {
                if (renderState.Document == null || renderState.GetPageRef().IsUnbounded())
                    return changed;
                comparison = 2;
                break;
            }

            // When both clips share a transform, Compare decides, and any non-zero result ends the
            // search; with 3, the region it fills is what gets written below.
            if (renderState.Document != null && !renderState.GetPageRef().IsUnbounded() &&
                renderState.GetPageRef().HasSameTransform(ref outline.GetBoundsRef()))
            {
                comparison = renderState.GetPageRef().Compare(ref clipSnapshot, ref outline.GetBoundsRef(), out region);
                if (comparison != 0)
                    break;
            }

            // Otherwise pop to the nearest saved state with a different Canvas and retry; an
            // exhausted stack pops everything and leaves the loop.
            bool exhausted = false;
            do
            {
                if (stackIndex <= 0)
                {
                    if (outlineStack != null && outlineStack.Count > 0)
                    {
                        PopStates(outlineStack.Count);
                        changed = true;
                    }
                    exhausted = true;
                    break;
                }
                saved = outlineStack[--stackIndex];
            }
            while (saved.Canvas == outline.Canvas);

            if (exhausted)
                break;

            PopStates(outlineStack.Count - stackIndex);
            changed = true;
        }

        // Comparison 1 stops here without writing a clip.
        if (comparison == 1)
            return changed;

        // For any result other than 3 the full requested clip is written, unless there is none or
        // it is unbounded.
        if (comparison != 3)
        {
            if (renderState.Document == null || renderState.GetPageRef().IsUnbounded())
                return changed;
            renderState.GetPageRef().Refresh(ref clipSnapshot);
            region = renderState.GetPageRef();
        }
        else
        {
            renderState.GetPageRef().Refresh(ref clipSnapshot);
        }

        // A state is pushed if this draw has none yet, so the clip written below is removed when
        // that state is popped.
        if (depth <= 0)
        {
            PushState();
            depth = depth + 1;
        }

        AffineMatrix2 regionMatrix;
        renderState.GetPageRef().GetMatrix(out regionMatrix);
        // The recorded matrix is moved to the clip's own matrix, with matchCanvas set whenever
        // Compare gave a result.
        SyncTransform(ref regionMatrix, false, comparison != 0, ref depth);
        // SyncTransform may pop back to a state that already holds the requested clip, in which
        // case nothing more is written.
        if (renderState.Document == outline.Canvas)
            return true;

        emitter = new PathEmitter<int, NullIntPathVisitor>();
        emitter.Owner = this;
        emitter.ProducesPoints = true;
        int context = 0;
        // The region is replayed relative to the transform just synced, and the fill rule
        // EmitRegion found picks the clip operator.
        rule = EmitRegion(ref context, ref emitter, ref region, false, true);
        depth = depth + emitter.Count2;
        if (emitter.HasPathData)
            EmitClipOperator(rule);

        // The recorded state now holds its own reference to the clip object, releasing any older
        // one.
        renderState.Document.AddRef();
        if (outline.Canvas != null)
            outline.Canvas.Release();
        outline.Canvas = renderState.Document;
        return true;
    }

    #endregion State stack

    #region Paint and stroke state

    private void ApplyPaint(ITextMetricsSource source, [In] ObjectCloner paint, ref int depth)
    {
        // Paints with the current device transform, forced, as fills of untransformed primitives
        // need.
        ApplyPaint(source, paint, false, ref deviceTransform, true, ref depth);
    }

    private void ApplyPaint(ITextMetricsSource source, [In] ObjectCloner paint, bool exactAlpha,
        [In] ref AffineMatrix2 transform, bool forceTransform, ref int depth)
    {
        // Resolves paint to a colour (StyleFilter) or a resource name (both CallbackSet factories,
        // or ResolveName for any other paint); a null paint keeps the full colour from CreateFull.
        ColorValue color = ColorValue.CreateFull();
        string name = null;
        StyleFilter filter = paint as StyleFilter;
        if (filter != null)
        {
            color = filter.Style;
        }
        else
        {
            CallbackSet callbacks = paint as CallbackSet;
            if (callbacks != null)
            {
                if (callbacks.SecondFactory != null && callbacks.FirstFactory != null)
                    name = ResolveName(callbacks.SecondFactory.Invoke(), callbacks.FirstFactory);
            }
            else if (paint != null)
            {
                name = ResolveName(paint);
            }
        }
        ApplyPaint(source, ref color, name, exactAlpha, ref transform, forceTransform, ref depth);
    }

    private void ApplyPaint(ITextMetricsSource source, [In] ref ColorValue color, [In] string name, ref int depth)
    {
        ApplyPaint(source, ref color, name, false, ref deviceTransform, true, ref depth);
    }

    private void ApplyPaint(ITextMetricsSource source, [In] ref ColorValue color, [In] string name, bool exactAlpha,
        [In] ref AffineMatrix2 transform, bool forceTransform, ref int depth)
    {
        // Brings alpha, clip, transform and paint key of the recorded state in line for one draw
        // through source, which picks the fill or stroke slot.
        if (outline == null)
            throw new ObjectDisposedException(ManifestStrings.ResolveString(-42188710));

        ColorValue effective = color;
        // exactAlpha only rounds opacity to the recorder's precision; otherwise the whole colour
        // goes through ApplyTransform on the recorder.
        if (exactAlpha)
            effective.Opacity = canvasBuilder.RoundToPrecision(effective.Opacity);
        else
            effective.ApplyTransform(canvasBuilder);

        double alpha = effective.Opacity;
        string key = name != null ? source.BuildFontKey(name) : source.BuildFontKey(effective);
        double current = source.GetDimension(outline);
        bool sameAlpha = MathUtil.IsApproxEqual(alpha, current, 1e-05);
        // Before anything is pushed for this draw, a change to a translucent alpha first pops back
        // to the nearest saved state whose fill and stroke alphas are both translucent.
        if (depth <= 0 && canvasBuilder.IsTranslucent(alpha) && !sameAlpha)
        {
            int index = outlineStack == null ? 0 : outlineStack.Count;
            while (index > 0)
            {
                index--;
                ViewState saved = outlineStack[index];
                if (canvasBuilder.IsTranslucent(GetScreenMetrics().GetDimension(saved)) &&
                    canvasBuilder.IsTranslucent(GetPrintMetrics().GetDimension(saved)))
                {
                    PopStates(outlineStack.Count - index);
                    break;
                }
            }
        }

        // Clip before transform: SyncClip can pop states, which would discard a transform written
        // before it.
        bool changed = SyncClip(ref depth);
        changed |= SyncTransform(ref transform, forceTransform, true, ref depth);
        string currentKey = source.GetCacheKey(outline);
        bool sameKey = exactAlpha || key == currentKey;
        if (!sameAlpha)
        {
            // The | binds tighter than &&, so a state is pushed when either nothing was pushed for
            // this draw or the syncs changed something, and both current alphas are translucent.
            // ClampUnitInPlace bounds alpha before SetDimension writes it.
            if (depth <= 0 | changed && canvasBuilder.IsTranslucent(outline.HorizontalScale) &&
                canvasBuilder.IsTranslucent(outline.VerticalScale))
            {
                PushState();
                depth = depth + 1;
            }
            MathUtil.ClampUnitInPlace(ref alpha);
            source.SetDimension(this, alpha);
        }
        // Paint keys are compared as strings and only written on change; exactAlpha skips the key
        // entirely.
        if (!sameKey)
            source.SetKey(this, key);
    }

    /// <summary>
    /// Prepares fill and stroke state for one stroked draw and returns false when the pen needs its
    /// own transform, filling strokeTransform for mapping points. lineDecorator is reset and
    /// replaced only if this pen needs drawn ends.
    /// </summary>
    private bool ApplyStroke([In] ObjectCloner fill, [In] StrokeStyle? stroke, ref int depth,
        out AffineMatrix2 strokeTransform, bool relative)
    {
        strokeTransform = default(AffineMatrix2);
        bool result = true;
        bool forceTransform = true;
        AffineMatrix2 transform = deviceTransform;
        double width = 0d;
        lineDecorator = null;

        if (stroke.HasValue)
        {
            StrokeStyle pen = stroke.Value;
            if (MathUtil.IsGreaterThanEpsilon(pen.Width))
            {
                // A uniform stroker scale s gives a width of |s| times the pen width, quantized by
                // the recorder.
                if (pen.Stroker.TryGetUniformScale(out width))
                {
                    width = canvasBuilder.QuantizeValue(Math.Abs(width) * pen.Width);
                }
                else if (relative)
                {
                    // For relative strokes, the width scale is the square root of the absolute
                    // determinant. A scale of 2 by 8 gives a factor of 4.
                    width = canvasBuilder.QuantizeValue(Math.Sqrt(Math.Abs(pen.Stroker.Determinant())) * pen.Width);
                }
                else
                {
                    // Non-uniform stroker, not relative: drawing uses the stroker divided by
                    // √|det| and prepended with deviceTransform, while strokeTransform is its
                    // inverse times √|det|. Example: a 2 by 8 stroker gives √16 = 4, a drawing
                    // matrix of 0.5 by 2, a point map of 2 by 0.5, and width 4 times the pen
                    // width.
                    strokeTransform = pen.Stroker;
                    strokeTransform.OffsetX = 0d;
                    strokeTransform.OffsetY = 0d;
                    if (strokeTransform.TryInvert())
                    {
                        transform = pen.Stroker;
                        transform.OffsetX = 0d;
                        transform.OffsetY = 0d;
                        width = Math.Sqrt(Math.Abs(transform.Determinant()));
                        strokeTransform.ScaleLocal(width, width);
                        result = false;
                        transform.DivideLocal(width, width);
                        transform.PrependMatrix(ref deviceTransform);
                        forceTransform = false;
                        width = canvasBuilder.QuantizeValue(width * pen.Width);
                    }
                }
            }
        }

        // Fill and stroke paint go through their two slots with the chosen transform;
        // forceTransform is off only in the stroker case.
        if (fill != null)
            ApplyPaint(GetScreenMetrics(), fill, false, ref transform, forceTransform, ref depth);

        if (stroke.HasValue)
            ApplyPaint(GetPrintMetrics(), stroke.Value.Geometry, false, ref transform, forceTransform, ref depth);

        if (stroke.HasValue)
        {
            StrokeStyle pen = stroke.Value;
            // Line width is written only when it differs from the recorded one.
            if (!MathUtil.IsNearMinimum(outline.Styles.alpha - width))
            {
                canvasBuilder.WriteSingleNumber(width);
                outline.Styles.alpha = width;
            }

            CapKind startCap, endCap;
            bool hasStartCap = ColorConversionState.TryGetIntent(pen.StartCap, out startCap);
            bool hasEndCap = ColorConversionState.TryGetIntent(pen.EndCap, out endCap);
            bool hasMarkers = pen.StartMarker != null || pen.EndMarker != null;
            // When a cap has no direct intent, the two caps differ, or markers are set, ends are
            // drawn by a LineEndDecorator and both recorded caps become Butt.
            if ((!hasStartCap || !hasEndCap || !(startCap == endCap)) | hasMarkers)
            {
                ArrowShape startShape = pen.StartMarker;
                ArrowShape endShape = pen.EndMarker;
                double markerScale = width <= 1d ? 1d : 1d;
                if (startShape == null)
                {
                    if (startCap != CapKind.Butt || !hasStartCap)
                        startShape = ArrowShape.CreateShape(pen.StartCap, markerScale);
                }
                if (endShape == null)
                {
                    if (endCap != CapKind.Butt || !hasEndCap)
                        endShape = ArrowShape.CreateShape(pen.EndCap, markerScale);
                }
                lineDecorator = new LineEndDecorator(canvasBuilder, startShape, endShape, width, outline.VerticalText, deviceTransform.ScaleX);
                endCap = CapKind.Butt;
                startCap = CapKind.Butt;
            }

            // Solid pens have no pattern, and an empty pattern counts as solid.
            double[] dashes = pen.DashStyle == DashStyleKind.Solid ? null : pen.GetDashPattern(ref surface.GetGlyphEncoder().PatternFilter);
            if (dashes != null && dashes.Length == 0)
                dashes = null;

            // Only startCap is written; at this point it equals endCap or both were forced to
            // Butt.
            if (outline.Styles.renderIntent != startCap)
            {
                canvasBuilder.WriteLineCap(startCap);
                outline.Styles.renderIntent = startCap;
            }

            JoinKind join;
            ColorConversionState.TryGetBlackPoint(pen.Join, out join);
            if (outline.Styles.blackPointMode != join)
            {
                canvasBuilder.WriteLineJoin(join);
                outline.Styles.blackPointMode = join;
            }

            // Join and miter limit are written only on change; the limit is quantized and at least
            // 1.
            if (join == JoinKind.Miter)
            {
                double miter = pen.MiterLimit > 1d ? DrawingRecorder.Quantize(pen.MiterLimit) : 1d;
                if (!MathUtil.IsNearMinimum(outline.Styles.limit - miter))
                {
                    canvasBuilder.WriteLineWidth(miter);
                    outline.Styles.limit = miter;
                }
            }

            // Dash lengths scale with width. If the recorded pattern has the same length and
            // already equals every scaled entry, it is reused and not rescaled.
            bool rescale = !MathUtil.IsNearOne(width);
            if (outline.Styles.weights != dashes && dashes != null && outline.Styles.weights != null &&
                outline.Styles.weights.Length == dashes.Length)
            {
                int index = 0;
                for (; index < dashes.Length; index++)
                {
                    if (!MathUtil.IsNearMinimum(outline.Styles.weights[index] - DrawingRecorder.Quantize(width * dashes[index])))
                        break;
                }
                if (index >= dashes.Length)
                {
                    rescale = false;
                    dashes = outline.Styles.weights;
                }
            }

            // The dash offset scales the same way: width 2 and offset 1.5 give 3, and a solid pen
            // keeps 0.
            double dashOffset = dashes == null ? 0d : DrawingRecorder.Quantize(width * pen.DashOffset);
            if (rescale || outline.Styles.weights != dashes ||
                dashes != null && !MathUtil.IsNearMinimum(outline.Styles.tolerance - dashOffset))
            {
                if (rescale || outline.Styles.weights != dashes)
                {
                    // Copy-on-write scaling: the pen's array is left untouched and a new one is
                    // allocated at the first entry that changes. Example: width 2 turns [3, 1]
                    // into a new [6, 2]; width 1 keeps the pen's own array.
                    if (dashes != null)
                    {
                        double[] source = dashes;
                        for (int index = 0; index < dashes.Length; index++)
                        {
                            double value = DrawingRecorder.Quantize(width * source[index]);
                            if (source != dashes)
                            {
                                dashes[index] = value;
                            }
                            else if (!MathUtil.IsNearMinimum(value - source[index]))
                            {
                                dashes = new double[source.Length];
                                Array.Copy(source, dashes, index);
                                dashes[index] = value;
                            }
                        }
                    }
                }
                // Pattern and offset are written together whenever either changes, and remembered
                // on outline for the next comparison.
                canvasBuilder.WriteDashPattern(dashes, dashOffset);
                outline.Styles.weights = dashes;
                outline.Styles.tolerance = dashOffset;
            }
        }
        return result;
    }

    /// <summary>
    /// Replays a clip region through sink and returns the fill rule to clip or fill it with. With
    /// transform set, points go through inverse deviceTransform combined with the region matrix;
    /// when that reads as a simple matrix that IsFlipped, points pass unchanged.
    /// </summary>
    private FillRule2 EmitRegion<ContextT, PathT>(ref ContextT context, ref PathT sink, [In] ref ClipRegion region,
        bool markClosures, bool transform) where PathT : IPathSink<ContextT>
    {
        AffineMatrix2 matrix = deviceTransform;
        AffineTransform2 simple = default(AffineTransform2);
        bool isSimple = false;
        Point2D corner = default(Point2D);
        Point2D point = default(Point2D);
        AffineMatrix segment = default(AffineMatrix);

        if (transform)
        {
            matrix.TryInvert();
            AffineMatrix2 regionMatrix;
            region.GetMatrix(out regionMatrix);
            matrix.AppendMatrix(ref regionMatrix);
            if (simple.TryReadMatrix(ref matrix))
            {
                isSimple = true;
                if (simple.IsFlipped())
                    transform = false;
            }
        }

        IList<ClipRegion.RegionPiece> pieces = region.GetPieces();
        // A region without pieces is its raw bounds: a rectangle sent directly or through the
        // simple inverse mapping, or four transformed corners closed by TryPop.
        if (CollectionHelpers.IsNullOrEmpty<ClipRegion.RegionPiece>(pieces))
        {
            RectangleD bounds = region.GetRawBounds();
            if (!transform)
            {
                sink.Rect(ref context, in bounds);
            }
            else if (isSimple)
            {
                bounds = simple.InverseTransformBounds(bounds);
                sink.Rect(ref context, in bounds);
            }
            else
            {
                matrix.TransformPointDouble(bounds.X, bounds.Y, out corner.X, out corner.Y);
                sink.Push(ref context, corner);
                matrix.TransformPointDouble(bounds.X + bounds.Width, bounds.Y, out corner.X, out corner.Y);
                sink.TryPush(ref context, corner);
                matrix.TransformPointDouble(bounds.X + bounds.Width, bounds.Y + bounds.Height, out corner.X, out corner.Y);
                sink.TryPush(ref context, corner);
                matrix.TransformPointDouble(bounds.X, bounds.Y + bounds.Height, out corner.X, out corner.Y);
                sink.TryPop(ref context, corner);
            }
            return FillRule2.Winding;
        }

        int pieceIndex = 0;
        while (true)
        {
            // Each piece starts a new figure, telling the sink whether more follow; PathEmitter
            // uses that to choose VisitBegin or VisitEnd.
            sink.BeginFigure(ref context, pieceIndex + 1 < pieces.Count);
            FillRule2 rule = FillRule2.Winding;
            IList<ClipRegion.RegionPath> paths = pieces[pieceIndex].GetPaths();
            for (int pathIndex = 0; pathIndex < paths.Count; pathIndex++)
            {
                ClipRegion.RegionPath path = paths[pathIndex];
                // A straight path is emitted from the region's raw bounds, exactly as in the
                // piece-less case.
                if (path.IsStraight())
                {
                    RectangleD bounds = region.GetRawBounds();
                    if (!transform)
                    {
                        sink.Rect(ref context, in bounds);
                    }
                    else if (isSimple)
                    {
                        bounds = simple.InverseTransformBounds(bounds);
                        sink.Rect(ref context, in bounds);
                    }
                    else
                    {
                        matrix.TransformPointDouble(bounds.X, bounds.Y, out point.X, out point.Y);
                        sink.Push(ref context, point);
                        matrix.TransformPointDouble(bounds.X + bounds.Width, bounds.Y, out point.X, out point.Y);
                        sink.TryPush(ref context, point);
                        matrix.TransformPointDouble(bounds.X + bounds.Width, bounds.Y + bounds.Height, out point.X, out point.Y);
                        sink.TryPush(ref context, point);
                        matrix.TransformPointDouble(bounds.X, bounds.Y + bounds.Height, out point.X, out point.Y);
                        sink.TryPop(ref context, point);
                    }
                }
                else
                {
                    IList<GeometryPath.PathVerb> verbs = path.GetSegmentKinds();
                    IList<Point2D> points = path.GetPoints();
                    for (int index = 0; index < verbs.Count; index++)
                    {
                        GeometryPath.PathVerb verb = verbs[index];
                        // Start moves, Line draws, Bezier consumes this point and the next two;
                        // other verbs are skipped.
                        switch (verb & GeometryPath.PathVerb.PathTypeMask)
                        {
                            case GeometryPath.PathVerb.Start:
                                segment.YAxis = points[index];
                                if (transform)
                                    matrix.TransformPointF(segment.YAxis, out segment.YAxis);
                                sink.Push(ref context, segment.YAxis);
                                continue;
                            case GeometryPath.PathVerb.Line:
                                segment.YAxis = points[index];
                                if (transform)
                                    matrix.TransformPointF(segment.YAxis, out segment.YAxis);
                                if (!sink.TryPush(ref context, segment.YAxis))
                                    continue;
                                // With markClosures, a CloseSubpath flag on an emitted segment
                                // writes EmitFifthOperator.
                                if (markClosures && (verb & GeometryPath.PathVerb.CloseSubpath) != 0)
                                    canvasBuilder.EmitFifthOperator();
                                // The rule stays Winding until an emitted segment's path has
                                // another rule, which is then kept.
                                if (rule != FillRule2.Winding)
                                    continue;
                                rule = path.FillRule;
                                continue;
                            case GeometryPath.PathVerb.Bezier:
                                break;
                            default:
                                continue;
                        }

                        segment.Origin = points[index];
                        segment.XAxis = points[++index];
                        segment.YAxis = points[++index];
                        if (transform)
                        {
                            matrix.TransformPointF(segment.Origin, out segment.Origin);
                            matrix.TransformPointF(segment.XAxis, out segment.XAxis);
                            matrix.TransformPointF(segment.YAxis, out segment.YAxis);
                        }
                        if (sink.TryMerge(ref context, ref segment))
                        {
                            if (markClosures)
                            {
                                verb = verbs[index];
                                if ((verb & GeometryPath.PathVerb.CloseSubpath) != 0)
                                    canvasBuilder.EmitFifthOperator();
                            }
                            if (rule == FillRule2.Winding)
                                rule = path.FillRule;
                        }
                    }
                }
            }

            // Between pieces the piece just emitted is written as a clip with its rule before the
            // next figure starts; a piece that emitted nothing stops the loop and Winding is
            // returned.
            if (++pieceIndex >= pieces.Count)
                return rule;
            if (!sink.HasPath)
                break;
            EmitClipOperator(rule);
        }
        return FillRule2.Winding;
    }

    /// <summary>
    /// Alternate uses EmitFourthOperator; every other rule uses EmitThirdOperator.
    /// </summary>
    private void EmitClipOperator(FillRule2 rule)
    {
        if (rule == FillRule2.Alternate)
        {
            canvasBuilder.EmitFourthOperator();
            return;
        }
        canvasBuilder.EmitThirdOperator();
    }

    /// <summary>
    /// Alternate uses BeginPath and every other rule BeginGroup, which rectangle, ellipse and pie
    /// fills call directly.
    /// </summary>
    private void EmitFillOperator(FillRule2 rule)
    {
        if (rule == FillRule2.Alternate)
        {
            canvasBuilder.BeginPath();
            return;
        }
        canvasBuilder.BeginGroup();
    }

    /// <summary>
    /// Fills paint through the screen slot with the forced device transform, applied by
    /// TextBoundsVisitor on the first segment.
    /// </summary>
    private void InitFillEmitter(ref PathEmitter<ObjectCloner, TextBoundsVisitor> emitter)
    {
        emitter.Owner = this;
        emitter.Visitor.Metrics2 = GetScreenMetrics();
    }

    #endregion Paint and stroke state

    #region Drawing primitives

    /// <summary>
    /// Starts a fresh page: every saved state and the current outline are resumed and discarded,
    /// renderState and the matrices return to unit scale and offset with a clean pending step, and
    /// the surface's current object is closed.
    /// </summary>
    public void SetMatrix([In] ref ColorValue background)
    {
        canvasBuilder.BeginPage();
        if (outlineStack != null)
        {
            int index = outlineStack.Count;
            while (index > 0)
            {
                index--;
                outlineStack[index].ResumeTracking();
            }
            outlineStack.Clear();
        }
        outline.ResumeTracking();
        outline = new ViewState();
        renderState.CommitDocument();
        renderState = new RenderState2();
        deviceTransform.SetIdentity();
        GetUnitScale(out deviceTransform.ScaleX, out deviceTransform.ScaleY);
        if (!HasNoOffset())
            deviceTransform.Translate(offsetX, offsetY);
        pendingTransform = deviceTransform;
        transformDirty = false;
        surface.CloseCurrentObject();
        if (canvasBuilder.IsNearZero(background.Opacity))
        {
            StyleFilter filter = new StyleFilter();
            filter.Style = background;
            double extent = 2.68435455e+08;
            RectangleD bounds = new RectangleD(-extent, -extent, extent * 2d, extent * 2d);
            FillRectangle(filter, in bounds);
        }
    }

    /// <summary>
    /// Empty rectangles and fills that CanClone rejects draw nothing. Paint is applied before the
    /// first segment, so the fill operator is written only if path data reached the sink.
    /// </summary>
    public void FillRectangle(ObjectCloner fill, in RectangleD rect)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !fill.CanClone(canvasBuilder))
            return;

        PathEmitter<ObjectCloner, TextBoundsVisitor> emitter = new PathEmitter<ObjectCloner, TextBoundsVisitor>();
        InitFillEmitter(ref emitter);
        emitter.AddRect(ref fill, in rect);
        if (emitter.HasPathData)
            canvasBuilder.BeginGroup();
    }

    public void FillRectangle(ObjectCloner fill, in RectangleD rect, Point2D3 corner)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !fill.CanClone(canvasBuilder))
            return;

        PathEmitter<ObjectCloner, TextBoundsVisitor> emitter = new PathEmitter<ObjectCloner, TextBoundsVisitor>();
        InitFillEmitter(ref emitter);
        GeometryPath.AppendRoundedRectangle(ref fill, ref emitter, in rect, ref corner);
        if (emitter.HasPathData)
            canvasBuilder.BeginGroup();
    }

    public void FillPolygon<PointT>(ObjectCloner fill, IndexedView<PointT> points, FillRule2 rule)
    {
        // At least two points are needed; points repeating the last one are dropped by TryPush,
        // and the rule picks the fill operator.
        if (points.GetCount() <= 1 || !fill.CanClone(canvasBuilder))
            return;

        PathEmitter<ObjectCloner, TextBoundsVisitor> emitter = new PathEmitter<ObjectCloner, TextBoundsVisitor>();
        InitFillEmitter(ref emitter);
        emitter.Push(ref fill, points[0]);
        for (int index = 1; index < points.GetCount(); index++)
            emitter.TryPush(ref fill, points[index]);
        if (emitter.HasPathData)
            EmitFillOperator(rule);
    }

    public void FillEllipse2(ObjectCloner fill, in RectangleD rect)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !fill.CanClone(canvasBuilder))
            return;

        PathEmitter<ObjectCloner, TextBoundsVisitor> emitter = new PathEmitter<ObjectCloner, TextBoundsVisitor>();
        InitFillEmitter(ref emitter);
        GeometryPath.AppendEllipse(ref fill, emitter, false, in rect);
        if (emitter.HasPathData)
            canvasBuilder.BeginGroup();
    }

    public void FillPie2(ObjectCloner fill, in RectangleD rect, double startAngle, double sweepAngle)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !fill.CanClone(canvasBuilder))
            return;

        PathEmitter<ObjectCloner, TextBoundsVisitor> emitter = new PathEmitter<ObjectCloner, TextBoundsVisitor>();
        InitFillEmitter(ref emitter);
        GeometryPath.AppendPie(ref fill, emitter, false, in rect, startAngle, sweepAngle);
        if (emitter.HasPathData)
            canvasBuilder.BeginGroup();
    }

    public void FillPolygonScaled<PointT>(ObjectCloner fill, IndexedView<PointT> points, FillRule2 rule, double tension)
    {
        // A closed spline needs at least three points.
        if (points.GetCount() <= 2 || !fill.CanClone(canvasBuilder))
            return;

        PathEmitter<ObjectCloner, TextBoundsVisitor> emitter = new PathEmitter<ObjectCloner, TextBoundsVisitor>();
        InitFillEmitter(ref emitter);
        GeometryPath.AppendClosedCardinalSpline(ref fill, emitter, false, points, tension);
        if (emitter.HasPathData)
            EmitFillOperator(rule);
    }

    public void FillPath(ObjectCloner fill, [In] ref GeometryPath path)
    {
        // Paths with fewer than two points are skipped; the path's own fill rule picks the
        // operator.
        if (path.CountPoints() <= 1 || !fill.CanClone(canvasBuilder))
            return;

        PathEmitter<ObjectCloner, TextBoundsVisitor> emitter = new PathEmitter<ObjectCloner, TextBoundsVisitor>();
        InitFillEmitter(ref emitter);
        path.Replay(ref fill, ref emitter, false, default(AffineMatrix2?));
        if (emitter.HasPathData)
            EmitFillOperator(path.Rule);
    }

    /// <summary>
    /// An unbounded region fills the whole page unless the page is empty; an empty region draws
    /// nothing.
    /// </summary>
    public void FillRegion(ObjectCloner fill, [In] ref ResourceHandle region)
    {
        if (region.Handle.Target.IsUnbounded())
        {
            if (surface.GetCurrentTransform().IsEmpty())
                return;
        }
        else if (region.Handle.Target.IsEmpty())
        {
            return;
        }

        if (!fill.CanClone(canvasBuilder))
            return;

        if (region.Handle.Target.IsUnbounded())
        {
            FillPage(fill);
            return;
        }

        // The region is replayed in its own space, and TextHitVisitor moves the recorded transform
        // to deviceTransform combined with the region's matrix. HasRun, set only for regions with
        // several pieces, makes the method pop one state afterwards.
        PathEmitter<ObjectCloner, TextHitVisitor> emitter = new PathEmitter<ObjectCloner, TextHitVisitor>();
        emitter.Owner = this;
        region.Handle.Target.GetMatrix(out emitter.Visitor.Bounds2);
        FillRule2 rule = EmitRegion(ref fill, ref emitter, ref region.Handle.Target, false, false);
        if (emitter.HasPathData)
            EmitFillOperator(rule);
        if (emitter.Visitor.HasRun)
            PopStates(1);
    }

    /// <summary>
    /// Fills the flipped page rectangle with identity as the unforced target transform, so
    /// SyncTransform brings the recorded matrix to identity first.
    /// </summary>
    private void FillPage(ObjectCloner fill)
    {
        PathEmitter<ObjectCloner, TextRunVisitor> emitter = new PathEmitter<ObjectCloner, TextRunVisitor>();
        emitter.Owner = this;
        emitter.Visitor.Metrics = GetScreenMetrics();
        emitter.Visitor.Transform = AffineMatrix2.Identity;
        RectangleD page = surface.GetCurrentTransform();
        page.Y = FlipY(page.Y, page.Height);
        emitter.AddRect(ref fill, in page);
        if (emitter.HasPathData)
            canvasBuilder.BeginGroup();
    }

    /// <summary>
    /// Strokes go through GlyphPathVisitor, which calls ApplyStroke on the first segment. After the
    /// segments, OnBegin, the stroke from BeginBlock and OnEnd go to the current path sink, which
    /// may be the LineEndDecorator ApplyStroke installed.
    /// </summary>
    public void DrawLine([In] ref StrokeStyle pen, Point2D start, Point2D end)
    {
        if (!pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        emitter.Push(ref pen, start);
        emitter.TryPush(ref pen, end);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    /// <summary>
    /// Strokes one cubic from start; TryMerge sends it as OnQuadTo when the first control point
    /// repeats start.
    /// </summary>
    public void DrawLineWithStyle([In] ref StrokeStyle pen, Point2D start, ref AffineMatrix curve)
    {
        if (!pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        emitter.Push(ref pen, start);
        emitter.TryMerge(ref pen, ref curve);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    /// <summary>
    /// Empty rectangles and pens that IsCovered rejects draw nothing; the rectangle goes out
    /// through AddRect.
    /// </summary>
    public void DrawRectangle([In] ref StrokeStyle pen, in RectangleD rect)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        emitter.AddRect(ref pen, in rect);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    public void DrawRectangle([In] ref StrokeStyle pen, in RectangleD rect, Point2D3 corner)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        GeometryPath.AppendRoundedRectangle(ref pen, ref emitter, in rect, ref corner);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    public void DrawEllipse2([In] ref StrokeStyle pen, in RectangleD rect)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        GeometryPath.AppendEllipse(ref pen, emitter, true, in rect);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    public void DrawArc2([In] ref StrokeStyle pen, in RectangleD rect, double startAngle, double sweepAngle)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        GeometryPath.AppendEllipticArc(ref pen, emitter, in rect, startAngle, sweepAngle);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    public void DrawPie2([In] ref StrokeStyle pen, in RectangleD rect, double startAngle, double sweepAngle)
    {
        RectangleD check = rect;
        if (check.IsEmpty() || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        GeometryPath.AppendPie(ref pen, emitter, true, in rect, startAngle, sweepAngle);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    /// <summary>
    /// Needs more than offset + segments points; the spline starts at points[offset] and continues
    /// from the next index for segments segments.
    /// </summary>
    public void DrawCurve<PointT>([In] ref StrokeStyle pen, IndexedView<PointT> points, int offset, int segments, double tension)
    {
        if (points.GetCount() <= offset + segments || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        Point2D start = points[offset];
        emitter.Push(ref pen, start);
        GeometryPath.AppendCardinalSpline(ref pen, emitter, start, points, offset + 1, segments, tension);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    public void DrawSpline<PointT>([In] ref StrokeStyle pen, IndexedView<PointT> points, double tension)
    {
        // A closed spline needs at least three points.
        if (points.GetCount() <= 2 || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        GeometryPath.AppendClosedCardinalSpline(ref pen, emitter, true, points, tension);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    public void DrawPolyline<PointT>([In] ref StrokeStyle pen, IndexedView<PointT> points)
    {
        if (points.GetCount() <= 1 || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        emitter.Push(ref pen, points[0]);
        for (int index = 1; index < points.GetCount(); index++)
            emitter.TryPush(ref pen, points[index]);
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    /// <summary>
    /// Like DrawPolyline, but EndIfPath closes the figure when any segment was written.
    /// </summary>
    public void DrawPolygon<PointT>([In] ref StrokeStyle pen, IndexedView<PointT> points)
    {
        if (points.GetCount() <= 1 || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        emitter.Push(ref pen, points[0]);
        for (int index = 1; index < points.GetCount(); index++)
            emitter.TryPush(ref pen, points[index]);
        emitter.EndIfPath();
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    /// <summary>
    /// Needs at least four points: the first is the start and each following triple is one cubic,
    /// and a trailing group shorter than three is not drawn. Example: 8 points give cubics from
    /// indices 1–3 and 4–6, leaving index 7.
    /// </summary>
    public void DrawClosedCurve<PointT>([In] ref StrokeStyle pen, IndexedView<PointT> points)
    {
        if (points.GetCount() <= 3 || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        emitter.Push(ref pen, points[0]);
        for (int index = 1; index + 3 <= points.GetCount(); index += 3)
        {
            AffineMatrix segment = default(AffineMatrix);
            segment.Origin = points[index];
            segment.XAxis = points[index + 1];
            segment.YAxis = points[index + 2];
            emitter.TryMerge(ref pen, ref segment);
        }
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    /// <summary>
    /// All rectangles join one path stroked once; an empty list draws nothing.
    /// </summary>
    public void DrawRectangles<RectT>([In] ref StrokeStyle pen, IndexedListView<RectT> rects)
    {
        if (rects.GetCount() <= 0 || !pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        for (int index = 0; index < rects.GetCount(); index++)
        {
            RectangleD rect = rects[index];
            emitter.AddRect(ref pen, in rect);
        }
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    public void DrawPath([In] ref StrokeStyle pen, [In] ref GeometryPath path)
    {
        if (!pen.IsCovered(canvasBuilder))
            return;

        PathEmitter<StrokeStyle, GlyphPathVisitor> emitter = new PathEmitter<StrokeStyle, GlyphPathVisitor>();
        emitter.Owner = this;
        path.Replay(ref pen, ref emitter, true, default(AffineMatrix2?));
        emitter.BeginPathRecord();
        canvasBuilder.BeginBlock();
        emitter.EndPathRecord();
    }

    #endregion Drawing primitives

    #region Text and images

    public void DrawString<FontT>(string text, [In] ref FontT font, ObjectCloner fill,
        StrokeStyle? stroke, in RectangleD bounds, [In] ref RenderState format) where FontT : IStyledRun<FontT, HandleHolder>
    {
        // Whitespace-only text, or text with neither a usable fill nor a covered stroke, draws
        // nothing.
        if (string.IsNullOrWhiteSpace(text))
            return;

        bool hasFill = fill != null && fill.CanClone(canvasBuilder);
        bool hasStroke;
        if (stroke.HasValue)
        {
            StrokeStyle pen = stroke.Value;
            hasStroke = pen.IsCovered(canvasBuilder);
        }
        else
        {
            hasStroke = false;
        }
        if (!hasFill && !hasStroke)
            return;

        int depth = 0;
        AffineMatrix2 strokeTransform;
        // relative is true, so a non-uniform pen only scales the width by √|det| and never needs a
        // separate point transform.
        ApplyStroke(fill, stroke, ref depth, out strokeTransform, true);

        if (textSession == null)
            textSession = new PageRenderer2.TextRenderSession(surface, canvasBuilder);
        textSession.EnsureCallbacks();

        // drawMode is 0 for fill only, 1 for stroke only and 2 for both.
        int drawMode = hasStroke & hasFill ? 2 : hasStroke ? 1 : 0;
        textSession.Bind(outline, font.Core.Handle, drawMode);

        double bottom;
        // The layout box becomes flipped top and bottom edges: flipHeight 792 with y 100 and
        // height 50 gives 691.5 and 641.5.
        double top = FlipY(bounds.Y, bounds.Height, out bottom);
        int count = surface.DrawText<FontT>(text, ref font, font.Width(this),
            UnitConversion.ConvertWithResolution(font.GetAlignment(), renderState.Mode, worldResolutionYDotsPerInch, font.GetLineWidth()),
            bounds.X, top, bounds.X + bounds.Width, bottom, ref format, textSession);
        // DrawText returns a count that is added to the recorder's depth after the session's
        // Drawing is cleared.
        textSession.Drawing = null;

        canvasBuilder.AddDepth(count);
    }

    public void DrawString<FontT>(string text, [In] ref FontT font, ObjectCloner fill,
        StrokeStyle? stroke, GeometryPath path, [In] ref RenderState format) where FontT : IStyledRun<FontT, HandleHolder>
    {
        if (string.IsNullOrWhiteSpace(text))
            return;

        bool hasFill = fill != null && fill.CanClone(canvasBuilder);
        bool hasStroke;
        if (stroke.HasValue)
        {
            StrokeStyle pen = stroke.Value;
            hasStroke = pen.IsCovered(canvasBuilder);
        }
        else
        {
            hasStroke = false;
        }
        if (!hasFill && !hasStroke)
            return;

        int depth = 0;
        AffineMatrix2 strokeTransform;
        ApplyStroke(fill, stroke, ref depth, out strokeTransform, true);

        if (textSession == null)
            textSession = new PageRenderer2.TextRenderSession(surface, canvasBuilder);
        textSession.EnsureCallbacks();

        int drawMode = hasStroke & hasFill ? 2 : hasStroke ? 1 : 0;
        textSession.Bind(outline, font.Core.Handle, drawMode);

        // Curves in a copy of the path are flattened with tolerance 0.25 and the layout reads only
        // its points; the caller's path is not changed.
        GeometryPath flattened = new GeometryPath();
        flattened.CopyFrom(ref path);
        flattened.FlattenCurves(0.25, true);

        // FlushGlyphs returns a row for the session's font and info, which the layout uses.
        int row = surface.FlushGlyphs(new PageRenderer2.GlyphKey(textSession.FontRef, textSession.GetInfo()));
        TextOnPathLayout layout = new TextOnPathLayout(surface.document.nativeDocument, row, font.Width(this), text, flattened.Points);
        layout.SetRowIndex(row);
        layout.SetCharSpacing(format.Dpi);
        layout.SetRelativePosition(format.Width);
        layout.SetSpacing(format.Height);
        // Spacing and position have been handed to the layout; these fields of format, which the
        // caller passed by ref, are then reset before each glyph is drawn with it.
        format.Dpi = 0d;
        format.Width = 0d;
        format.Height = 0d;
        format.Quality = 0d;
        format.ZoomPercent = 100d;
        layout.Arrange();

        int count = 0;
        for (int index = 0; index < layout.GetGlyphs().Count; index++)
        {
            TextOnPathLayout.Glyph glyph = layout.GetGlyphs()[index];
            double bottom;
            // With infinite height the out bottom is negative infinity under a flip, or positive
            // infinity without one.
            double y = FlipY(glyph.Location.Y, double.PositiveInfinity, out bottom);
            double x = glyph.Location.X;

            // Each glyph is drawn at the origin inside its own EmitFirstOperator and
            // EmitSecondOperator pair on the session writer, under a placement matrix built from
            // its location, angle and GetRemainingSpace.
            textSession.Writer.EmitFirstOperator();
            AffineMatrix2 placement = AffineMatrix2.Identity;
            placement.SetTranslation(x, y);
            placement.Rotate(glyph.Angle);
            placement.SetTranslation(0d, layout.GetRemainingSpace());
            textSession.Writer.ClampOperands(ref placement);

            count += surface.DrawText<FontT>(glyph.Character.ToString(), ref font, font.Width(this),
                UnitConversion.ConvertWithResolution(font.GetAlignment(), renderState.Mode, worldResolutionYDotsPerInch, font.GetLineWidth()),
                0d, 0d, double.PositiveInfinity, bottom, ref format, textSession);

            textSession.Writer.EmitSecondOperator();
        }
        canvasBuilder.AddDepth(count);
        textSession.Drawing = null;
    }

    /// <summary>
    /// Measures by rendering: the text is drawn into a scratch page of the layout size and
    /// resolution, its text is read back, and each range is sliced into run boxes mapped by the
    /// page matrix.
    /// </summary>
    public List<List<RectangleD>> MeasureCharRanges<FontT>(string text, [In] ref FontT font, in RectangleD layoutRect,
        [In] ref RenderState format) where FontT : IStyledRun<FontT, HandleHolder>
    {
        if (font == null)
            throw new ArgumentNullException(ManifestStrings.ResolveString(-42188715));

        GridPoint[] ranges = format.Items;
        if (string.IsNullOrEmpty(text) || ranges.Length == 0)
            return new List<List<RectangleD>>();

        foreach (GridPoint range in ranges)
        {
            // Each range runs from Row to Column inclusive; both must lie inside the text and
            // Column may not precede Row.
            if (range.Row < 0 || range.Row >= text.Length ||
                range.Column < 0 || range.Column >= text.Length)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42188640));
            if (range.Column < range.Row)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42188645));
        }

        PageRenderer2 page = PageRenderer2.CreateForSize(layoutRect.Width, layoutRect.Height,
            new double?(LineWidth()), new double?(MiterLimit()));
        try
        {
            // The scratch canvas is disposed before TryClose, so its final flush reaches the page
            // first.
            using (GraphicsCanvas canvas = new GraphicsCanvas(page))
                canvas.DrawString<FontT>(text, ref font, new ObjectCloner(), default(StrokeStyle?), in layoutRect, ref format);

            page.TryClose();

            TextOperation operation = new TextOperation(page.document);
            operation.SetKeepNested(false);
            operation.GetDocument().LoadPages();
            string rendered = operation.GetText();

            // Map each source character to its position in the rendered text.
            int[] positions = new int[text.Length];
            // Records, for each source index, a position in the rendered text. At a rendered line
            // break, source whitespace maps to the break; source line breaks map to the next
            // rendered character. Example: source "ab cd" against rendered "ab", CR, LF, "cd"
            // gives positions 0, 1, 2, 4, 5.
            int i = 0;
            for (int j = 0; j < rendered.Length; j++)
            {
                if (rendered[j] == '\r' || rendered[j] == '\n')
                {
                    while (i < text.Length && char.IsWhiteSpace(text[i]))
                    {
                        positions[i] = j;
                        i++;
                    }
                    while (j < rendered.Length && (rendered[j] == '\r' || rendered[j] == '\n'))
                        j++;
                    if (j >= rendered.Length)
                        break;
                }
                if (i >= text.Length)
                    break;
                if (text[i] == '\r' || text[i] == '\n')
                {
                    while (i < text.Length && (text[i] == '\r' || text[i] == '\n'))
                    {
                        positions[i] = j;
                        i++;
                    }
                    if (i >= text.Length)
                        break;
                }
                positions[i++] = j;
            }

            AffineMatrix2 pageMatrix = page.GetPageMatrix();
            List<List<RectangleD>> result = new List<List<RectangleD>>();
            foreach (GridPoint range in ranges)
            {
                // With those positions, source range 3 to 4 slices 2 characters starting at
                // rendered index 4.
                int start = positions[range.Row];
                int end = positions[range.Column];
                IList<TextSegment> segments = operation.SliceRuns(start, end - start + 1);
                List<RectangleD> boxes = new List<RectangleD>();
                for (int index = 0; index < segments.Count; index++)
                {
                    XRect2 segmentBounds = segments[index].GetBounds();
                    page.document.DrawRectangle.Text = segmentBounds.ToString();
                    page.document.FrameRect();
                    // Boxes are built from each segment's Left, Bottom, Width and Height, then
                    // mapped by the page matrix.
                    RectangleD box = new RectangleD(segmentBounds.Left, segmentBounds.Bottom, segmentBounds.Width, segmentBounds.Height);
                    box = pageMatrix.Multiply(box);
                    boxes.Add(box);
                }
                result.Add(boxes);
            }
            return result;
        }
        finally
        {
            // The scratch page is disposed even when measuring throws.
            if (page != null)
                page.Dispose();
        }
    }

    public Point2D3 MeasureString<FontT>(string text, [In] ref FontT font, [In] ref RenderState format)
        where FontT : IStyledRun<FontT, HandleHolder>
    {
        // The font size is converted separately with the x and y resolutions before measuring.
        return surface.MeasureText<FontT>(text, ref font,
            UnitConversion.ConvertWithResolution(font.GetAlignment(), renderState.Mode, worldResolutionXDotsPerInch, font.GetLineWidth()),
            UnitConversion.ConvertWithResolution(font.GetAlignment(), renderState.Mode, worldResolutionYDotsPerInch, font.GetLineWidth()),
            ref format);
    }

    public void RunWithBuffer(LookupKey key, Func<ManagedImage> imageGetter, [In] ref AffineMatrix2 placement)
    {
        // Nothing to draw if the image has zero size.
        if (!placement.IsInvertible())
            return;

        AffineMatrix2 transform;
        bool forceTransform = true;
        transform = placement;
        // Under a flip the placement's offsets are adjusted by its shear and scale times (1 −
        // flipHeight) before it is combined with the device transform.
        if (!double.IsNaN(flipHeight))
        {
            transform.OffsetX -= transform.ShearX * (1d - flipHeight);
            transform.OffsetY += transform.ScaleY * (1d - flipHeight);
        }
        // A placement that is not IsFlipped is prepended with deviceTransform and synced unforced;
        // otherwise deviceTransform is used as is and forced.
        if (!transform.IsFlipped())
        {
            transform.PrependMatrix(ref deviceTransform);
            forceTransform = false;
        }
        else
        {
            transform = deviceTransform;
        }

        ColorValue color = ColorValue.CreateOpaque();
        int depth = 0;
        // Paint is opaque with exactAlpha, so only alpha is compared and no paint key is written.
        ApplyPaint(GetScreenMetrics(), ref color, null, true, ref transform, forceTransform, ref depth);
        string name = surface.GetFontResourceName(key, imageGetter);
        // GC.KeepAlive keeps key reachable until the surface lookup has returned.
        GC.KeepAlive(key);
        if (name != null)
            canvasBuilder.WriteNamedOperand(name);
    }

    public string ResolveName(LookupKey key, Func<ManagedImage> imageGetter)
    {
        return surface.GetXObjectName(key, imageGetter);
    }

    public string ResolveName(ObjectCloner source)
    {
        return surface.GetXObjectName(source);
    }

    #endregion Text and images

    /// <summary>
    /// The explicit interface members below forward to the public methods with the matching shapes.
    /// </summary>
    void IGraphicsContext<HandleHolder>.SetClip(in RectangleD a)
    {
        SetClip(in a);
    }

    void IGraphicsContext<HandleHolder>.IntersectClip(in RectangleD a)
    {
        IntersectClip(in a);
    }

    void IGraphicsContext<HandleHolder>.UnionClip(in RectangleD a)
    {
        UnionClip(in a);
    }

    void IGraphicsContext<HandleHolder>.FillRect(ObjectCloner a, in RectangleD b)
    {
        FillRectangle(a, in b);
    }

    void IGraphicsContext<HandleHolder>.FillRect(ObjectCloner a, in RectangleD b, Point2D3 c)
    {
        FillRectangle(a, in b, c);
    }

    void IGraphicsContext<HandleHolder>.FillEllipse(ObjectCloner a, in RectangleD b)
    {
        FillEllipse2(a, in b);
    }

    void IGraphicsContext<HandleHolder>.FillPie(ObjectCloner a, in RectangleD b, double c, double d)
    {
        FillPie2(a, in b, c, d);
    }

    void IGraphicsContext<HandleHolder>.DrawRect(ref StrokeStyle a, in RectangleD b)
    {
        DrawRectangle(ref a, in b);
    }

    void IGraphicsContext<HandleHolder>.DrawRect(ref StrokeStyle a, in RectangleD b, Point2D3 c)
    {
        DrawRectangle(ref a, in b, c);
    }

    void IGraphicsContext<HandleHolder>.DrawEllipse(ref StrokeStyle a, in RectangleD b)
    {
        DrawEllipse2(ref a, in b);
    }

    void IGraphicsContext<HandleHolder>.DrawArc(ref StrokeStyle a, in RectangleD b, double c, double d)
    {
        DrawArc2(ref a, in b, c, d);
    }

    void IGraphicsContext<HandleHolder>.DrawPie(ref StrokeStyle a, in RectangleD b, double c, double d)
    {
        DrawPie2(ref a, in b, c, d);
    }

    void IGraphicsContext<HandleHolder>.DrawString<FontT>(string a, ref FontT b, ObjectCloner c, StrokeStyle? d, in RectangleD e, ref RenderState f)
    {
        this.DrawString<FontT>(a, ref b, c, d, in e, ref f);
    }

    List<List<RectangleD>> IGraphicsContext<HandleHolder>.MeasureCharacterRanges<FontT>(string a, ref FontT b, in RectangleD c, ref RenderState d)
    {
        return this.MeasureCharRanges<FontT>(a, ref b, in c, ref d);
    }

    // Visitor that leaves the path untouched.
    private struct NullIntPathVisitor : IPathVisitor<int>
    {
        public bool VisitBegin(ref int context, GraphicsCanvas owner, ref int depth) { return false; }
        public bool VisitEnd(ref int context, GraphicsCanvas owner, ref int depth) { return false; }
        public void VisitPoint(ref int context, ref Point2D point) { }
        public bool TryGetTransform(ref int context, ref AffineTransform2 transform) { return false; }
    }

    // Forwards path segments to the canvas path sink, applying paint state on the first segment.
    private sealed class PathEmitter<T0, T1> : IPathSink<T0>, IStateStack<T0> where T1 : IPathVisitor<T0>
    {
        /// <summary>
        /// Count2 is the depth handed by ref to the visitor; SyncClip adds it to its own depth
        /// afterwards.
        /// </summary>
        public GraphicsCanvas Owner;
        public T1 Visitor;
        public int Count2;
        public bool ProducesPoints;
        /// <summary>
        /// Set once ApplySegmentFlags has run for the current figure; callers use it to decide
        /// whether an operator follows.
        /// </summary>
        public bool HasPathData;
        private bool hasCurrent;
        private bool pendingMove;
        private Point2D lastPoint;
        /// <summary>
        /// Bit 0: more figures follow. Bit 1: VisitEnd done. Bit 2: VisitBegin done. Bits 3 and 4:
        /// VisitEnd or VisitBegin asked for point mapping.
        /// </summary>
        private int flags;

        public PathEmitter() { }

        /// <summary>
        /// Checks bit 3 when bit 0 is clear and bit 4 when it is set; e.g. flags 21 (1 + 4 + 16)
        /// checks 16 and returns true.
        /// </summary>
        private bool HasFlagBit()
        {
            return (flags & (8 << (flags & 1))) != 0;
        }

        /// <summary>
        /// Only records a pending move; OnMoveTo is written by the first segment that follows, so a
        /// lone move writes nothing and applies no paint.
        /// </summary>
        public void Push(ref T0 context, Point2D point)
        {
            lastPoint = point;
            hasCurrent = true;
            pendingMove = true;
        }

        public void Pop(ref T0 context, Point2D point)
        {
            lastPoint = point;
            hasCurrent = true;
            pendingMove = true;
        }

        /// <summary>
        /// Runs the visitor once per mode: VisitEnd for a single or last figure not yet visited,
        /// VisitBegin for a figure with more to follow. A true result sets the bit that routes
        /// points through VisitPoint.
        /// </summary>
        private void ApplySegmentFlags(ref T0 context)
        {
            if ((flags & 3) == 0)
            {
                flags |= 2;
                if (Visitor.VisitEnd(ref context, Owner, ref Count2))
                    flags |= 8;
            }
            else if ((flags & 5) == 1)
            {
                flags |= 4;
                if (Visitor.VisitBegin(ref context, Owner, ref Count2))
                    flags |= 16;
            }
            HasPathData = true;
        }

        /// <summary>
        /// The visitor runs before OnMoveTo, so paint, clip, transform and sink choice are settled
        /// before any path data is written.
        /// </summary>
        private void FlushPending(ref T0 context)
        {
            if (pendingMove)
            {
                pendingMove = false;
                ApplySegmentFlags(ref context);
                if (HasFlagBit())
                    Visitor.VisitPoint(ref context, ref lastPoint);
                Owner.FlipY(ref lastPoint.Y);
                Owner.GetPathSink().OnMoveTo(lastPoint.X, lastPoint.Y);
            }
        }

        /// <summary>
        /// With no current point a move to the origin is implied. Unless ProducesPoints, a point
        /// approximately equal to the last one is dropped and false returned.
        /// </summary>
        public bool TryPush(ref T0 context, Point2D point)
        {
            if (!hasCurrent)
                Push(ref context, default(Point2D));

            if (!ProducesPoints && lastPoint.ApproxEquals(point))
                return false;

            FlushPending(ref context);

            // lastPoint keeps the unmapped, unflipped point; only the copy sent to the sink is
            // mapped and flipped.
            lastPoint = point;
            if (HasFlagBit())
                Visitor.VisitPoint(ref context, ref point);
            Owner.FlipY(ref point.Y);
            Owner.GetPathSink().OnLineTo(point.X, point.Y);
            return true;
        }

        public bool TryPop(ref T0 context, Point2D point)
        {
            if (!TryPush(ref context, point))
                return false;

            Owner.GetPathSink().OnClose();
            hasCurrent = false;
            return true;
        }

        /// <summary>
        /// A cubic whose four points coincide is dropped unless ProducesPoints. When the first
        /// control point repeats the current point, the other two go out as OnQuadTo, otherwise all
        /// three as OnCubicTo, each y flipped.
        /// </summary>
        public bool TryMerge(ref T0 context, ref AffineMatrix curve)
        {
            if (!hasCurrent)
                Push(ref context, default(Point2D));

            if (!ProducesPoints && lastPoint.ApproxEquals(curve.Origin) && curve.Origin.ApproxEquals(curve.XAxis) &&
                curve.XAxis.ApproxEquals(curve.YAxis))
                return false;

            FlushPending(ref context);

            bool startRepeated = MathUtil.IsNearMinimum(curve.Origin.X - lastPoint.X) &&
                MathUtil.IsNearMinimum(curve.Origin.Y - lastPoint.Y);

            lastPoint = curve.YAxis;
            if (HasFlagBit())
            {
                // A repeated start is not passed to VisitPoint, matching the two points the quad
                // sends.
                if (!startRepeated)
                    Visitor.VisitPoint(ref context, ref curve.Origin);
                Visitor.VisitPoint(ref context, ref curve.XAxis);
                Visitor.VisitPoint(ref context, ref curve.YAxis);
            }
            Owner.FlipY(ref curve.XAxis.Y);
            Owner.FlipY(ref curve.YAxis.Y);
            if (startRepeated)
            {
                Owner.GetPathSink().OnQuadTo(curve.XAxis.X, curve.XAxis.Y, curve.YAxis.X, curve.YAxis.Y);
            }
            else
            {
                Owner.FlipY(ref curve.Origin.Y);
                Owner.GetPathSink().OnCubicTo(curve.Origin.X, curve.Origin.Y, curve.XAxis.X, curve.XAxis.Y,
                    curve.YAxis.X, curve.YAxis.Y);
            }
            return true;
        }

        public bool TryReplace(ref T0 context, ref AffineMatrix curve)
        {
            if (!TryMerge(ref context, ref curve))
                return false;

            Owner.GetPathSink().OnClose();
            hasCurrent = false;
            return true;
        }

        public bool EndIfPath()
        {
            if (HasPathData)
                Owner.GetPathSink().OnClose();
            return HasPathData;
        }

        public void BeginPathRecord()
        {
            Owner.GetPathSink().OnBegin();
        }

        public void EndPathRecord()
        {
            Owner.GetPathSink().OnEnd();
        }

        bool IPathSink<T0>.HasPath { get { return HasPathData; } }

        bool IPathSink<T0>.ProducesPointPath { get { return ProducesPoints; } }

        /// <summary>
        /// Each figure begins with OnBegin and a reset of the current point; bit 0 records whether
        /// more figures follow, which switches ApplySegmentFlags and HasFlagBit to the VisitBegin
        /// bits.
        /// </summary>
        public void BeginFigure(ref T0 context, bool hasMore)
        {
            Owner.GetPathSink().OnBegin();

            HasPathData = false;
            hasCurrent = false;
            pendingMove = false;

            if (hasMore)
            {
                flags |= 1;
                return;
            }
            flags &= ~1;
        }

        /// <summary>
        /// Empty rectangles are dropped unless ProducesPoints. With point mapping on and no simple
        /// transform from the visitor, the rectangle becomes a closed four-point path so each
        /// corner is mapped; the | operator makes all three TryPush calls run.
        /// </summary>
        public bool AddRect(ref T0 context, in RectangleD rect)
        {
            RectangleD target;
            if (!ProducesPoints)
            {
                RectangleD check = rect;
                if (check.IsEmpty())
                    return false;
            }
            ApplySegmentFlags(ref context);

            target = rect;
            if (HasFlagBit())
            {
                AffineTransform2 simple = default(AffineTransform2);
                if (!Visitor.TryGetTransform(ref context, ref simple))
                {
                    Push(ref context, new Point2D(rect.X, rect.Y));

                    if (!(TryPush(ref context, new Point2D(rect.X + rect.Width, rect.Y)) |
                        TryPush(ref context, new Point2D(rect.X + rect.Width, rect.Y + rect.Height)) |
                        TryPush(ref context, new Point2D(rect.X, rect.Y + rect.Height))))
                        return false;

                    Owner.GetPathSink().OnClose();
                    hasCurrent = false;
                    return true;
                }

                target = simple.TransformBounds(rect);
            }

            // Otherwise the rectangle goes out in one OnArcTo with y from the rectangle FlipY, and
            // any pending move is discarded.
            pendingMove = false;
            Owner.GetPathSink().OnArcTo(target.X, Owner.FlipY(target.Y, target.Height), target.Width, target.Height);
            hasCurrent = false;
            return true;
        }

        bool IPathSink<T0>.Rect(ref T0 context, in RectangleD rect)
        {
            return AddRect(ref context, in rect);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct TextRunVisitor : IPathVisitor<ObjectCloner>
    {
        public ITextMetricsSource Metrics;
        public AffineMatrix2 Transform;

        public bool VisitBegin(ref ObjectCloner context, GraphicsCanvas owner, ref int depth) { return false; }

        public bool VisitEnd(ref ObjectCloner context, GraphicsCanvas owner, ref int depth)
        {
            owner.ApplyPaint(Metrics, context, false, ref Transform, false, ref depth);
            return false;
        }

        public void VisitPoint(ref ObjectCloner context, ref Point2D point) { }

        public bool TryGetTransform(ref ObjectCloner context, ref AffineTransform2 transform) { return false; }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct GlyphPathVisitor : IPathVisitor<StrokeStyle>
    {
        public AffineMatrix2 Transform2;
        public bool Relative2;

        public bool VisitBegin(ref StrokeStyle context, GraphicsCanvas owner, ref int depth) { return false; }

        /// <summary>
        /// Inverts ApplyStroke's result: a pen needing its own transform turns on point mapping,
        /// and Transform2 receives the strokeTransform that VisitPoint and TryGetTransform use.
        /// </summary>
        public bool VisitEnd(ref StrokeStyle context, GraphicsCanvas owner, ref int depth)
        {
            return !owner.ApplyStroke(null, new StrokeStyle?(context), ref depth, out Transform2, Relative2);
        }

        public void VisitPoint(ref StrokeStyle context, ref Point2D point)
        {
            Transform2.TransformVectorDouble(point.X, point.Y, out point.X, out point.Y);
        }

        public bool TryGetTransform(ref StrokeStyle context, ref AffineTransform2 transform)
        {
            return transform.TryReadMatrix(ref Transform2);
        }
    }

    /// <summary>
    /// Fill slot: alpha in HorizontalScale written through WriteFontSelection, paint key in
    /// HorizontalText written through WriteRaw2. Alpha uses a 1e-05 tolerance, so 0.500001 after
    /// 0.5 writes nothing.
    /// </summary>
    private sealed class ScreenMetricsSource : ITextMetricsSource
    {
        public ScreenMetricsSource() { }

        public double GetDimension(ViewState state) { return state.HorizontalScale; }

        public string GetCacheKey(ViewState state) { return state.HorizontalText; }

        public string BuildFontKey(ColorValue color) { return DrawingRecorder.FormatColorOperand(color, false); }

        public string BuildFontKey(string name) { return DrawingRecorder.FormatOperand(name, false); }

        public void SetDimension(GraphicsCanvas canvas, double value)
        {
            if (MathUtil.IsApproxEqual(value, canvas.outline.HorizontalScale, 1e-05))
                return;
            canvas.canvasBuilder.WriteFontSelection(new PageRenderer2.FontSizeKey(value));
            canvas.outline.HorizontalScale = value;
        }

        public void SetKey(GraphicsCanvas canvas, string value)
        {
            if (value == canvas.outline.HorizontalText)
                return;
            canvas.canvasBuilder.WriteRaw2(value);
            canvas.outline.HorizontalText = value;
        }
    }

    /// <summary>
    /// Creates each source lazily. MemoryBarrier orders the constructor's writes before the
    /// reference is stored; racing threads may each create one and the last store wins, and the
    /// source classes hold no fields.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct MetricsProviders
    {
        private ITextMetricsSource screenMetrics;
        private ITextMetricsSource printMetrics;

        public ITextMetricsSource GetScreenSource()
        {
            if (screenMetrics == null)
            {
                ITextMetricsSource source = new ScreenMetricsSource();
                Thread.MemoryBarrier();
                screenMetrics = source;
            }
            return screenMetrics;
        }

        public ITextMetricsSource GetPrintSource()
        {
            if (printMetrics == null)
            {
                ITextMetricsSource source = new PrintMetricsSource();
                Thread.MemoryBarrier();
                printMetrics = source;
            }
            return printMetrics;
        }
    }

    /// <summary>
    /// Applies paint with the forced device transform on the first segment and never asks for point
    /// mapping.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct TextBoundsVisitor : IPathVisitor<ObjectCloner>
    {
        public ITextMetricsSource Metrics2;

        public bool VisitBegin(ref ObjectCloner context, GraphicsCanvas owner, ref int depth) { return false; }

        public bool VisitEnd(ref ObjectCloner context, GraphicsCanvas owner, ref int depth)
        {
            owner.ApplyPaint(Metrics2, context, ref depth);
            return false;
        }

        public void VisitPoint(ref ObjectCloner context, ref Point2D point) { }

        public bool TryGetTransform(ref ObjectCloner context, ref AffineTransform2 transform) { return false; }
    }

    /// <summary>
    /// Region-fill helper: VisitEnd runs once, applying paint and then, unless Bounds2 IsFlipped,
    /// syncing the recorded transform to deviceTransform combined with Bounds2. Empty2 records that
    /// this pushed no state.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct TextHitVisitor : IPathVisitor<ObjectCloner>
    {
        public AffineMatrix2 Bounds2;
        public bool HasRun;
        public bool Visited;
        public bool Empty2;

        /// <summary>
        /// For multi-piece regions this runs VisitEnd once, sets HasRun and pushes a state when
        /// none was pushed, so the PopStates(1) in FillRegion always has a level to remove.
        /// </summary>
        public bool VisitBegin(ref ObjectCloner context, GraphicsCanvas owner, ref int depth)
        {
            if (!HasRun)
            {
                HasRun = true;
                VisitEnd(ref context, owner, ref depth);
                if (Empty2)
                {
                    owner.PushState();
                    depth = depth + 1;
                }
            }
            return false;
        }

        public bool VisitEnd(ref ObjectCloner context, GraphicsCanvas owner, ref int depth)
        {
            if (!Visited)
            {
                Visited = true;
                owner.ApplyPaint(owner.GetScreenMetrics(), context, ref depth);
                int before = depth;
                if (!Bounds2.IsFlipped())
                {
                    AffineMatrix2 combined = owner.deviceTransform;
                    combined.AppendMatrix(ref Bounds2);
                    owner.SyncTransform(ref combined, false, true, ref depth);
                }
                if (depth <= before)
                    Empty2 = true;
            }
            return false;
        }

        public void VisitPoint(ref ObjectCloner context, ref Point2D point) { }

        public bool TryGetTransform(ref ObjectCloner context, ref AffineTransform2 transform) { return false; }
    }

    /// <summary>
    /// Stroke slot: alpha in VerticalScale written through WriteGraphicStateSelection, paint key in
    /// VerticalText written through WriteRaw, with the same change checks as the fill slot.
    /// </summary>
    private sealed class PrintMetricsSource : ITextMetricsSource
    {
        public PrintMetricsSource() { }

        public double GetDimension(ViewState state) { return state.VerticalScale; }

        public string GetCacheKey(ViewState state) { return state.VerticalText; }

        public string BuildFontKey(ColorValue color) { return DrawingRecorder.FormatColorOperand(color, true); }

        public string BuildFontKey(string name) { return DrawingRecorder.FormatOperand(name, true); }

        public void SetDimension(GraphicsCanvas canvas, double value)
        {
            if (MathUtil.IsApproxEqual(value, canvas.outline.VerticalScale, 1e-05))
                return;
            canvas.canvasBuilder.WriteGraphicStateSelection(new PageRenderer2.FontSizeKey(value));
            canvas.outline.VerticalScale = value;
        }

        public void SetKey(GraphicsCanvas canvas, string value)
        {
            if (value == canvas.outline.VerticalText)
                return;
            canvas.canvasBuilder.WriteRaw(value);
            canvas.outline.VerticalText = value;
        }
    }

    /// <summary>
    /// One implementation per slot: read the recorded alpha and key from a ViewState, format a
    /// colour or resource name as a key, and write alpha or key to the canvas when they differ.
    /// </summary>
    internal interface ITextMetricsSource
    {
        double GetDimension(ViewState state);
        string GetCacheKey(ViewState state);
        string BuildFontKey(ColorValue color);
        string BuildFontKey(string name);
        void SetDimension(GraphicsCanvas canvas, double value);
        void SetKey(GraphicsCanvas canvas, string value);
    }

    private interface IPathSink<T0> : IStateStack<T0>
    {
        bool HasPath { get; }
        bool ProducesPointPath { get; }
        void BeginFigure(ref T0 context, bool hasMore);
        bool Rect(ref T0 context, in RectangleD rect);
    }

    /// <summary>
    /// PathEmitter calls VisitBegin or VisitEnd once before the first path data; returning true
    /// routes every later point through VisitPoint, and TryGetTransform lets AddRect keep a
    /// rectangle when the mapping is simple.
    /// </summary>
    private interface IPathVisitor<T0>
    {
        bool VisitBegin(ref T0 context, GraphicsCanvas owner, ref int depth);
        bool VisitEnd(ref T0 context, GraphicsCanvas owner, ref int depth);
        void VisitPoint(ref T0 context, ref Point2D point);
        bool TryGetTransform(ref T0 context, ref AffineTransform2 transform);
    }
}
