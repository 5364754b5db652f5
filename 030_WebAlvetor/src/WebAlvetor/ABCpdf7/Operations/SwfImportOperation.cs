/*
 * Imports the frames of a Flash movie into a Doc, one frame at a time. The public Import methods
 * load the movie and throw a PDFException when loading reports an error. They then drive a loop
 * that raises a per-frame event, stops once the frame info has no frame number, advances the Flash
 * machine and calls RenderFrame. RenderFrame raises its own image-frame events and may fold the
 * target rect and transform into a Matrix entry on the result. It then delegates to the nested
 * RenderData, which converts settings and objects to the ABCpdf8 side, renders through a shared
 * core, and maps the result back into the Doc by object ID. Settings are plain fields read both by
 * the loop and by the nested Operation adapter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Operations
{
    [Category("Component"), Description("Operation to import frames in a Flash movie.")]
    internal sealed class SwfImportOperation : Operation
    {
        #region Lifecycle

        [Category("Settings"), Description("SwfImportOperation constructor.")]
        public SwfImportOperation()
        {
            // Defaults: the regions are reset to the stage bounds before every frame, and content
            // uses ExactFit scaling unless changed.
            _resetRegions = true;
            _contentScaleMode = WebAlvetor.ABCpdf7.ContentScaleMode.ExactFit;
        }

        [Category("Settings"), Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only managed references are held here, so nothing needs to be released on the
                // finalizer path.
                _doc = null;
                _backgroundRegion = null;
                _clipRegion = null;
                _regionRect = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Accessors

        [Category("Settings"), Description("The target PDF Document.")]
        public Doc Doc
        {
            get
            {
                return _doc;
            }
            set
            {
                _doc = value;
            }
        }

        [Category("Settings"), Description("The time-out for script execution.")]
        public TimeSpan? Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }

        [Category("Settings"), Description("The background region.")]
        public XRect BackgroundRegion
        {
            get
            {
                return _backgroundRegion;
            }
            set
            {
                _backgroundRegion = value;
            }
        }

        [Category("Settings"), Description("The clip region.")]
        public XRect ClipRegion
        {
            get
            {
                return _clipRegion;
            }
            set
            {
                _clipRegion = value;
            }
        }

        [Category("Settings"), Description("Whether to reset regions to frame bounds before importing a frame.")]
        public bool ResetRegions
        {
            get
            {
                return _resetRegions;
            }
            set
            {
                _resetRegions = value;
            }
        }

        [Category("Settings"), Description("The content alignment.")]
        public ContentAlign? ContentAlign
        {
            get
            {
                return _contentAlign;
            }
            set
            {
                _contentAlign = value;
            }
        }

        [Category("Settings"), Description("The content scale mode.")]
        public ContentScaleMode? ContentScaleMode
        {
            get
            {
                return _contentScaleMode;
            }
            set
            {
                _contentScaleMode = value;
            }
        }

        [Category("Settings"), Description("The parameters for initializing the SWF machine.")]
        public SwfParameters Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Maps an XRect to an engine rectangle anchored at its left and bottom edges. For example,
        /// left 10, bottom 20, width 100, height 50 gives RectD(10, 20, 100, 50). A null rect maps
        /// to null.
        /// </summary>
        private static FlashEngine.RectD ToRectD(XRect rect)
        {
            if (rect == null) { return null; }

            DirectRect direct = rect.DirectRect;
            return new FlashEngine.RectD(direct.Left, direct.Bottom, direct.Width, direct.Height);
        }

        private static XRect ToXRect(FlashEngine.RectD rect)
        {
            // A null engine rectangle maps to null, so an unset stage bound gives an unset region.
            if (rect == null) { return null; }

            XRect xrect = new XRect();
            // SetRect takes an origin plus a size, which matches the X, Y, Width and Height fields
            // one for one.
            xrect.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
            return xrect;
        }

        private static string ToXColorString(Color? color)
        {
            if (color == null) { return null; }

            // The alpha is copied separately from Color, so that the string carries the colour's
            // transparency.
            XColor xColor = new XColor();
            xColor.Color = (Color)color;
            xColor.Alpha = ((Color)color).A;

            string value = xColor.String;
            // The XColor is disposed once its string has been read; only the string leaves this
            // method.
            xColor.Dispose();

            return value;
        }
        #endregion

        #region Implementation

        [Category("Operation"), Description("Import Flash movie frames")]
        public void Import(string path)
        {
            string error;
            FlashEngine.SwfMovie movie = FlashEngine.SwfMovie.FromFile(path, out error);
            // Loading reports failure through the out parameter rather than by throwing, so a
            // non-null error is turned into an exception here.
            if (error != null) { throw PDFException.Create(error); }

            Import(movie);
        }

        [Category("Operation"), Description("Import Flash movie frames")]
        public void Import(Stream stream, string url)
        {
            string error;
            FlashEngine.SwfMovie movie = FlashEngine.SwfMovie.FromStream(stream, url, out error);
            if (error != null) { throw PDFException.Create(error); }

            Import(movie);
        }

        private void Import(FlashEngine.SwfMovie movie)
        {
            // Page ID -1 and null stream, dictionary, rect and transform mean that the frame
            // renders against the Doc's current Rect and Transform. This stream type code,
            // together with the nulls, is what makes RenderFrame eligible for its matrix shortcut.
            Import(movie, -1, 0x66786f62, null, null, null, null, SwfImportOptions.None);
        }

        private void Import(FlashEngine.SwfMovie movie, int pageId, int streamTypeCode, StreamObject streamObj, IndirectObject dictObj, XRect rect, XTransform transform, SwfImportOptions options)
        {
            // One RenderData serves every frame. It owns the Flash machine and the per-Doc
            // renderer cache.
            RenderData render = new RenderData(this, movie);

            // Initialize common info template
            ProcessingInfo info = CreateProcessingInfo(ref render);
            // Ensures that the parameters are applied once only, on the first frame that is not
            // cancelled.
            bool parameterized = false;

            // For each frame
            while (true)
            {
                // Reset regions
                if (_resetRegions)
                {
                    FlashEngine.RectD frameBounds = render.Machine.StageBounds;
                    _backgroundRegion = ToXRect(frameBounds);
                    _clipRegion = ToXRect(frameBounds);
                }

                // Fire OnProcessingObject event for an image frame
                ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(null, info);

                // A handler can cancel this frame or set a Tag. The Tag is copied to the matching
                // processed event.
                this.OnProcessingObject(args);

                // Stop if all frames have been imported
                if (info.FrameNumber == null) { break; }

                // A cancelled frame is neither rendered nor reported as processed, but the loop
                // still moves on to the next frame info.
                if (!args.Cancel)
                {
                    if (!parameterized)
                    {
                        parameterized = true;

                        if (_parameters != null)
                        {
                            _parameters.ApplyTo(render.Machine);
                        }
                    }

                    IndirectObject obj = null;
                    // Advances the machine to this frame number. When it returns false, nothing is
                    // rendered and the processed event reports failure with a null object.
                    if (render.AdvanceMachine((long)info.FrameNumber))
                    {
                        obj = RenderFrame(ref render, info, pageId, streamTypeCode, streamObj, dictObj, rect, transform, options);
                    }

                    ProcessedObjectEventArgs processedArgs = new ProcessedObjectEventArgs(obj, obj != null);
                    processedArgs.Tag = args.Tag;
                    this.OnProcessedObject(processedArgs);
                }

                // Builds the next frame's info from the current one, keeping the frame count. The
                // loop only ends when this yields info without a frame number.
                info = info.CloneForFrame(ProcessingSourceType.MultiFrameImage, null, info.FrameCount, false);
            }
        }

        private ProcessingInfo CreateProcessingInfo(ref RenderData render)
        {
            // Template values: frame 1, the movie's frame count and rate, and the stage bounds as
            // position and size.
            ProcessingInfo info = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
            info.SetFrameNumber(1);

            FlashEngine.SwfMovie movie = render.Movie;
            info.SetFrameCount(movie.FrameCount);
            info.SetFrameRate(movie.FrameRate.Float);

            FlashEngine.RectD frameBounds = render.Machine.StageBounds;
            info.SetX(frameBounds.X);
            info.SetY(frameBounds.Y);
            info.SetWidth(frameBounds.Width);
            info.SetHeight(frameBounds.Height);

            return info;
        }

        private IndirectObject RenderFrame(ref RenderData render, ProcessingInfo info, int pageId, int streamTypeCode, StreamObject streamObj, IndirectObject dictObj, XRect rect, XTransform xTransform, SwfImportOptions options)
        {
            // Reset regions
            if (_resetRegions)
            {
                // Reading the stage bounds here happens after AdvanceMachine, so the regions match
                // the frame being rendered.
                FlashEngine.RectD frameBounds = render.Machine.StageBounds;
                _backgroundRegion = ToXRect(frameBounds);
                _clipRegion = ToXRect(frameBounds);
            }

            IndirectObject obj = null;

            // Fire OnProcessingObject event
            info = new ProcessingInfo(ProcessingSourceType.ImageFrame, info);
            // The image-frame info starts unhandled and carries the core's background colour as an
            // XColor string, or null when there is none.
            info.SetHandled(false);
            info.SetBackgroundColor(ToXColorString(render.BackgroundColor));

            ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(null, info);
            // This is a second, nested event for the image itself. Cancelling it skips rendering,
            // and the method returns null.
            this.OnProcessingObject(args);

            if (!args.Cancel)
            {
                // Doc is only required when a frame is actually rendered, so an operation whose
                // frames are all cancelled never throws here.
                if (_doc == null) { throw new NullReferenceException("SwfImportOperation.Doc was null."); }

                FlashEngine.RectD backgroundRegion = ToRectD(_backgroundRegion);
                FlashEngine.RectD clipRegion = ToRectD(_clipRegion);

                // Render
                try
                {
                    // The core builds its event info from this template during the render. The
                    // finally block clears it, even when rendering throws.
                    render.InfoTemplate = info;

                    // With no explicit rect, the frame is placed using the Doc's current Rect and
                    // Transform.
                    if (rect == null)
                    {
                        rect = _doc.Rect;
                        xTransform = _doc.Transform;
                    }

                    SwfPreRenderData data = new SwfPreRenderData();
                    FlashEngine.MatrixD transform = null;

                    // Optimization: Simple image draw and scale
                    if (streamObj == null &&
                        dictObj == null &&
                        streamTypeCode == 0x66786f62)
                    {
                        // The shortcut applies only to a standalone render with this stream type
                        // code. Placement then moves into a Matrix entry on the result instead of
                        // going through rect and transform.
                        DirectRect directRect = rect.DirectRect;
                        double scaleX, scaleY;
                        // When GetScale returns false, the transform stays null and the normal
                        // rect and transform path is used.
                        if (SwfUtils.GetScale(directRect.Width, directRect.Height, out scaleX, out scaleY))
                        {
                            if (xTransform == null)
                            {
                                // Example: left 100, bottom 200, width 300, height 150 and scale 2
                                // and 2 give the matrix (0.5, 0, 0, 0.5, 100, 200). The content
                                // rendered at 600 by 300 maps back onto the 300 by 150 rect.
                                transform = new FlashEngine.MatrixD(1.0 / scaleX, 0.0, 0.0, 1.0 / scaleY, directRect.Left, directRect.Bottom);
                            }
                            else
                            {
                                // The Doc's transform is combined with the rect offset and the
                                // inverse scale.
                                double[] elements = xTransform.Elements;
                                transform = new FlashEngine.MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                                transform.Translate(directRect.Left, directRect.Bottom);
                                transform.Scale(1.0 / scaleX, 1.0 / scaleY);
                                // If the combined matrix cannot be inverted, the shortcut is
                                // dropped and rendering falls back to the original rect and
                                // transform.
                                if (!transform.IsInvertible)
                                {
                                    transform = null;
                                }
                            }

                            if (transform != null)
                            {
                                // The transform is now inside the matrix, so it is cleared. The
                                // rect becomes an origin-based box at the scaled size, and the
                                // pre-render data tells the core the scale and the offset it
                                // undoes.
                                xTransform = null;
                                rect = new XRect();
                                rect.SetRect(0.0, 0.0, scaleX * directRect.Width, scaleY * directRect.Height);

                                data.HasTransform = true;
                                data.ScaleX = scaleX;
                                data.ScaleY = scaleY;
                                data.TranslateX = -directRect.Left;
                                data.TranslateY = -directRect.Bottom;
                            }
                        }
                    }

                    // Returns the new object in this Doc's soup, or null when the core produced
                    // nothing.
                    obj = render.Render(
                        _doc,
                        backgroundRegion,
                        clipRegion,
                        pageId,
                        streamTypeCode,
                        streamObj,
                        dictObj,
                        rect,
                        xTransform,
                        options,
                        ref data);

                    // The Matrix is written only when the shortcut was taken and an object exists.
                    // Its six numbers go in the order 00, 01, 10, 11, 20, 21, and the object's
                    // atom is treated as a dictionary.
                    if (obj != null && transform != null)
                    {
                        ArrayAtom matrix = new ArrayAtom();
                        matrix.Add(transform.Matrix00);
                        matrix.Add(transform.Matrix01);
                        matrix.Add(transform.Matrix10);
                        matrix.Add(transform.Matrix11);
                        matrix.Add(transform.Matrix20);
                        matrix.Add(transform.Matrix21);

                        ((DictAtom)obj.Atom)["Matrix"] = matrix;
                    }
                }
                finally
                {
                    render.InfoTemplate = null;
                }

                // The processed event reports success as obj being non-null and reuses the Tag
                // from the image-frame processing event.
                ProcessedObjectEventArgs argsImage = new ProcessedObjectEventArgs(null, obj != null);
                argsImage.Tag = args.Tag;
                this.OnProcessedObject(argsImage);
            }

            return obj;
        }
        #endregion

        #region Data

        private Doc _doc;
        private TimeSpan? _timeout;
        private XRect _backgroundRegion;
        private XRect _clipRegion;
        private bool _resetRegions;
        private XRect _regionRect;
        private ContentAlign? _contentAlign;
        private ContentScaleMode? _contentScaleMode;
        private SwfParameters _parameters;
        private Color? _defaultBackgroundColor = null;
        #endregion

        /// <summary>
        /// Wraps the shared render core and a per-Doc cache of renderers. Helpers take it by ref,
        /// so they all work on the single instance created in Import.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct RenderData
        {
            #region Types

            /// <summary>
            /// Adapts an ABCpdf7 ProcessingInfo to the ABCpdf8 interface the core expects,
            /// forwarding each setter to the wrapped info. IsNull reports whether any info is
            /// wrapped.
            /// </summary>
            private struct ProcessingInfoImpl : WebAlvetor.ABCpdf8.Internal.IProcessingInfo
            {
                #region Constructors

                public ProcessingInfoImpl(ProcessingInfo info)
                {
                    this.Info = info;
                }

                #endregion

                public readonly ProcessingInfo Info;

                #region IProcessingInfo implementation

                public bool IsNull
                {
                    get
                    {
                        return this.Info == null;
                    }
                }

                public void SetX(double? v)
                {
                    this.Info.SetX(v);
                }

                public void SetY(double? v)
                {
                    this.Info.SetY(v);
                }

                public void SetWidth(double? v)
                {
                    this.Info.SetWidth(v);
                }

                public void SetHeight(double? v)
                {
                    this.Info.SetHeight(v);
                }

                public void SetBackgroundColor(string v)
                {
                    this.Info.SetBackgroundColor(v);
                }

                #endregion
            }

            /// <summary>
            /// Gives the render core read access to the outer operation's settings and routes the
            /// core's events to the outer operation's events.
            /// </summary>
            private struct Operation : WebAlvetor.ABCpdf8.Internal.IOperation<ProcessingInfoImpl>
            {
                #region Constructors

                public Operation(SwfImportOperation operation)
                {
                    _operation = operation;
                }

                #endregion

                private SwfImportOperation _operation;

                #region IOperation implementation

                public bool HasTimeout
                {
                    get
                    {
                        return _operation._timeout != null;
                    }
                }

                public TimeSpan TimeoutValue
                {
                    get
                    {
                        // Meaningful only when HasTimeout is true. Casting a null nullable throws
                        // InvalidOperationException.
                        return (TimeSpan)_operation._timeout;
                    }
                }

                public bool HasContentScaleMode
                {
                    get
                    {
                        return _operation._contentScaleMode != null;
                    }
                }

                public FlashEngine.SwfData.ScaleMode ContentScaleModeValue
                {
                    get
                    {
                        // Like ContentAlignValue, this is valid only when the matching Has
                        // property is true, and it relies on the two enums sharing values.
                        return (FlashEngine.SwfData.ScaleMode)_operation._contentScaleMode;
                    }
                }

                public bool HasContentAlign
                {
                    get
                    {
                        return _operation._contentAlign != null;
                    }
                }

                public FlashEngine.SwfData.StageAlign ContentAlignValue
                {
                    get
                    {
                        return (FlashEngine.SwfData.StageAlign)_operation._contentAlign;
                    }
                }

                public Color? DefaultBackgroundColor
                {
                    get
                    {
                        return _operation._defaultBackgroundColor;
                    }
                }

                /// <summary>
                /// With no region rect, this returns false and all four outputs are zero. Otherwise
                /// it reports the rect's left, top, width and height.
                /// </summary>
                public bool GetRegion(out double left, out double top, out double width, out double height)
                {
                    if (_operation._regionRect == null)
                    {
                        left = 0.0;
                        top = 0.0;
                        width = 0.0;
                        height = 0.0;
                        return false;
                    }
                    else
                    {
                        DirectRect rect = _operation._regionRect.DirectRect;

                        left = rect.Left;
                        top = rect.Top;
                        width = rect.Width;
                        height = rect.Height;
                        return true;
                    }
                }

                /// <summary>
                /// The ABCpdf8 object is mapped back to this Doc's object with the same ID, so
                /// handlers see objects of the Doc they supplied. The handler's Tag is returned to
                /// the core for the matching processed call.
                /// </summary>
                public object OnProcessingObject(WebAlvetor.ABCpdf8.Objects.IndirectObject obj, ProcessingInfoImpl info)
                {
                    ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(
                        obj == null ? null : _operation.Doc.ObjectSoup[obj.ID],
                        info.Info);
                    _operation.OnProcessingObject(args);
                    return args.Tag;
                }

                public void OnProcessedObject(WebAlvetor.ABCpdf8.Objects.IndirectObject obj, bool successful, object tag)
                {
                    ProcessedObjectEventArgs args = new ProcessedObjectEventArgs(
                        obj == null ? null : _operation.Doc.ObjectSoup[obj.ID],
                        successful);

                    args.Tag = tag;
                    _operation.OnProcessedObject(args);
                }

                public ProcessingInfoImpl NewProcessingInfo(WebAlvetor.ABCpdf8.Operations.ProcessingSourceType sourceType, ProcessingInfoImpl info)
                {
                    // The new info is derived from the given one when present, or started fresh
                    // otherwise. The source type is cast between the two enum types by value.
                    return new ProcessingInfoImpl(info.Info == null ? new ProcessingInfo((ProcessingSourceType)sourceType) : new ProcessingInfo((ProcessingSourceType)sourceType, info.Info));
                }
                #endregion
            }

            #endregion

            #region Lifecycle

            public RenderData(SwfImportOperation operation, FlashEngine.SwfMovie movie)
            {
                // Renderers are cached per target Doc for the life of this RenderData, so repeated
                // frames into one Doc reuse a renderer.
                _core = new WebAlvetor.ABCpdf8.Internal.SwfRenderCore<ProcessingInfoImpl, Operation>(new Operation(operation), movie);
                _rendererList = new FlashEngine.KeyValueList<Doc, FlashEngine.SwfPdfRenderer>();
            }

            #endregion

            #region Accessors

            public FlashEngine.SwfMovie Movie
            {
                get
                {
                    return _core.Movie;
                }
            }

            public FlashEngine.SwfMachine Machine
            {
                get
                {
                    return _core.Machine;
                }
            }

            public ProcessingInfo InfoTemplate
            {
                get
                {
                    return _core.InfoTemplate.Info;
                }
                set
                {
                    _core.InfoTemplate = new ProcessingInfoImpl(value);
                }
            }

            public Color? BackgroundColor
            {
                get
                {
                    return _core.BackgroundColor;
                }
            }

            public bool AdvanceMachine(long elapsedFrameCount)
            {
                return _core.AdvanceMachine(elapsedFrameCount);
            }

            #endregion

            #region Implementation

            public IndirectObject Render(Doc doc, FlashEngine.RectD backgroundRegion, FlashEngine.RectD clipRegion, int pageId, int streamTypeCode, StreamObject streamObj, IndirectObject dictObj, XRect rect, XTransform xTransform, SwfImportOptions options, ref SwfPreRenderData data)
            {
                WebAlvetor.ABCpdf8.XRect newRect = null;
                if (rect != null)
                {
                    newRect = new WebAlvetor.ABCpdf8.XRect();
                    DirectRect drect = rect.DirectRect;
                    // SetSides takes left, bottom, right and top, rebuilding the same rectangle on
                    // the ABCpdf8 side.
                    newRect.SetSides(drect.Left, drect.Bottom, drect.Right, drect.Top);
                }

                WebAlvetor.ABCpdf8.XTransform newTransform = null;
                if (xTransform != null)
                {
                    newTransform = new WebAlvetor.ABCpdf8.XTransform();
                    newTransform.Elements = xTransform.Elements;
                }

                ReincarnatedDoc xrdoc = null;
                FlashEngine.SwfPdfRenderer renderer = null;

                try
                {
                    // A fresh ReincarnatedDoc is built from the Doc's internal mDoc on every call
                    // and disposed before returning.
                    xrdoc = new ReincarnatedDoc();
                    xrdoc.Reincarnate(doc.mDoc);

                    int index = _rendererList.IndexOfKey(doc);
                    if (index >= 0)
                    {
                        // A cached renderer is rebound to this call's ReincarnatedDoc, because the
                        // previous one has already been disposed.
                        renderer = _rendererList[index].Value;
                        renderer.SetDoc(xrdoc);
                    }
                    else
                    {
                        renderer = new FlashEngine.SwfPdfRenderer(xrdoc, true);
                        _rendererList.Add(doc, renderer);
                    }

                    // Objects are looked up by ID in the reincarnated soup, which assumes IDs
                    // refer to the same objects on both sides.
                    WebAlvetor.ABCpdf8.Objects.StreamObject newStreamObj = streamObj == null ? null : (WebAlvetor.ABCpdf8.Objects.StreamObject)xrdoc.ObjectSoup[streamObj.ID];
                    WebAlvetor.ABCpdf8.Objects.IndirectObject newDictObj = dictObj == null ? null : xrdoc.ObjectSoup[dictObj.ID];

                    WebAlvetor.ABCpdf8.Objects.IndirectObject outputObj = _core.Render(
                        xrdoc,
                        renderer,
                        backgroundRegion,
                        clipRegion,
                        pageId,
                        streamTypeCode,
                        newStreamObj,
                        newDictObj,
                        newRect,
                        newTransform,
                        options,
                        ref data);

                    // The core's output is mapped back by ID into the original Doc's soup.
                    return outputObj == null ? null : doc.ObjectSoup[outputObj.ID];
                }
                finally
                {
                    if (renderer != null)
                    {
                        // Unbinds the cached renderer before the ReincarnatedDoc is disposed, so
                        // the cache keeps no reference to a disposed document.
                        renderer.SetDoc(null);
                    }

                    if (xrdoc != null)
                    {
                        xrdoc.Dispose();
                    }

                    // Keeps the Doc reachable until the ReincarnatedDoc built from its internals
                    // has been disposed.
                    GC.KeepAlive(doc);
                }
            }
            #endregion

            #region Data

            private WebAlvetor.ABCpdf8.Internal.SwfRenderCore<ProcessingInfoImpl, Operation> _core;
            private FlashEngine.KeyValueList<Doc, FlashEngine.SwfPdfRenderer> _rendererList;
            #endregion
        }
    }
}
