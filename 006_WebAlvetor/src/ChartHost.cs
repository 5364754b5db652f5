/*
 * Imports a loaded ScriptDocument into a target document one frame at a time. The public Import
 * overloads load the document from a path or a stream, turn a load error into an IGException, and
 * pass it to the internal Import. That method builds a render state, raises OnProcessing and
 * OnProcessed around each pass, and calls ImportFrame for frames visible at the current index.
 * ImportFrame raises its own per-frame events and takes placement from the target document. It may
 * swap a transform for a compensating matrix and renders through the state. The region, reset and
 * stage-setting fields are instance state read across these calls.
 */
using WebAlvetor.ImageGlue.Internal;

[
    System.ComponentModel.Category("Component")
]
internal sealed partial class ChartHost
    : OperationBase
{
    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private Document2 targetDocument;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private System.Nullable<System.TimeSpan> scriptTimeout;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private XRect2 backgroundRegion;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private XRect2 clipRegion;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private bool resetRegions;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    internal XRect2 imageRegion;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private System.Nullable<ConvertFlags> contentAlignment;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private System.Nullable<ConvertMode> contentScaleMode;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    internal System.Nullable<Color32> displayMode;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    private StageSettings swfParameters;

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("SwfImportOperation constructor.")
    ]
    public ChartHost()
    {
        // Regions default to being reset from the layout bounds and content defaults to
        // ScaleToFit; the other nullable settings start as null.
        this.resetRegions = true;
        this.contentScaleMode = new System.Nullable<ConvertMode>(ConvertMode.ScaleToFit);
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Dispose of the Operation.")
    ]
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Drops the document and region references before the base disposal runs; the
            // remaining settings are left as they are.
            this.targetDocument = null;
            this.backgroundRegion = null;
            this.clipRegion = null;
            this.imageRegion = null;
        }
        base.Dispose(disposing);
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The target PDF Document.")
    ]
    public Document2 TargetDocument
    {
        get
        {
            return this.targetDocument;
        }

        set
        {
            this.targetDocument = value;
        }
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The time-out for script execution.")
    ]
    public System.Nullable<System.TimeSpan> ScriptTimeout
    {
        get
        {
            return this.scriptTimeout;
        }

        set
        {
            this.scriptTimeout = value;
        }
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The background region.")
    ]
    public XRect2 BackgroundRegion
    {
        get
        {
            return this.backgroundRegion;
        }

        set
        {
            this.backgroundRegion = value;
        }
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The clip region.")
    ]
    public XRect2 ClipRegion
    {
        get
        {
            return this.clipRegion;
        }

        set
        {
            this.clipRegion = value;
        }
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to reset regions to frame bounds before importing a frame.")
    ]
    public bool ResetRegions
    {
        get
        {
            return this.resetRegions;
        }

        set
        {
            this.resetRegions = value;
        }
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The content alignment.")
    ]
    public System.Nullable<ConvertFlags> ContentAlignment
    {
        get
        {
            return this.contentAlignment;
        }

        set
        {
            this.contentAlignment = value;
        }
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The content scale mode.")
    ]
    public System.Nullable<ConvertMode> ContentScaleMode
    {
        get
        {
            return this.contentScaleMode;
        }

        set
        {
            this.contentScaleMode = value;
        }
    }

    [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The parameters for initializing the SWF machine.")
    ]
    public StageSettings SwfParameters
    {
        get
        {
            return this.swfParameters;
        }

        set
        {
            this.swfParameters = value;
        }
    }

    /// <summary>
    /// Reads the region through its builder as left, bottom, width and height, so the rectangle's X
    /// and Y are the lower-left corner. A null region yields null.
    /// </summary>
    private static Rectangle2 ToBounds(XRect2 region)
    {
        if (region == null)
        {
            return null;
        }

        PathCursor cursor = region.ToBuilder();
        return new Rectangle2(cursor.GetLeft(), cursor.GetBottom(), cursor.GetWidth(), cursor.GetHeight());
    }

    /// <summary>
    /// Inverse of ToBounds. A new region is built on every call, so the background and clip regions
    /// reset from the same bounds never share one instance.
    /// </summary>
    private static XRect2 ToRegion(Rectangle2 bounds)
    {
        if (bounds == null)
        {
            return null;
        }

        XRect2 region = new XRect2();
        region.SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        return region;
    }

    [
        System.ComponentModel.Category("Operation")
    ]
    public void Import(string path)
    {
        // The loader reports failure through the out error rather than by throwing. Any non-null
        // error is raised as IGException and nothing is imported.
        string error;
        ScriptDocument document = ScriptDocument.Open(path, out error);
        if (error != null)
        {
            throw IGException.Create(error);
        }

        this.Import(document);
    }

    [
        System.ComponentModel.Category("Operation")
    ]
    public void Import(System.IO.Stream stream, string name)
    {
        // Same error handling as the path overload; the name is only passed to the loader.
        string error;
        ScriptDocument document = ScriptDocument.Load(stream, name, out error);
        if (error != null)
        {
            throw IGException.Create(error);
        }

        this.Import(document);
    }

    private void Import(ScriptDocument document)
    {
        // Defaults: index -1, the default object kind, and no stream, target, rectangle or
        // transform. ImportFrame therefore takes placement from TargetDocument and may apply
        // display-scale compensation.
        this.Import(document, -1, ObjectKind2.Default, null, null, null, null, default(RenderFlags));
    }

    internal void Import(ScriptDocument document, int index, ObjectKind2 kind, StreamObject stream, IndirectObject target, XRect2 rect, AffineTransform transform, RenderFlags flags)
    {
        ProcessingInfo info;
        CancelArgs args;
        IndirectObject result;
        bool started;
        Rectangle2 bounds;
        System.Nullable<long> frameIndex;
        ProcessedObjectEventArgs processed;

        // The state wraps this operation and the document, and supplies layout, visibility and
        // series options for every pass of the loop.
        ChartHost.ChartRenderState state = new ChartHost.ChartRenderState(this, document);
        info = this.BeginMultiFrame(ref state);
        started = false;
        while (true)
        {
            // Regions are reset before handlers see the pass, so OnProcessing handlers read
            // layout-sized regions.
            if (this.resetRegions)
            {
                bounds = state.GetLayout().GetBounds();
                this.backgroundRegion = ChartHost.ToRegion(bounds);
                this.clipRegion = ChartHost.ToRegion(bounds);
            }

            args = new CancelArgs(null, info);
            // Handlers run before the index is checked and may cancel the pass or change the info,
            // including its frame index.
            this.OnProcessing(args);
            frameIndex = info.FrameIndex;
            // Loop exit: each later pass is built with a null index, so the loop continues only
            // while the index has a value after OnProcessing returns.
            if (!frameIndex.HasValue)
            {
                break;
            }

            // A cancelled pass renders nothing and raises no OnProcessed, but the loop still moves
            // on to build the next pass.
            if (!args.Cancel)
            {
                // A cancelled first pass defers applying the stage settings until a later pass is
                // accepted, but it always happens before any frame renders.
                if (!started)
                {
                    started = true;
                    if (this.swfParameters != null)
                    {
                        this.swfParameters.ApplyTo(state.GetLayout());
                    }
                }

                result = null;
                frameIndex = info.FrameIndex;
                // A frame that is not visible at the index is skipped but still raises
                // OnProcessed, with a null result and success false.
                if (state.IsVisibleAt(frameIndex.Value))
                {
                    result = this.ImportFrame(ref state, info, index, kind, stream, target, rect, transform, flags);
                }

                processed = new ProcessedObjectEventArgs(result, result != null);
                // The Tag a handler put on the OnProcessing args comes back as UserData, so
                // handlers can pair the two events of one pass.
                processed.UserData = args.Tag;
                this.OnProcessed(processed);
            }

            // The next pass is a MultiFrameImage event with the index cleared and the frame count kept.
            ProcessingInfo current = info;
            OperationSource source = OperationSource.MultiFrameImage;
            frameIndex = default(System.Nullable<long>);
            info = current.CloneForEvent(source, frameIndex, info.FrameCount, false);
        }
    }

    /// <summary>
    /// Frame indexes here start at 1. For example, a document with 10 layers yields index 1 and
    /// count 10. Location and size are copied from the layout bounds once and are not updated by
    /// later passes.
    /// </summary>
    private ProcessingInfo BeginMultiFrame(ref ChartHost.ChartRenderState state)
    {
        ProcessingInfo info = new ProcessingInfo(OperationSource.MultiFrameImage);
        info.SetFrameIndex(new System.Nullable<long>(1L));
        ScriptDocument document = state.GetModel();
        info.SetFrameCount(new System.Nullable<long>(document.GetLayerCount()));
        // The rate is the float returned by ToFloat on the document's GetStringPool result,
        // widened to double.
        info.SetFramesPerSecond(new System.Nullable<double>((double)document.GetStringPool().ToFloat()));
        Rectangle2 bounds = state.GetLayout().GetBounds();
        info.SetLocationX(new System.Nullable<double>(bounds.X));
        info.SetLocationY(new System.Nullable<double>(bounds.Y));
        info.SetWidth(new System.Nullable<double>(bounds.Width));
        info.SetHeight(new System.Nullable<double>(bounds.Height));
        return info;
    }

    /// <summary>
    /// Returns the created object, or null when the frame is cancelled or RenderSeries produces
    /// nothing. OnProcessed is raised only for a frame that was not cancelled.
    /// </summary>
    private IndirectObject ImportFrame(ref ChartHost.ChartRenderState state, ProcessingInfo info, int index, ObjectKind2 kind, StreamObject stream, IndirectObject target, XRect2 rect, AffineTransform transform, RenderFlags flags)
    {
        AffineMatrix3 matrix;
        ArrayAtom values;
        double[] elements;
        IndirectObject result;
        CancelArgs args;
        double scaleX, scaleY;
        // This second reset overwrites any region a handler set during the outer pass. Handlers of
        // the ImageFrame event below see the reset regions and can still change them.
        if (this.resetRegions)
        {
            Rectangle2 bounds = state.GetLayout().GetBounds();
            this.backgroundRegion = ChartHost.ToRegion(bounds);
            this.clipRegion = ChartHost.ToRegion(bounds);
        }

        result = null;

        // The frame info wraps the pass info with source ImageFrame, so handlers can tell the two
        // events apart.
        info = new ProcessingInfo(OperationSource.ImageFrame, info);

        info.SetHandled(false);
        // The background colour property is the state's selected range passed through
        // ImageGlueHelpers.FormatRectangle.
        info.SetBackgroundColor(ImageGlueHelpers.FormatRectangle(state.GetSelectedRange()));
        args = new CancelArgs(null, info);
        this.OnProcessing(args);
        if (!args.Cancel)
        {
            // Checked only after the ImageFrame handlers, so a handler may still assign
            // TargetDocument in time.
            if (this.targetDocument == null)
            {
                throw new System.NullReferenceException(ManifestStrings.ResolveString(-42391547));
            }

            ProcessedObjectEventArgs processed;
            try
            {
                // The series options hold this frame's info only for this render; the finally
                // block clears them even if rendering throws.
                state.SetSeriesOptions(info);
                if (rect == null)
                {
                    // With no rectangle, the document's draw rectangle and default transformation
                    // are used, and they replace any transform the caller passed.
                    rect = this.targetDocument.DrawRectangle;
                    transform = this.targetDocument.DefaultTransformation;
                }

                PathCursor cursor;
                ScaleInfo scale;
                scale = default(ScaleInfo);

                matrix = null;
                // Compensation applies only to a plain import with no stream, no target object and
                // the default kind.
                if (stream == null && target == null && kind == ObjectKind2.Default)
                {
                    cursor = rect.ToBuilder();
                    // ComputeDisplayScale derives scaleX and scaleY from the rectangle's size.
                    // When it returns false, the rectangle and transform are used unchanged.
                    if (NullableHelper.ComputeDisplayScale(cursor.GetWidth(), cursor.GetHeight(), out scaleX, out scaleY))
                    {
                        if (transform == null)
                        {
                            // Example: left 50, bottom 100, size 200 by 100, scale 2. This gives
                            // matrix (0.5, 0, 0, 0.5, 50, 100), and the rectangle below becomes 0,
                            // 0, 400, 200. The corner (400, 200) then maps back to (250, 200), the
                            // original top-right.
                            matrix = new AffineMatrix3(1 / scaleX, 0.0, 0.0, 1 / scaleY, cursor.GetLeft(), cursor.GetBottom());
                        }
                        else
                        {
                            elements = transform.Values;
                            // A given transform is copied, moved to the rectangle's corner and
                            // scaled down. It is kept only if IsRotated reports rotation;
                            // otherwise the original rectangle and transform are used.
                            matrix = new AffineMatrix3(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                            matrix.SetOffset(cursor.GetLeft(), cursor.GetBottom());
                            matrix.Scale(1 / scaleX, 1 / scaleY);
                            if (!matrix.IsRotated())
                            {
                                matrix = null;
                            }
                        }

                        if (matrix != null)
                        {
                            // Rendering then happens in an enlarged, origin-based rectangle with
                            // no transform. The matrix is written onto the result afterwards to
                            // map it back into place.
                            transform = null;
                            rect = new XRect2();
                            rect.SetBounds(0.0, 0.0, scaleX * cursor.GetWidth(), scaleY * cursor.GetHeight());
                            scale.Enabled = true;
                            scale.ScaleX = scaleX;
                            scale.ScaleY = scaleY;
                            // The negated corner lets the state shift coordinates into the
                            // origin-based rectangle.
                            scale.OffsetX = -cursor.GetLeft();
                            scale.OffsetY = -cursor.GetBottom();
                        }
                    }
                }

                // The scale info is passed by ref and stays disabled unless a matrix was kept.
                result = state.RenderSeries(this.targetDocument, ChartHost.ToBounds(this.backgroundRegion), ChartHost.ToBounds(this.clipRegion), index, kind, stream, target, rect, transform, flags, ref scale);
                if (result != null && matrix != null)
                {
                    // The six values are stored as an array in the result's dictionary, in M11,
                    // M12, M21, M22, OffsetX, OffsetY order. This relies on the result's content
                    // being a DictAtom.
                    values = new ArrayAtom();
                    values.Append(matrix.M11);
                    values.Append(matrix.M12);
                    values.Append(matrix.M21);
                    values.Append(matrix.M22);
                    values.Append(matrix.OffsetX);
                    values.Append(matrix.OffsetY);
                    ((DictAtom)result.Content)[ManifestStrings.ResolveString(-42045357)] = values;
                }
            }
            finally
            {
                state.SetSeriesOptions(null);
            }

            // Unlike the pass event, this one carries no object, only whether rendering produced a
            // result.
            processed = new ProcessedObjectEventArgs(null, result != null);
            processed.UserData = args.Tag;
            this.OnProcessed(processed);
        }

        return result;
    }
}
