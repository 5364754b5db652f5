using System;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

internal partial struct NativeCallbacks : ICallbackHost, IHostCallbacks {
    private sealed partial class DoubleSink {
        /// <summary>This helper function receives data from native code. We check to see if the data fits
        /// before copying it, and then if we copy it then advance our position in the target.
        /// If we are writing to a collection instead then we sequentially add each value.</summary>
        /// <param name="pSource">The source pointer</param>
        /// <param name="itemCount">How many items to copy</param>
        internal void ReadDoubles(IntPtr pSource, int itemCount) {
            // A zero or negative count does nothing.
            if (itemCount > 0) {
                try {
                    if (Buffer != null) {
                        // The whole block must fit: with Position 8, 4 items and a length of 10
                        // this throws before any value is copied, and Position is left unchanged.
                        if (Position + itemCount > Buffer.Length) {
                            throw new ArgumentOutOfRangeException(BufferName ?? "target", Res.FormatBuffer);
                        } else {
                            NativeMemoryAccess.CopyDoubles(pSource, Buffer, Position, itemCount);
                            Position += itemCount;
                        }
                    } else {
                        var size = Marshal.SizeOf(typeof(double));
                        for (int i = 0; i < itemCount; i++) {
                            // Each element is read at its own byte offset, size times i, so
                            // element 3 of a block with 8-byte doubles is read 24 bytes past
                            // pSource.
                            var temp = Marshal.PtrToStructure<double>(new IntPtr(pSource.ToInt64() + size * i));
                            Values.Add(temp);
                        }
                    }
                } catch (IGException exception) {
                    // An engine error is swallowed only when a fallback is available, which can
                    // leave this block partly added to Values.
                    if (!NativeFallback.IGTryForFallback(exception)) {
                        throw;
                    }
                }
            }
        }
    }
}
