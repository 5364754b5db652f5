/*
 * Static helpers that render a page document to an output stream, import a script into a document,
 * and feed .NET values into a script context. SaveImage renders pages through a ChartAxisMapper:
 * every page when a ZipEntryReader source is read or the path carries the embedded prefix,
 * otherwise the current page only. It then writes a header and a body, either plain or through
 * ZlibOutputStream followed by an Adler-32 trailer. ExportFrames loads a ScriptDocument and
 * imports it through a ChartHost whose events FrameContext handles, to set frame delays and record
 * the first multi-frame object. BuildDocument converts values recursively with ToExpression and
 * assigns them inside the target's context through BuildState.BuildRoot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal static class NullableHelper
{
    /// <summary>
    /// Figure out a scale factor based on the specified dpi.
    /// </summary>
    private static void ComputeResolutionScale(ChartAxisMapper.PageMetrics metrics, CursorState cursor, ref GlyphRunInfo info, out double scaleX, out double scaleY)
    {
        // info is cleared first, so only the brush size set below survives from this call.
        info = default(GlyphRunInfo);

        double dpiX = 0;
        double dpiY = 0;
        if (cursor != null)
        {
            dpiX = cursor.X;
            dpiY = cursor.Y;
            // Zero, negative, NaN and positive infinity all become 0, which means no resolution
            // was given for that axis.
            if (!(dpiX > double.Epsilon) || double.IsPositiveInfinity(dpiX)) dpiX = 0;
            if (!(dpiY > double.Epsilon) || double.IsPositiveInfinity(dpiY)) dpiY = 0;
        }
        // Device-unit size of the largest page bounds. It is used unscaled whenever no usable
        // scale exists.
        int width = metrics.ToDeviceUnits(metrics.MaxWidth);
        int height = metrics.ToDeviceUnits(metrics.MaxHeight);

        // With no usable resolution on either axis, the brush keeps the device size and both
        // scales stay 1.
        if (!(dpiX > 0) && !(dpiY > 0))
        {
            info.Brush.Width = width;
            info.Brush.Height = height;
            scaleX = 1;
            scaleY = 1;
            return;
        }

        // A single given resolution is used for both axes, so X 150 with Y missing gives 150 for
        // both.
        if (!(dpiX > 0)) dpiX = dpiY;
        if (!(dpiY > 0)) dpiY = dpiX;

        // The scale is 5*dpi/(18*Resolution). For example, dpi 144 with Resolution 20 gives
        // 720/360 = 2, so a width of 300 becomes a brush width of 600. A Resolution of 0 yields
        // infinity or NaN, which falls back to scale 1.
        scaleX = 5*dpiX/(18*metrics.Resolution);
        if (double.IsInfinity(scaleX) || double.IsNaN(scaleX))
        {
            scaleX = 1;
            info.Brush.Width = width;
        }
        else
        {
            double j = System.Math.Round(scaleX*width);
            // A rounded width beyond int.MaxValue is clamped, and the scale is lowered to
            // int.MaxValue/width so that it still maps the device width exactly onto the brush
            // width.
            if (j <= int.MaxValue) info.Brush.Width = (int)j;
            else
            {
                info.Brush.Width = int.MaxValue;
                scaleX = int.MaxValue/(double)width;
            }
        }
        // The height follows the same rules as the width but independently, so the two scales can
        // differ.
        scaleY = 5*dpiY/(18*metrics.Resolution);
        if (double.IsInfinity(scaleY) || double.IsNaN(scaleY))
        {
            scaleY = 1;
            info.Brush.Height = height;
        }
        else
        {
            double htmp1 = System.Math.Round(scaleY*height);
            if (htmp1 <= int.MaxValue) info.Brush.Height = (int)htmp1;
            else
            {
                info.Brush.Height = int.MaxValue;
                scaleY = int.MaxValue/(double)height;
            }
        }
    }

    /// <summary>
    /// Writes each pending segment as a JumpRecord through the mapper, last one first, then empties
    /// the list; a null or empty list writes nothing. A single JumpRecord instance is reused, with
    /// only its segment changing between writes.
    /// </summary>
    private static void FlushSegments(ChartAxisMapper mapper, List<JumpRecord.ShortPair> segments)
    {
        if (segments != null && segments.Count > 0)
        {
            JumpRecord record = new JumpRecord();
            int x = segments.Count;
            do
            {
                --x;
                record.segment = segments[x];
                mapper.WriteObject(record, null);
            } while (x > 0);
            segments.Clear();
        }
    }

    /// <summary>
    /// Writes the rendered pages to output and reports failure through error. Most failures return
    /// early with error set, but a missing data stream or a short read throws. The mapper, file
    /// stream and data stream opened here are disposed in the outer finally.
    /// </summary>
    public static void SaveImage(Document2 document, System.IO.Stream output, string path, CursorState cursor, out string error)
    {
        ChartAxisMapper mapper = null;
        ZipEntryReader reader = null;

        // CurrentPage is read through unary plus. An id of 0, or an object that is not a PageRef,
        // reports an error and returns before anything is opened.
        int pageId = +document.CurrentPage;
        PageRef page = pageId == 0 ? null : document.IndirectObjectStore[pageId] as PageRef;
        if (page == null) { error = ManifestStrings.ResolveString(-42216798); return; }
        // Default format, which a format option in an embedded path can replace. It is finally
        // stored in info.Offset.Raw when no reader is used.
        ushort format = 64;

        // A path counts as embedded when its first 22 characters equal a resolved prefix string,
        // and an embedded path is never opened as a file. A path made of exactly that prefix is
        // embedded with no options.
        bool embedded = path != null && path.Length >= 22 && string.CompareOrdinal(path, 0, ManifestStrings.ResolveString(-42216822), 0, 22) == 0;
        if (embedded && path.Length > 22)
        {
            // The character right after the prefix must be NUL; any other character makes the path
            // an ordinary file name.
            if (path[22] != 0) embedded = false;
            else
            {
                // Walks NUL-separated options starting at index 23. An option whose first 9
                // characters match a resolved key and whose 10th character is ':' supplies the
                // format; any other option is skipped up to its NUL.
                int position = 23;
                do
                {
                    if (path.Length > position + 9
                        && string.CompareOrdinal(path, position, ManifestStrings.ResolveString(-42216809), 0, 9) == 0
                        && path[position + 9] == ':')
                    {
                        int start = position + 9 + 1;
                        position = path.IndexOf('\0', start);
                        ushort parsed;
                        // Parsing is invariant and allows a sign, so "+12" gives 12. A negative or
                        // oversized value fails and leaves format unchanged, and a later matching
                        // option overrides an earlier one.
                        if (ushort.TryParse(position < 0 ? path.Substring(start) : path.Substring(start, position - start), NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out parsed))
                            format = parsed;
                    }
                    else
                    {
                        position = path.IndexOf('\0', position);
                    }
                    // When no further NUL exists the walk ends; otherwise it resumes just after
                    // the NUL that was found.
                    if (position < 0) position = path.Length;
                    else position++;
                } while (position < path.Length);
            }
        }

        IDisposable disposable = null;
        System.IO.Stream data = null;
        System.IO.FileStream source = null;
        try
        {
            if (path != null && !embedded)
            {
                // Only a non-embedded path opens a file. A read error from ReadEntry returns at
                // once, and the finally block closes the stream.
                source = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                reader = new ZipEntryReader();
                error = reader.ReadEntry(source);
                if (error != null) return;
            }

            mapper = new ChartAxisMapper(page);
            if (cursor != null)
            {
                // Cursor settings reach the mapper before any page is resolved or rendered.
                mapper.SetInterpolationMode(cursor.Tint);
                mapper.SetFontIndex(cursor.Index);
                mapper.SetSkipImageDecode(cursor.IsActive);
            }
            GlyphRunInfo info = default(GlyphRunInfo);
            double scaleX = 1, scaleY = 1;
            List<JumpRecord.ShortPair> segments = null;
            ChartAxisMapper.ContentStream stream = new ChartAxisMapper.ContentStream();
            ChartAxisMapper.PageMetrics metrics = new ChartAxisMapper.PageMetrics();
            if (reader != null)
            {
                // With a reader, header info comes from the reader, and the object counter is its
                // extra flags plus 3, truncated to ushort.
                info = reader.GetHeader();
                mapper.SetObjectCounter((ushort)(reader.GetExtraFlags() + 3));
            }
            // Reader and embedded sources render every page in two passes. Otherwise the else
            // branch renders only the current page.
            if ((reader != null) || embedded)
            {
                // First pass: resolve the contents of pages 1 to PageCount. A missing page or a
                // resolve error returns, and the finally below still disposes whatever was already
                // resolved.
                ChartAxisMapper.PageSnapshot[] snapshots = new ChartAxisMapper.PageSnapshot[document.PageCount];
                try
                {
                    for (int index = 1; index <= snapshots.Length; index++)
                    {
                        page = document.GetPageByNumber(index);
                        if (page == null) { error = string.Format(ManifestStrings.ResolveString(-42216729), index); return; }
                        error = mapper.ResolveContents(page, out snapshots[index-1].contents, out snapshots[index-1].disposable);
                        if (error != null) return;
                        snapshots[index-1].document = page;
                        // Without a reader the metrics grow to cover every page, and each snapshot
                        // captures the metrics right after its own page was added.
                        if (reader == null)
                        {
                            metrics.IncludeBounds(page, null);
                            snapshots[index-1].CaptureState(metrics);
                        }
                    }
                    // The scale is computed once over all pages' bounds. Only this path collects
                    // segments for FlushSegments.
                    if (reader == null)
                    {
                        segments = new List<JumpRecord.ShortPair>();
                        metrics.ComputeScale();
                    }
                    // Second pass: each page's stream is written and reset just before the next
                    // page starts. The last page's stream is therefore still pending after the
                    // loop, where it is written.
                    for (int index = 1; index <= snapshots.Length; index++)
                    {
                        if (index > 1)
                        {
                            mapper.WriteStreamContent(stream, false, segments);
                            stream.Reset();
                        }
                        // Without a reader, the page's saved metrics state is restored. With one,
                        // bounds and scale are recomputed for this page alone.
                        if (reader == null) snapshots[index-1].RestoreState(metrics);
                        else
                        {
                            metrics.ResetBounds();
                            metrics.IncludeBounds(snapshots[index-1].document, null);
                            metrics.ComputeScale();
                        }
                        // With a reader the last argument is info.Weight plus the page number, so
                        // Weight 10 gives 11 for page 1; without a reader it is 0.
                        error = mapper.RenderPage(snapshots[index-1].document, snapshots[index-1].contents, metrics, stream, reader != null ? info.Weight + index : 0);
                        if (error != null) return;
                        if (reader == null)
                        {
                            // info.Offset.Raw serves as a marker here. A value of 0 means the
                            // resolution scale has not been computed yet, so it is computed from
                            // the first page and reused for the rest; the format overwrites the
                            // marker after rendering.
                            if (info.Offset.Raw == 0)
                            {
                                ComputeResolutionScale(metrics, cursor, ref info, out scaleX, out scaleY);
                                info.Offset.Raw = 1;
                            }
                            stream = mapper.ScaleStream(stream, scaleX, scaleY, true);
                            FlushSegments(mapper, segments);
                        }
                    }
                    // Keeps document reachable until every page has been rendered.
                    GC.KeepAlive(document);
                }
                finally
                {
                    // Snapshot disposables are released in reverse order on every exit, including
                    // early returns.
                    for (int index = snapshots.Length; --index >= 0; )
                        if (snapshots[index].disposable != null) snapshots[index].disposable.Dispose();
                }
            }
            else
            {
                try
                {
                    ContentStreamParserBase contents;
                    error = mapper.ResolveContents(page, out contents, out disposable);
                    if (error == null)
                    {
                        // Single-page path: bounds are limited by document.DrawRectangle, and the
                        // scale is computed once for this page.
                        metrics.IncludeBounds(page, document.DrawRectangle);
                        metrics.ComputeScale();
                        error = mapper.RenderPage(page, contents, metrics, stream, 0);
                    }
                    if (error == null)
                    {
                        ComputeResolutionScale(metrics, cursor, ref info, out scaleX, out scaleY);
                        stream = mapper.ScaleStream(stream, scaleX, scaleY, true);
                    }
                    GC.KeepAlive(document);
                }
                finally { if (disposable != null) disposable.Dispose(); }
                // The error is checked only after the contents' disposable has been released.
                if (error != null) return;
            }

            if (reader == null)
            {
                // A mapper that has no byte offset yet gets its color resources inserted at the
                // start of the primary block.
                if (mapper.GetByteOffset() <= 0) stream.commands.GetPrimaryBlock().InsertAt(0, mapper.GetColorResources());
                info.Offset.Raw = format;
                // From here on IsVisible selects the compressed body. Without a reader it is true
                // only when the total bytes plus 64 are less than the output length; with a reader
                // it keeps the value from the reader's header.
                info.IsVisible = mapper.GetTotalBytes() + 64 < mapper.GetOutputLength();
            }

            // Writes the final pending stream, flushes its segments and ends the content with a
            // no-op operator.
            mapper.WriteStreamContent(stream, false, segments);
            FlushSegments(mapper, segments);
            mapper.WriteObject(NoOpOperator.Instance, null);

            long length = 0;
            bool hasDescriptor = false;
            if (reader != null)
            {
                // The entry data is copied verbatim later, and a null data stream throws. A data
                // descriptor adds 2 to the length passed to WriteHeader.
                data = reader.OpenDataStream(source);
                if (data == null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42216766));
                length = reader.GetEntryPosition();
                hasDescriptor = reader.HasDataDescriptor();
            }
            error = mapper.WriteHeader(output, ref info, hasDescriptor ? length + 2 : length);
            if (error != null) return;

            // count is the entry length as an int. It is 0 without a reader, so no raw copy takes
            // place.
            int count = (int)length;
            uint checksum = 1;
            System.IO.Stream target = null;
            byte[] buffer;
            if (!info.IsVisible)
            {
                // Plain output: the buffer is used only for copying, at most 8192 bytes. A zero
                // count gives an empty buffer that is never read into.
                buffer = new byte[Math.Min(8192, count)];
                target = output;
            }
            else
            {
                // Compressed output: the buffer holds at least 4 bytes because it is reused for
                // the checksum at the end. Two fixed bytes go directly to output, then the body
                // goes through ZlibOutputStream.
                buffer = new byte[count <= 4 ? 4 : Math.Min(8192, count)];
                buffer[0] = 88;
                buffer[1] = 133;
                output.Write(buffer, 0, 2);
                target = ZlibOutputStream.Create(output, true);
            }
            try
            {
                // Only the compressed path passes checksum by ref, so the header bytes count
                // toward it there.
                PackedBitWriter writer = new PackedBitWriter(target);
                if (!info.IsVisible) mapper.WriteObjectHeader(writer, ref info);
                else mapper.WriteObjectHeader(writer, ref info, ref checksum);
                if (reader != null)
                {
                    if (count > 0)
                    {
                        // FinishByte runs before raw bytes are written straight to target,
                        // bypassing the writer.
                        writer.FinishByte();
                        int chunk;
                        for (int offset = 0; offset < count; offset += chunk)
                        {
                            // Read may return fewer bytes than asked, so the offset advances by
                            // the bytes actually read. For example, count 20000 copies 8192, 8192
                            // and 3616 when each read is full.
                            chunk = Math.Min(buffer.Length, count - offset);
                            // A stream that ends early means the entry is smaller than its header
                            // claimed, which is treated as fatal.
                            chunk = data.Read(buffer, 0, chunk);
                            if (chunk <= 0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42216694));
                            target.Write(buffer, 0, chunk);
                            // Only bytes sent through the compressed path are added to the
                            // Adler-32 checksum, which starts at 1.
                            if (info.IsVisible) checksum = Adler32.UpdateChecksum(checksum, buffer, 0, chunk);
                        }
                    }
                    // The source is closed as soon as its data is copied. data is disposed
                    // separately only when it is a different stream from source.
                    if (data != source) data.Dispose();
                    source.Dispose();
                    if (hasDescriptor)
                    {
                        // A data descriptor adds a FixedResultStep. In the compressed path the
                        // writer is byte-aligned first and the checksum is then updated from the
                        // writer.
                        if (!info.IsVisible) FixedResultStep.Instance.Evaluate(writer, null);
                        else
                        {
                            writer.FinishByte();
                            FixedResultStep.Instance.Evaluate(writer, null);
                            checksum = writer.ComputeChecksum(checksum);
                        }
                    }
                }
                // The mapper's buffered output follows, again checksummed only in the compressed
                // path.
                if (!info.IsVisible) mapper.CopyOutputBuffer(writer);
                else mapper.CopyOutputBuffer(writer, ref checksum);
                writer.FinishByte();
            }
            finally { if (target != output) target.Dispose(); }
            if (info.IsVisible)
            {
                // The 4-byte checksum is appended most significant byte first, so 0x01020304
                // writes 1, 2, 3, 4.
                buffer[0] = (byte)(checksum>>24);
                buffer[1] = (byte)(checksum>>16);
                buffer[2] = (byte)(checksum>>8);
                buffer[3] = (byte)checksum;
                output.Write(buffer, 0, 4);
            }
        }
        finally
        {
            // Runs on every exit, and data is disposed here only if it differs from source.
            if (mapper != null) mapper.Dispose();
            if (data != null && data != source) data.Dispose();
            if (source != null) source.Dispose();
        }
    }

    /// <summary>
    /// Imports a script document, reporting trouble through the out parameter.
    /// Returns the id of the first multi-frame image that was processed, or null if there was none.
    /// </summary>
    public static string ExportFrames(Document2 document, int index, StreamObject stream, IndirectObject target, XRect2 rect, AffineTransform transform, int[] options, double[] delays, string[] paths, nint[] handles, out string error)
    {
        // FrameContext carries the mode, the delay and the captured frame between this method and
        // the ChartHost event handlers.
        FrameContext context = new FrameContext();
        context.Delays = delays;

        // Requires at least 9 options, one delay, one path and one handle, plus either a non-zero
        // first handle or a non-empty first path. Otherwise the resolved error string is returned
        // with null.
        if (document == null || options == null || options.Length < 9 || context.Delays == null || context.Delays.Length < 1 || paths == null || paths.Length < 1 ||
            handles == null || handles.Length < 1 || ((handles[0] == IntPtr.Zero) && string.IsNullOrEmpty(paths[0])))
            { error = ManifestStrings.ResolveString(-42216579); return null; }

        context.Mode = options[0];
        switch (context.Mode)
        {
        // Mode 0 forms a 64-bit delay from options[2] (low 32 bits) and options[3] (high), with a
        // floor of 1. For example, options[2] = 5 and options[3] = 1 give 4294967301.
        case 0: context.Delay = System.Math.Max(1, (uint)options[2] | (long)(((ulong)options[3])<<32)); break;
        // Mode 1 truncates Delays[0] to a whole number with a floor of 1, so 0.4 becomes 1.
        case 1: context.Delay = System.Math.Max(1, (long)context.Delays[0]); break;
        // Mode 2 builds the same 64-bit value without a floor. AdjustFrameDelay later converts
        // modes 2 and 3 with the frame rate.
        case 2: context.Delay = (uint)options[2] | (long)(((ulong)options[3])<<32); break;
        case 3: context.Delay = 0; break;
        // Any other mode is rejected before the script is opened.
        default: error = ManifestStrings.ResolveString(-42216579); return null;
        }

        System.IO.Stream input;
        ScriptDocument script;
        // A zero handle opens the script from paths[0]. Otherwise a stream is opened from the
        // handle with options[1] and loaded with paths[0], and it is disposed even if loading
        // throws.
        if (handles[0] == IntPtr.Zero) script = ScriptDocument.Open(paths[0], out error);
        else { input = NativeInterop.OpenReadStream(handles[0], (uint)options[1]); try { script = ScriptDocument.Load(input, paths[0], out error); } finally { if (input != null) input.Dispose(); } }
        if (error != null) return null;

        context.FrameInfo = null; ChartHost host = new ChartHost(); try {
        // The handlers are attached before Import, so every processed object passes through
        // FrameContext.
        host.ObjectProcessing += context.AdjustFrameDelay;
        host.ObjectProcessed += context.CaptureFrameInfo;
        // options[4] is a bit set. Bit 1 enables a timeout of options[5] times 10,000 ticks (2500
        // gives 2.5 s), bit 2 sets displayMode from options[6], bit 4 sets imageRegion to rect,
        // and bit 8 adds RenderFlags.Optimize.
        if (((uint)options[4] & 1) != 0) host.ScriptTimeout = TimeSpan.FromTicks(options[5]*10000L);
        if (((uint)options[4] & 2) != 0) host.displayMode = Color32.FromArgb(options[6]);
        if (((uint)options[4] & 4) != 0) host.imageRegion = rect;
        // options[7] of -1 clears the scale mode and 0 to 3 pick one; any other value leaves the
        // host's default.
        switch (options[7])
        {
        case -1: host.ContentScaleMode = null; break;
        case 0: host.ContentScaleMode = ConvertMode.ShowAll; break;
        case 1: host.ContentScaleMode = ConvertMode.NoBorder; break;
        case 2: host.ContentScaleMode = ConvertMode.ExactFit; break;
        case 3: host.ContentScaleMode = ConvertMode.NoScale; break;
        }
        host.TargetDocument = document;
        RenderFlags flags = RenderFlags.Standard;
        if ((options[4] & 8) != 0) flags |= RenderFlags.Optimize;
        // The stage size is 20 times the rectangle's width and height, set only when a rectangle
        // is given.
        if (rect != null) host.SwfParameters = new StageSettings { StageWidth = 20*rect.Width, StageHeight = 20*rect.Height };
        // options[8] passes through as the object kind. The host is disposed in finally even when
        // Import throws.
        host.Import(script, index, (ObjectKind2)options[8], stream, target, rect, transform, flags);
        } finally { host.Dispose(); }
        // The result is the invariant-formatted ObjectId of the first multi-frame object processed
        // successfully, or null if there was none.
        if (context.FrameInfo != null)
        {
            return context.FrameInfo.ObjectId.ToString(NumberFormatInfo.InvariantInfo);
        }
        return null;
    }

    /// <summary>
    /// Returns false if the supplied value is missing or does not round to a
    /// positive value within the range of an int.
    /// </summary>
    public static bool TryToPositiveInt(double? value, out double result)
    {
        // A missing value fails with result 0.
        if (!value.HasValue) { result = 0; return false; }
        // Math.Round rounds halves to even, so 0.5 becomes 0 and fails, while 1.5 becomes 2 and
        // passes.
        double c = System.Math.Round(value.Value);
        if (!(c >= 1) || !(c <= int.MaxValue)) { result = 0; return false; }
        // The rounded value is only used for the check; the result is the original value except at
        // the ends. For example, 2.4 gives 2.4, 0.7 gives 1, and 2147483647.4 gives int.MaxValue.
        result = c <= 1 ? 1 : c >= int.MaxValue ? int.MaxValue : value.Value;
        return true;
    }

    /// <summary>
    /// Assign a bunch of (potentially nested) named values and run them in the target's context.
    /// </summary>
    public static void BuildDocument(ReferenceResolvers resolvers, IEnumerable<KeyValuePair<string,object>> values)
    {
        // BuildState holds the converted entries and the evaluator, so BuildRoot can run later
        // inside the target's context.
        BuildState c = new BuildState();
        c.Entries = new ParallelKeyValueList<string, Expression2>();
        c.Context = resolvers.GetContext();

        ParallelKeyValueList<object, Expression2.ScriptObject> d = new ParallelKeyValueList<object, Expression2.ScriptObject>();
        // The cache compares keys by reference. The same collection instance, reused or nested
        // inside itself, maps to one script object, while equal but distinct collections each get
        // their own.
        d.SetKeyComparer(new ReferenceEqualityComparer<object>());

        foreach (KeyValuePair<string,object> j in values)
        {
            // Null keys throw. Entries keep their enumeration order, which is the order BuildRoot
            // assigns them in.
            if (j.Key == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42061444));
            c.Entries.Append(j.Key, ToExpression(j.Value, c.Context, d));
        }
        // BuildRoot is passed as the callback that runs inside RunBlockRange, with the scopes
        // wrapped by the target's context.
        c.Context.RunBlockRange(new TileWrapper(resolvers.GetTarget()), c.Context.GetScopes().WithWrapper(resolvers.GetTarget().GetContext()), null, 0, 0, c.BuildRoot);
    }

    private static Expression2 ToExpression(object value, Evaluator2 evaluator, ParallelKeyValueList<object, Expression2.ScriptObject> cache)
    {
        // Null values are rejected; an undefined or null script value needs a SpecialValue
        // instead.
        if (value == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42216540), ManifestStrings.ResolveString(-42216525));
        // Dispatches by TypeCode. Integer types become IntegerValue when they fit in an int and
        // NumberValue otherwise, so 3000000000u becomes NumberValue 3e9.
        switch (System.Type.GetTypeCode(value.GetType()))
        {
        case TypeCode.Boolean: return Expression2.BooleanValue2.FromBool((bool)value);
        // A char becomes a one-character string value.
        case TypeCode.Char: return new Expression2.StringValue(value.ToString());
        case TypeCode.SByte: return new Expression2.IntegerValue((sbyte)value);
        case TypeCode.Int16: return new Expression2.IntegerValue((Int16)value);
        case TypeCode.Int32: return new Expression2.IntegerValue((Int32)value);
        case TypeCode.Int64:
            long f = (Int64)value;
            if (f >= Int32.MinValue && f <= Int32.MaxValue)
            {
                return new Expression2.IntegerValue((int)f);
            }
            return new Expression2.NumberValue(f);
        case TypeCode.Byte: return new Expression2.IntegerValue((byte)value);
        case TypeCode.UInt16: return new Expression2.IntegerValue((ushort)value);
        case TypeCode.UInt32:
            uint c = (UInt32)value;
            if (c <= int.MaxValue) return new Expression2.IntegerValue((int)c);
            return new Expression2.NumberValue(c);
        case TypeCode.UInt64:
            ulong q = (UInt64)value;
            if (q <= int.MaxValue) return new Expression2.IntegerValue((int)q);
            return new Expression2.NumberValue(q);
        // float keeps its own FloatValue, separate from the NumberValue used for double.
        case TypeCode.Single: return new Expression2.FloatValue((float)value);
        case TypeCode.Double: return new Expression2.NumberValue((double)value);
        case TypeCode.Decimal:
            decimal decSrc = (decimal)value;
            // Decimals become integers only when whole and within int range, so 2.0m gives
            // IntegerValue 2 and 2.5m gives NumberValue 2.5.
            if (decSrc>=int.MinValue && decSrc<=int.MaxValue && decSrc==decimal.Truncate(decSrc)) return new Expression2.IntegerValue(decimal.ToInt32(decSrc));
            return new Expression2.NumberValue((double)decSrc);
        case TypeCode.String: return new Expression2.StringValue(value.ToString());
        case TypeCode.Object:
            // A SpecialValue maps only Undefined and Null; other codes fall through to the
            // ArgumentException.
            SpecialValue special = value as SpecialValue;
            if (special != null)
            {
                switch (special.Code)
                {
                case ValueCode.Undefined: return Expression2.Undefined.Instance;
                case ValueCode.Null: return Expression2.NullValue.Empty;
                }
            }
            else
            {
                // Key/value collections are tried before plain sequences, so a type that is both
                // becomes a script object, not an array.
                IEnumerable<KeyValuePair<string,object>> pairs = value as IEnumerable<KeyValuePair<string,object>>;
                if (pairs != null)
                {
                    // The object is cached before its members are converted. A collection that
                    // contains itself therefore resolves to the same ScriptObject instead of
                    // recursing without end.
                    int w = cache.IndexOfKey(pairs);
                    if (w >= 0) return cache[w].Value;
                    Expression2.ScriptObject scriptObject = new Expression2.ScriptObject(evaluator.GetEnvironment());
                    cache.Append(pairs, scriptObject);
                    foreach (KeyValuePair<string,object> j in pairs)
                    {
                        // Member keys follow the same null rule as the top-level keys.
                        if (j.Key == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42061444));
                        scriptObject.SetValue(evaluator, j.Key, ToExpression(j.Value, evaluator, cache));
                    }
                    return scriptObject;
                }
                // Only sequences of reference-type elements match IEnumerable<object>, so an int[]
                // does not and ends in the ArgumentException.
                IEnumerable<object> r = value as IEnumerable<object>;
                if (r != null)
                {
                    int u = cache.IndexOfKey(r);
                    if (u >= 0) return cache[u].Value;
                    Expression2.ArrayObject2 v = new Expression2.ArrayObject2(evaluator.GetEnvironment());
                    cache.Append(r, v);
                    NumberFormatInfo k = NumberFormatInfo.InvariantInfo;
                    u = 0;
                    foreach (object js in r)
                    {
                        // Elements are stored under the keys "0", "1" and so on, formatted
                        // invariantly, and Length is set to the element count. Three items give
                        // keys 0 to 2 and Length 3.
                        v.DefineValue(u.ToString(k), ToExpression(js, evaluator, cache));
                        u++;
                    }
                    v.Length = (uint)u;
                    return v;
                }
            }
            break;
        }
        // Reached for unsupported values, including TypeCodes not listed above such as DateTime,
        // and objects that are neither special values nor supported collections.
        throw new ArgumentException(ManifestStrings.ResolveString(-42216478));
    }

    /// <summary>
    /// Compute whole-number factors that bring the two quantities up to 576,
    /// returning false if neither of them needs to be scaled.
    /// </summary>
    public static bool ComputeDisplayScale(double width, double height, out double scaleX, out double scaleY)
    {
        // Each factor is the smallest whole number that brings the quantity to at least 576,
        // capped at int.MaxValue. Quantities already at 576 or more, or not above double.Epsilon
        // (NaN and negatives included), keep 1. Example: width 100 gives ceil(5.76) = 6, and
        // height 300 gives 2.
        scaleX = !(width < 576) || !(width > double.Epsilon) ? 1 : System.Math.Min(int.MaxValue, System.Math.Ceiling(576 / width - double.Epsilon));
        scaleY = !(height < 576) || !(height > double.Epsilon) ? 1 : System.Math.Min(int.MaxValue, System.Math.Ceiling(576 / height - double.Epsilon));
        // Both factors at 1 mean there is nothing to scale, so the method returns false.
        if (!(scaleX > 1.0000005) && !(scaleY > 1.0000005)) return false;
        // When the two factors are within a ratio of 20 of each other, both take the larger one,
        // so 6 and 2 become 6 and 6. A width of 10 (factor 58) against a height of 600 (factor 1)
        // stays at 58 and 1.
        if (scaleX <= 20 * scaleY && scaleY <= 20 * scaleX)
        {
            if (scaleX <= scaleY) scaleX = scaleY; else scaleY = scaleX;
        }

        return true;
    }

    /// <summary>
    /// Shared state for one ExportFrames call: the chosen mode and delay for AdjustFrameDelay, and
    /// the first captured object for the caller.
    /// </summary>
    private sealed class FrameContext
    {
        public int Mode;
        public long Delay;
        public double[] Delays;
        public IndirectObject FrameInfo;

        internal void AdjustFrameDelay(object sender, CancelArgs args)
        {
            // Only multi-frame image events with a frame index are changed. They are tagged with
            // MultiFrameImage, the value CaptureFrameInfo looks for in UserData.
            if (args.Info.EventType == OperationSource.MultiFrameImage)
            {
                if (args.Info.FrameIndex.HasValue)
                {
                    switch (Mode)
                    {
                    // Modes 2 and 3 scale the delay by FramesPerSecond/1000 and add 1, so 24 fps
                    // with a delay of 1500 gives 1 + 36 = 37. The other modes use Delay directly
                    // as the frame index.
                    case 2: args.Info.FrameIndex = 1+(long)((args.Info.FramesPerSecond.Value*Delay)/1000.0); break;
                    case 3: args.Info.FrameIndex = 1+(long)((args.Info.FramesPerSecond.Value*Delays[0])/1000.0); break;
                    default: args.Info.FrameIndex = Delay; break;
                    }
                    args.Tag = OperationSource.MultiFrameImage;
                }
            }
        }

        internal void CaptureFrameInfo(object sender, ProcessedObjectEventArgs args)
        {
            // Record the first multi-frame image we see.
            if (args.Succeeded && args.UserData is OperationSource && (OperationSource)args.UserData == OperationSource.MultiFrameImage && FrameInfo == null) FrameInfo = args.ProcessedObject;
        }
    }

    /// <summary>
    /// Carries the converted entries and the evaluator from BuildDocument to the BuildRoot
    /// callback.
    /// </summary>
    private sealed class BuildState
    {
        public ParallelKeyValueList<string, Expression2> Entries;
        public Evaluator2 Context;

        internal Expression2 BuildRoot()
        {
            Expression2 root = null;
            foreach (KeyValuePair<string, Expression2> entry in Entries)
            {
                // Each entry is assigned in order through ResolveQualified. root keeps the first
                // non-null result while Context.IsNullValue still reports it as null, and it stays
                // null if no result qualifies.
                Expression2 result = SetVariableAction.ResolveQualified(Context, entry.Key, entry.Value);
                if (result != null && Context.IsNullValue(root)) root = result;
            }
            return root;
        }
    }
}
