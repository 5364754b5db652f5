/*
 * Groups a pointer to unmanaged data with a length and a position, both unsigned so that neither
 * can be negative.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal struct UnmanagedDataState
    {
        public IntPtr Data;
        public UInt32 Length;
        public UInt32 Position;

        public UnmanagedDataState(IntPtr data, UInt32 length, UInt32 position)
        {
            Data = data;
            Length = length;
            Position = position;
        }
    }
}
