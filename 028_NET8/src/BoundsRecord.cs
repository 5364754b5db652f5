/*
 * An interop record holding a uint flag word, four unsigned 16-bit edges and a native-sized
 * handle.
 */
using System.Runtime.InteropServices;

[ComConversionLoss]
internal struct BoundsRecord
{
	public uint Flags;
	public ushort Left;
	public ushort Top;
	public ushort Right;
	public ushort Bottom;

	[ComConversionLoss]
	public nint Handle;
}
