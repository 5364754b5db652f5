/*
 * Runs a generic embed pipeline: ExecuteEmbed drives a provider that opens a native handle and a
 * source that feeds it a byte array, a file path or a stream, always in the order Prepare, Embed,
 * Release, Commit, with cleanup in a finally block. The same file also holds a set of three
 * boolean flags with static defaults and a slope-intercept line type with perpendicular and
 * intersection helpers. It also holds a wrapper over a native handle that picks 32-bit or 64-bit
 * DLL entry points per call, a ushort bit-flag struct, and factories that create child items
 * pointing back to their owner.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Internal;

internal static class EmbedSupport
{
    /// <summary>
    /// Both arguments are structs passed by ref, so state that Prepare stores in the source
    /// (buffers, copied streams, pointers) is still there when Embed and Release run on the
    /// caller's own variable. If OpenHandle throws, Prepare is never reached, but the finally block
    /// still calls Release and then Finish(true).
    /// </summary>
    public static void ExecuteEmbed<DocProviderT, DocSourceT>(ref DocProviderT provider, ref DocSourceT source, ActionKind kind, out string error)
        where DocProviderT : struct, EmbedSupport.IEmbedProvider
        where DocSourceT : struct, EmbedSupport.IEmbedSource
    {
        // Becomes true only after Commit returns, so Finish gets failed=true for a thrown
        // exception, for a non-null error and for a Commit that throws.
        bool committed = false;

        // Starts as null so the finally block can tell whether the resolver was ever built and
        // needs disposing.
        ActionResolver resolver = null;

        try
        {
            NativeHandle5 handle;
            // The handle is opened before the progress sink and resolver exist, so a Prepare that
            // throws (for example the stream size check) leaves no resolver to dispose.
            source.Prepare(handle = provider.OpenHandle());
            Document2 progressSink = provider.CreateProgressSink();
            resolver = new ActionResolver(progressSink, kind);
            source.Embed(handle, resolver, out error);
            // A non-null error is how the source reports failure without throwing; nothing is
            // committed in that case.
            if (error != null)
            {
                // The return still runs the finally block, with committed false, so the provider's
                // Finish sees a failure.
                return;
            }

            // The source is released before the provider commits; the second Release in the
            // finally block then finds its fields already cleared.
            source.Release();
            provider.Commit(resolver);
            committed = true;
        }

        finally
        {
            // This runs on every path, including right after the Release in the try block, so
            // every IEmbedSource.Release must tolerate being called twice.
            source.Release();
            if (resolver != null)
            {
                resolver.Dispose();
            }

            // Finish is reached on every path, even when OpenHandle threw, and gets the inverse of
            // committed.
            provider.Finish(!committed);
        }
    }

    /// <summary>
    /// Hands a whole managed byte array to the handle in one call; it has no setup and nothing to
    /// release.
    /// </summary>
    internal struct BufferEmbedSource : EmbedSupport.IEmbedSource
    {
        public int Flags;
        public string Name;
        public int Kind;
        public byte[] Data;

        public void Prepare(NativeHandle5 handle)
        {
        }

        public void Embed(NativeHandle5 handle, ActionResolver resolver, out string error)
        {
            // Passes -1 as the length, while StreamEmbedSource calls the same method with the
            // count of bytes it actually read.
            handle.ReadFromData(Data, -1, Name, Flags, Kind, resolver.CreateCallback(), out error);
        }

        public void Release()
        {
        }
    }

    /// <summary>
    /// Lets the native handle read the content straight from a file path; like the buffer source,
    /// it holds no state between calls.
    /// </summary>
    internal struct PathEmbedSource : EmbedSupport.IEmbedSource
    {
        public int Flags;
        public string Name;
        public int Kind;
        public string Path;

        public void Prepare(NativeHandle5 handle)
        {
        }

        public void Embed(NativeHandle5 handle, ActionResolver resolver, out string error)
        {
            handle.ReadFromPath(Path, Name, Flags, Kind, resolver.CreateCallback(), out error);
        }

        public void Release()
        {
        }
    }

    /// <summary>
    /// Chooses one of three ways to feed a stream. A seekable stream with at most 32768 bytes left
    /// is read into a managed buffer. A NativeImageStream is passed through directly. Any other
    /// stream is copied into a new NativeImageStream that this struct owns and disposes.
    /// </summary>
    internal struct StreamEmbedSource : EmbedSupport.IEmbedSource
    {
        public int Flags;
        public string Name;
        public int Kind;
        public System.IO.Stream Source;
        /// <summary>
        /// The stream whose pointer and position the native reader gets: either Source itself or
        /// copyStream.
        /// </summary>
        private NativeImageStream imageStream;
        /// <summary>
        /// A copy owned by this struct. It is kept apart from imageStream so that Release can still
        /// dispose it when Prepare failed before imageStream was set.
        /// </summary>
        private NativeImageStream copyStream;
        /// <summary>
        /// Taken from imageStream in Prepare, passed by ref to ReadHandleRecord, and written back
        /// to the stream in Release.
        /// </summary>
        private nint handlePointer;
        private byte[] buffer;
        /// <summary>
        /// Count of bytes actually read into buffer, which can be less than buffer.Length if the
        /// stream ended early.
        /// </summary>
        private int bufferLength;

        public void Prepare(NativeHandle5 handle)
        {
            // -1 means the handle's limit has not been fetched yet; it is fetched here only for
            // seekable streams, and later only if the copy path needs it.
            long maxLength = -1L;
            if (this.Source.CanSeek)
            {
                // Checks the bytes left, not the total length. For example, with Length 1000,
                // Position 200 and a limit of 500, 800 > 500 throws. The limit is also cached in
                // maxLength by the assignment inside the condition.
                if (this.Source.Length - this.Source.Position > (maxLength = handle.GetLongValue()))
                {
                    throw IGException.Create(ManifestStrings.ResolveString(-42181742));
                }
            }

            this.imageStream = (this.Source as NativeImageStream);
            if (this.imageStream == null)
            {
                // A non-seekable stream yields -1, which fails the range test below and forces the
                // copy path.
                long remaining = this.Source.CanSeek ? (this.Source.Length - this.Source.Position) : -1L;
                // Small inputs avoid the native stream entirely. Zero bytes left gives an empty
                // array, and the buffer path is still taken because buffer is non-null.
                if (remaining >= 0L && remaining <= 32768L)
                {
                    this.buffer = new byte[remaining];
                    this.bufferLength = this.Source.Read(this.buffer, 0, this.buffer.Length);
                    int read = this.bufferLength;
                    // Keeps reading until the buffer is full or a read returns 0. For example,
                    // with a 10-byte buffer, a first read of 6 and a second read of 0, the next
                    // pass returns with bufferLength 6, and Embed passes only those 6 bytes.
                    while (this.bufferLength < this.buffer.Length)
                    {
                        if (read <= 0)
                        {
                            return;
                        }

                        read = this.Source.Read(this.buffer, this.bufferLength, this.buffer.Length - this.bufferLength);
                        this.bufferLength += read;
                    }
                }
                else
                {
                    // Math.Max turns the -1 of a non-seekable stream into a capacity of 0; a
                    // non-seekable source also reaches this point without a limit fetched, so the
                    // limit is read just below.
                    this.copyStream = new NativeImageStream(System.Math.Max(0L, remaining));
                    if (maxLength < 0L)
                    {
                        maxLength = handle.GetLongValue();
                    }

                    FileIO.CopyStream(this.Source, this.copyStream, remaining, maxLength);
                    // The copy is rewound so the native reader starts at its first byte, since
                    // Embed passes the stream's current Position.
                    this.copyStream.Position = 0L;
                    this.handlePointer = this.copyStream.GetHandlePointer();
                    // imageStream is assigned last. If CopyStream or GetHandlePointer throws
                    // first, only copyStream is set, and the second branch of Release disposes it.
                    this.imageStream = this.copyStream;
                }
            }
            else
            {
                this.handlePointer = this.imageStream.GetHandlePointer();
            }
        }

        public void Embed(NativeHandle5 handle, ActionResolver resolver, out string error)
        {
            // The buffer path from Prepare takes precedence over any stream.
            if (this.buffer != null)
            {
                handle.ReadFromData(this.buffer, this.bufferLength, this.Name, this.Flags, this.Kind, resolver.CreateCallback(), out error);
                return;
            }

            // Adds bit 2 to the flags only when the reader is given a copy rather than the
            // caller's own stream. The pointer goes by ref so the native side can change it before
            // Release stores it back.
            handle.ReadHandleRecord(
                ref this.handlePointer, this.imageStream.Position, this.imageStream.Length, this.Name, (this.imageStream != this.Source) ? (this.Flags | 2) : this.Flags, this.Kind, resolver.CreateCallback(), out error);
        }

        /// <summary>
        /// Safe to call repeatedly: each resource field is cleared once handled, so a later call
        /// finds nothing left to free.
        /// </summary>
        public void Release()
        {
            this.buffer = null;
            if (this.imageStream != null)
            {
                // The pointer, possibly changed by ReadHandleRecord, is handed back before any
                // dispose, even when the stream is the caller's Source.
                this.imageStream.SetHandlePointer(this.handlePointer);
                if (this.imageStream != this.Source)
                {
                    // Only a copy made by Prepare is disposed; a caller's NativeImageStream stays
                    // open.
                    this.imageStream.Dispose();
                }

                this.imageStream = null;
                this.copyStream = null;
                return;
            }

            // Reached only when Prepare created a copy but failed before assigning imageStream.
            if (this.copyStream != null)
            {
                this.copyStream.Dispose();
                this.copyStream = null;
            }
        }
    }

    /// <summary>
    /// ExecuteEmbed calls OpenHandle, then CreateProgressSink, then Commit on success only, and
    /// Finish on every path with failed set when Commit did not complete.
    /// </summary>
    internal interface IEmbedProvider
    {
        NativeHandle5 OpenHandle();

        Document2 CreateProgressSink();

        void Commit(ActionResolver resolver);

        void Finish(bool failed);
    }

    /// <summary>
    /// Prepare gets the handle before Embed uses it. Release may be called twice, or after a
    /// Prepare that threw partway.
    /// </summary>
    internal interface IEmbedSource
    {
        void Prepare(NativeHandle5 handle);

        void Embed(NativeHandle5 handle, ActionResolver resolver, out string error);

        void Release();
    }
}

/// <summary>
/// Holds three booleans seeded at construction from static defaults: first from DefaultFlagOne,
/// second from DefaultFlagThree and third from DefaultFlagFour.
/// </summary>
internal sealed class ProcessingFlags : IBooleanFlags
{
    private bool first = DefaultFlagOne;

    private bool second = DefaultFlagThree;

    private bool third = DefaultFlagFour;

    /// <summary>
    /// These statics are mutable, so changing one affects only instances constructed afterward;
    /// existing instances keep their copied values.
    /// </summary>
    public static bool DefaultFlagOne = false;

    public static bool DefaultFlagTwo = true;

    public static bool DefaultFlagThree = false;

    public static bool DefaultFlagFour = false;

    bool IBooleanFlags.GetFirst()
    {
        return this.first;
    }

    void IBooleanFlags.SetFirst(bool value)
    {
        this.first = value;
    }

    bool IBooleanFlags.GetSecond()
    {
        return this.second;
    }

    void IBooleanFlags.SetSecond(bool value)
    {
        this.second = value;
    }

    bool IBooleanFlags.GetThird()
    {
        return this.third;
    }

    void IBooleanFlags.SetThird(bool value)
    {
        this.third = value;
    }
}

/// <summary>
/// Stores a line as slope and intercept, plus the direction angle and anchorX. anchorX is the x
/// used for a vertical line, whose slope is infinite and whose intercept is then not a usable
/// value.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct LineEquation
{
    private double anchorX;
    private double angle;
    private double slope;
    private double intercept;

    /// <summary>
    /// The angle comes from Math.Atan, so it is always in (-π/2, π/2). anchorX is 0.
    /// </summary>
    public LineEquation(double slope, double intercept)
    {
        this.SetSlope(slope);
        this.SetIntercept(intercept);
        this.anchorX = 0d;
        this.angle = Math.Atan(slope);
    }

    public LineEquation(Point2D point, double angle)
    {
        this.SetSlope(Math.Tan(angle));
        this.SetIntercept(point.Y - this.GetSlope() * point.X);
        this.anchorX = point.X;
        this.angle = angle;
    }

    /// <summary>
    /// For example, start (0,0) and end (2,4) give slope 2, intercept 0 and angle atan2(4,2). Equal
    /// x values give an infinite slope (a vertical line at anchorX), and identical points give a
    /// NaN slope.
    /// </summary>
    public LineEquation(Point2D start, Point2D end)
    {
        this.SetSlope((end.Y - start.Y) / (end.X - start.X));
        this.SetIntercept(start.Y - this.GetSlope() * start.X);
        this.anchorX = start.X;
        this.angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
    }

    /// <summary>
    /// Slope is Sin/Cos and intercept is Cross/Cos; a Cos of 0 makes the slope infinite.
    /// </summary>
    public LineEquation(RotatedAxis axis)
    {
        this.SetSlope(axis.Sin / axis.Cos);
        this.SetIntercept(axis.Cross / axis.Cos);
        this.anchorX = 0d;
        this.angle = Math.Atan2(axis.Sin, axis.Cos);
    }

    /// <summary>
    /// Builds the line through end perpendicular to the segment. For example, (0,0)→(2,4) gives
    /// slope 2, which becomes -0.5, and re-anchoring at (2,4) gives intercept 4 + 1 = 5. Only the
    /// slope changes, so GetAngle still returns the segment's original direction.
    /// </summary>
    public static LineEquation FromPoints(Point2D start, Point2D end)
    {
        LineEquation line = new LineEquation(start, end);
        line.MakePerpendicular();
        line.Reanchor(end);
        return line;
    }

    /// <summary>
    /// An infinite slope becomes 0. A slope of +0 becomes -1/0 = -∞, which makes the line vertical.
    /// The intercept and anchorX are left stale until Reanchor is called.
    /// </summary>
    public void MakePerpendicular()
    {
        this.SetSlope(double.IsInfinity(this.GetSlope()) ? 0d : (-1d / this.GetSlope()));
    }

    /// <summary>
    /// For a vertical slope the intercept becomes infinite or NaN, so only anchorX carries the
    /// position.
    /// </summary>
    public void Reanchor(Point2D point)
    {
        this.SetIntercept(point.Y - this.GetSlope() * point.X);
        this.anchorX = point.X;
    }

    /// <summary>
    /// The point is offset from the origin, not from the anchor, using the stored angle; for
    /// example, angle 0 and distance 3 give (3,0).
    /// </summary>
    public Point2D PointAtDistance(double distance)
    {
        double lineAngle = this.GetAngle();
        return new Point2D(Math.Cos(lineAngle) * distance, Math.Sin(lineAngle) * distance);
    }

    public double GetAngle()
    {
        return this.angle;
    }

    public readonly double GetSlope()
    {
        return this.slope;
    }

    public void SetSlope(double value)
    {
        this.slope = value;
    }

    public readonly double GetIntercept()
    {
        return this.intercept;
    }

    public void SetIntercept(double value)
    {
        this.intercept = value;
    }

    /// <summary>
    /// Only an infinite slope counts as vertical; a NaN slope returns null.
    /// </summary>
    public double? GetVerticalX()
    {
        if (!double.IsInfinity(this.GetSlope()))
        {
            return default(double?);
        }

        return new double?(this.anchorX);
    }

    public override string ToString()
    {
        if (!double.IsInfinity(this.GetSlope()))
        {
            // Prints a sign character chosen from the intercept followed by its absolute value;
            // for example, intercept -3 prints '-' and then 3.
            return $"{ManifestStrings.ResolveString(-42188549)}{this.GetSlope().ToString(ManifestStrings.ResolveString(-42188554))}{ManifestStrings.ResolveString(-42188595)}{((this.GetIntercept() < 0d) ? '-' : '+')}{ManifestStrings.ResolveString(-42056028)}{Math.Abs(this.GetIntercept()).ToString(ManifestStrings.ResolveString(-42188554))}";
        }

        return $"{ManifestStrings.ResolveString(-42188582)}{this.anchorX.ToString(ManifestStrings.ResolveString(-42188554))}";
    }

    /// <summary>
    /// Returns 1/|sin(Δ/2)|, where Δ is the difference between the two normalized angles. For
    /// example, Δ = π/2 gives 1/0.707 ≈ 1.414, and equal angles give 1/0, which is infinity.
    /// </summary>
    public static double GetCircleRadius(LineEquation first, LineEquation second)
    {
        double firstAngle = MathUtil.NormalizeAngle(first.GetAngle());
        double difference = MathUtil.NormalizeAngle(second.GetAngle()) - firstAngle;
        return Math.Abs(1d / Math.Sin(difference / 2d));
    }

    public static Point2D? Intersect(LineEquation first, LineEquation second)
    {
        // Two vertical lines never give a point, even if they coincide.
        if (first.GetVerticalX().HasValue)
        {
            if (second.GetVerticalX().HasValue)
            {
                return default(Point2D?);
            }
        }

        // At most one line is vertical here; swapping makes first the non-vertical one, so y can
        // always be computed from its slope.
        if (first.GetVerticalX().HasValue)
        {
            LineEquation swap = first;
            first = second;
            second = swap;
        }

        // Equates the two lines' y values. For example, y = x and y = -x + 2 give x = (2 - 0)/(1 +
        // 1) = 1, then y = 1. Parallel lines divide by zero, giving an infinity or NaN that the
        // checks below turn into null.
        double x = second.GetVerticalX().HasValue ? second.GetVerticalX().Value : ((second.GetIntercept() - first.GetIntercept()) / (first.GetSlope() - second.GetSlope()));
        double y = first.GetSlope() * x + first.GetIntercept();
        if (double.IsInfinity(x) || double.IsInfinity(y))
        {
            return default(Point2D?);
        }

        if (double.IsNaN(x) || double.IsNaN(y))
        {
            return default(Point2D?);
        }

        return new Point2D?(new Point2D(x, y));
    }
}

internal sealed class CompositeElement6 : ComparerBase
{
    /// <summary>
    /// Holds the caller's array reference, so later changes to that array are seen through this
    /// field.
    /// </summary>
    public readonly ComparerBase[] children;

    public CompositeElement6(ComparerBase[] children)
    {
        this.children = children;
    }

    public override NodeKind CreateShading()
    {
        return NodeKind.HideBoard;
    }
}

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeExifHandle : IStateCommittable, IValidatable
{
    /// <summary>
    /// A raw native pointer. The constructor adds it to NativeHandleHolder and Free removes it
    /// after the native release. A default struct holds zero, which IsSatisfied reports as true.
    /// </summary>
    private nint handle;

    private NativeExifHandle(nint handle)
    {
        this.handle = handle;
        NativeHandleHolder.AddReference(this.handle);
    }

    public bool IsSatisfied()
    {
        return this.handle == IntPtr.Zero;
    }

    public override bool Equals(object obj)
    {
        // Equality and hashing use only the pointer value, so two copies of one handle compare
        // equal.
        return obj is NativeExifHandle && this == (NativeExifHandle)obj;
    }

    public override int GetHashCode()
    {
        return this.handle.GetHashCode();
    }

    public static bool operator ==(NativeExifHandle left, NativeExifHandle right)
    {
        return left.handle == right.handle;
    }

    public static bool operator !=(NativeExifHandle left, NativeExifHandle right)
    {
        return !(left.handle == right.handle);
    }

    /// <summary>
    /// Committing this state means freeing the native object.
    /// </summary>
    void IStateCommittable.Commit()
    {
        this.Free();
    }

    /// <summary>
    /// Each native call goes to the 32-bit or 64-bit DLL according to Product.Uses32Bit; the two
    /// DLLs export the same entry point names.
    /// </summary>
    public void Free()
    {
        if (Product.Uses32Bit)
        {
            NativeExifHandle.NativeMethods.NExifInfoRelease32(this.handle);
        }
        else
        {
            NativeExifHandle.NativeMethods.NExifInfoRelease64(this.handle);
        }

        NativeHandleHolder.ReleaseReference(this.handle);
    }

    /// <summary>
    /// The native side reports failure through the BSTR error string rather than by throwing.
    /// </summary>
    public void LoadInfo(ImageHandle2 image, out string error)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeExifHandle.NativeMethods.NExifInfoLoadInfo32(this.handle, image.GetHandle(), out error);
            return;
        }

        NativeExifHandle.NativeMethods.NExifInfoLoadInfo64(this.handle, image.GetHandle(), out error);
    }

    public int GetPropInt(int id)
    {
        if (!Product.Uses32Bit)
        {
            return NativeExifHandle.NativeMethods.NExifGetPropInt64(this.handle, id);
        }

        return NativeExifHandle.NativeMethods.NExifGetPropInt32(this.handle, id);
    }

    public void SetIter(int index)
    {
        if (Product.Uses32Bit)
        {
            NativeExifHandle.NativeMethods.NExifInfoSetIter32(this.handle, index);
            return;
        }

        NativeExifHandle.NativeMethods.NExifInfoSetIter64(this.handle, index);
    }

    public ExifRecordHandle GetRecord()
    {
        return new ExifRecordHandle(Product.Uses32Bit ? NativeExifHandle.NativeMethods.NExifInfoGetRec32(this.handle) : NativeExifHandle.NativeMethods.NExifInfoGetRec64(this.handle));
    }

    public void GetData(int index, out nint data, out int length)
    {
        if (Product.Uses32Bit)
        {
            NativeExifHandle.NativeMethods.NExifInfoGetData32(this.handle, index, out data, out length);
            return;
        }

        NativeExifHandle.NativeMethods.NExifInfoGetData64(this.handle, index, out data, out length);
    }

    /// <summary>
    /// Demands read and write file permission for the path before the native call; if the demand
    /// fails, SecurityException is thrown and the native call never runs.
    /// </summary>
    public void EmbedString(string path, out string error)
    {
        new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write, path).Demand();
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeExifHandle.NativeMethods.NExifEmbedString32(this.handle, path, out error);
            return;
        }

        NativeExifHandle.NativeMethods.NExifEmbedString64(this.handle, path, out error);
    }

    /// <summary>
    /// Passes the byte array together with an explicit count, and gets back a native pointer and a
    /// length.
    /// </summary>
    public void EmbedData(byte[] bytes, int count, out nint data, out int length, out string error)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeExifHandle.NativeMethods.NExifEmbedData32(this.handle, bytes, count, out data, out length, out error);
            return;
        }

        NativeExifHandle.NativeMethods.NExifEmbedData64(this.handle, bytes, count, out data, out length, out error);
    }

    /// <summary>
    /// Each entry point is declared twice, once per DLL. Error strings are marshalled as BSTRs, and
    /// the unmanaged-code security attribute skips the stack walk on each call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_create", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint NExifInfoCreate32(nint source);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_create", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint NExifInfoCreate64(nint source);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_release", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoRelease32(nint info);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_release", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoRelease64(nint info);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_loadInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoLoadInfo32(
            nint info, nint image, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_loadInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoLoadInfo64(
            nint info, nint image, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_get_PropInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NExifGetPropInt32(nint info, int id);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_get_PropInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NExifGetPropInt64(nint info, int id);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_setIter", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoSetIter32(nint info, int id);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_setIter", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoSetIter64(nint info, int id);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_GetRec", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint NExifInfoGetRec32(nint info);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_GetRec", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint NExifInfoGetRec64(nint info);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoGetData32(
            nint info, int index, out nint data, out int length);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifInfoGetData64(
            nint info, int index, out nint data, out int length);

        /// <summary>
        /// The returned BSTR is turned into a managed string by the marshaller.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExifInfo_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NExifGetPropString32(nint info, int id);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExifInfo_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NExifGetPropString64(nint info, int id);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExif_EmbedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifEmbedString32(
            nint info, string path, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExif_EmbedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifEmbedString64(
            nint info, string path, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NExif_EmbedData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifEmbedData32(
            nint info, byte[] bytes, int count, out nint data, out int length,
            [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NExif_EmbedData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NExifEmbedData64(
            nint info, byte[] bytes, int count, out nint data, out int length,
            [MarshalAs(UnmanagedType.BStr)] out string error);
    }
}

/// <summary>
/// Packs nine on/off options into one ushort. GetRawValue and SetRawValue let the whole set be
/// stored or restored at once.
/// </summary>
internal struct ScopeFlags
{
    private ScopeFlags.ScopeFlagBits flags;

    private void SetFlag(ScopeFlags.ScopeFlagBits flag, bool value)
    {
        if (value)
        {
            this.flags |= flag;
            return;
        }

        // The ~ operator promotes the ushort to int, which forces the casts back. For example,
        // 0x0105 with bit 4 cleared gives 0x0101.
        this.flags = (ScopeFlags.ScopeFlagBits)((ushort)((ushort)this.flags & (ushort)(~(ushort)flag)));
    }

    public override string ToString()
    {
        // With [Flags], the value 5 prints "PreloadThis, PreloadArguments"; raw bits outside the
        // enum make it print a number instead.
        return this.flags.ToString();
    }

    public ushort GetRawValue()
    {
        return (ushort)this.flags;
    }

    public void SetRawValue(ushort value)
    {
        // Any ushort is accepted, including bits above 256 that no getter reads.
        this.flags = (ScopeFlags.ScopeFlagBits)value;
    }

    public bool IsPreloadThis()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.PreloadThis) != 0;
    }

    public void SetPreloadThis(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.PreloadThis, value);
    }

    public bool IsSuppressThis()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.SuppressThis) != 0;
    }

    public void SetSuppressThis(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.SuppressThis, value);
    }

    public bool IsPreloadArguments()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.PreloadArguments) != 0;
    }

    public void SetPreloadArguments(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.PreloadArguments, value);
    }

    public bool IsSuppressArguments()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.SuppressArguments) != 0;
    }

    public void SetSuppressArguments(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.SuppressArguments, value);
    }

    public bool IsPreloadSuper()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.PreloadSuper) != 0;
    }

    public void SetPreloadSuper(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.PreloadSuper, value);
    }

    public bool IsSuppressSuper()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.SuppressSuper) != 0;
    }

    public void SetSuppressSuper(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.SuppressSuper, value);
    }

    public bool IsPreloadRoot()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.PreloadRoot) != 0;
    }

    public void SetPreloadRoot(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.PreloadRoot, value);
    }

    public bool IsPreloadParent()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.PreloadParent) != 0;
    }

    public void SetPreloadParent(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.PreloadParent, value);
    }

    public bool IsPreloadGlobal()
    {
        return (this.flags & ScopeFlags.ScopeFlagBits.PreloadGlobal) != 0;
    }

    public void SetPreloadGlobal(bool value)
    {
        this.SetFlag(ScopeFlags.ScopeFlagBits.PreloadGlobal, value);
    }

    /// <summary>
    /// Each member is one bit. This, Arguments and Super have both a preload bit and a suppress
    /// bit; Root, Parent and Global have only a preload bit.
    /// </summary>
    [Flags]
    private enum ScopeFlagBits : ushort
    {
        PreloadThis = 1,
        SuppressThis = 2,
        PreloadArguments = 4,
        SuppressArguments = 8,
        PreloadSuper = 16,
        SuppressSuper = 32,
        PreloadRoot = 64,
        PreloadParent = 128,
        PreloadGlobal = 256
    }
}

/// <summary>
/// An unchanging pair of an image and an output rectangle, both set once in the constructor.
/// </summary>
internal sealed class ContextPair2
{
    private StreamObject image;

    private Rectangle2 output;

    public ContextPair2(StreamObject image, Rectangle2 output)
    {
        this.image = image;
        this.output = output;
    }

    public StreamObject GetImage()
    {
        return this.image;
    }

    public Rectangle2 GetOutput()
    {
        return this.output;
    }
}

/// <summary>
/// Each GetChild call builds a new item, so two calls with the same index return distinct objects
/// that share this factory as parent.
/// </summary>
internal sealed class AliasedBitmapFactory : LayerSourceBase
{
    public AliasedBitmapFactory()
    {
    }

    public override PaintKind GetPaintKind()
    {
        return PaintKind.AliasedBitmap;
    }

    public override IHierarchyNode GetChild(ushort index)
    {
        return new AliasedBitmapFactory.AliasedBitmapItem(this, index);
    }

    private sealed class AliasedBitmapItem : LayerSourceBase.LayerSourceEntry
    {
        public AliasedBitmapItem(AliasedBitmapFactory owner, ushort index) : base(owner, index)
        {
            // The owner is kept here, typed as the factory, in addition to being passed to the
            // base, so GetParent can return it.
            this.owner = owner;
        }

        public override PaintKind GetPaintKind()
        {
            return PaintKind.AliasedBitmap;
        }

        public override IPaintable GetParent()
        {
            return this.owner;
        }

        private AliasedBitmapFactory owner;
    }
}

/// <summary>
/// Mirrors AliasedBitmapFactory, reporting AntiAliasedBitmap for itself and for each child it
/// creates.
/// </summary>
internal sealed class AntiAliasedBitmapFactory : LayerSourceBase
{
    public AntiAliasedBitmapFactory()
    {
    }

    public override PaintKind GetPaintKind()
    {
        return PaintKind.AntiAliasedBitmap;
    }

    public override IHierarchyNode GetChild(ushort index)
    {
        // No caching: a fresh item is created per call for the given index.
        return new AntiAliasedBitmapFactory.AntiAliasedBitmapItem(this, index);
    }

    private sealed class AntiAliasedBitmapItem : LayerSourceBase.LayerSourceEntry
    {
        public AntiAliasedBitmapItem(AntiAliasedBitmapFactory owner, ushort index) : base(owner, index)
        {
            // Keeps the typed owner so GetParent returns this factory without a cast.
            this.owner = owner;
        }

        public override PaintKind GetPaintKind()
        {
            return PaintKind.AntiAliasedBitmap;
        }

        public override IPaintable GetParent()
        {
            return this.owner;
        }

        private AntiAliasedBitmapFactory owner;
    }
}
