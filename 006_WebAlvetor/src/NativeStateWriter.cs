/*
 * Holds a transform plus a start and an end rectangle for a native call site, and writes them into
 * the site's native memory before invoking it. ResetState replaces all three values and writes at
 * once, while WriteToBuffer alone resends the current state. The writer owns the transform, the
 * rectangles and the PageRef source until Dispose, unless TakeSource first hands the source to the
 * caller.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal sealed class NativeStateWriter : IDisposable {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeCallSite callSite;
    private AffineTransform matrix;
    private XRect2 startRect;
    private XRect2 endRect;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PageRef source;

    internal NativeStateWriter(NativeCallSite callSite, AffineTransform matrix, PageRef source) {
        this.callSite = callSite;
        this.SetMatrix(matrix);
        this.SetStartRect(new XRect2());
        this.SetEndRect(new XRect2());
        this.source = source;
        // The PageRef's finalizer is suppressed, so it is released here through Dispose or by
        // whoever takes it with TakeSource.
        GC.SuppressFinalize(this.source);
    }

    public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing) {
        if (disposing) {
            if (this.GetStartRect() != null) {
                this.GetStartRect().Dispose();
                this.SetStartRect(null);
            }
            if (this.GetEndRect() != null) {
                this.GetEndRect().Dispose();
                this.SetEndRect(null);
            }
            if (this.GetMatrix() != null) {
                this.GetMatrix().Dispose();
                this.SetMatrix(null);
            }
            if (this.source != null) {
                this.source.Handle = default(NativeThingHandle);
                this.source.Dispose();
            }
        }
        GC.KeepAlive(this);
    }

    internal void ResetState(AffineMatrix3 transformMatrix, XRect2 start, XRect2 end) {
        // Must not be called after Dispose, which sets the matrix and rectangles to null. Old
        // objects are disposed before being replaced, and the rectangles passed in are cloned, so
        // the caller keeps its own.
        this.GetMatrix().Dispose();
        this.SetMatrix(new AffineTransform(transformMatrix.M11, transformMatrix.M12, transformMatrix.M21,
            transformMatrix.M22, transformMatrix.OffsetX, transformMatrix.OffsetY));
        this.GetStartRect().Dispose();
        this.SetStartRect(start.Clone());
        this.GetEndRect().Dispose();
        this.SetEndRect(end.Clone());
        this.WriteToBuffer();
    }

    public void WriteToBuffer() {
        // The lock on the call site object makes writing the buffer and invoking the native
        // routine one step for all writers sharing that site.
        lock (this.callSite.AsObject()) {
            if (this.callSite.ResolvePointer() == IntPtr.Zero) {
                throw new InvalidOperationException(
                    ManifestStrings.ResolveString(-42025365));
            }
            this.WriteState();
            this.callSite.InvokeNative(1);
        }
    }

    private void WriteState() {
        // Each value takes 8 bytes as raw double bits. The transform uses offsets 0 to 40, the
        // start rectangle 48 to 72 and the end rectangle 80 to 104, 112 bytes in all.
        int num = 0;
        num = this.WriteTransform(this.GetMatrix(), num);
        num = this.WriteRect(this.GetStartRect(), num);
        num = this.WriteRect(this.GetEndRect(), num);
    }

    private int WriteTransform(AffineTransform transform, int offset) {
        int num = Marshal.SizeOf(typeof(long));
        double[] doubleArray = transform.Values;
        IntPtr pointer = this.callSite.ResolvePointer();
        int startIndex = offset;
        // Exactly six values are read from Values, so the transform must supply at least six.
        for (int i = 0; i < 6; i++) {
            NativeInterop.WriteInt64At(this.callSite.ResolvePointer(), startIndex,
                BitConverter.DoubleToInt64Bits(doubleArray[i]));
            startIndex = startIndex + num;
        }
        return startIndex;
    }

    private int WriteRect(XRect2 rect, int offset) {
        int num = Marshal.SizeOf(typeof(long));
        int startIndex = offset;
        // The order is Left, Bottom, Right, Top, each stored as the double's bit pattern so the
        // native side reads the value unchanged.
        NativeInterop.WriteInt64At(this.callSite.ResolvePointer(), startIndex,
            BitConverter.DoubleToInt64Bits(rect.Left));
        startIndex = startIndex + num;
        NativeInterop.WriteInt64At(this.callSite.ResolvePointer(), startIndex,
            BitConverter.DoubleToInt64Bits(rect.Bottom));
        startIndex = startIndex + num;
        NativeInterop.WriteInt64At(this.callSite.ResolvePointer(), startIndex,
            BitConverter.DoubleToInt64Bits(rect.Right));
        startIndex = startIndex + num;
        NativeInterop.WriteInt64At(this.callSite.ResolvePointer(), startIndex,
            BitConverter.DoubleToInt64Bits(rect.Top));
        startIndex = startIndex + num;
        return startIndex;
    }

    public AffineTransform GetMatrix() {
        return this.matrix;
    }

    private void SetMatrix(AffineTransform value) {
        this.matrix = value;
    }

    public XRect2 GetStartRect() {
        return this.startRect;
    }

    private void SetStartRect(XRect2 value) {
        this.startRect = value;
    }

    public XRect2 GetEndRect() {
        return this.endRect;
    }

    private void SetEndRect(XRect2 value) {
        this.endRect = value;
    }

    public PageRef GetSource() {
        return this.source;
    }

    public PageRef TakeSource() {
        PageRef result = this.source;
        // Afterwards the writer no longer refers to the source, so Dispose will neither reset nor
        // dispose it.
        DocumentHandle.EnsureAttached(result);
        this.source = null;
        return result;
    }
}
