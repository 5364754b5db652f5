/*
 * Thin static forwarders to NativeInterop: they read and write bytes and integers at a native
 * address plus an offset, and they copy between managed arrays and native memory.
 */
using System;

internal static class NativeMemory2
{
	public static byte ReadByte(IntPtr address)
	{
		return NativeInterop.ReadByteAt(address);
	}

	public static byte ReadByte(IntPtr address, int offset)
	{
		return NativeInterop.ReadByteAt(address, offset);
	}

	public static int ReadInt32(IntPtr address, int offset)
	{
		return NativeInterop.ReadInt32At(address, offset);
	}

	public static long ReadInt64(IntPtr address, int offset)
	{
		return NativeInterop.ReadInt64At(address, offset);
	}

	public static void WriteByte(IntPtr address, int offset, byte value)
	{
		NativeInterop.WriteByteAt(address, offset, value);
	}

	public static void WriteInt16(IntPtr address, int offset, short value)
	{
		NativeInterop.WriteInt16At(address, offset, value);
	}

	/// <summary>
	/// Copies length bytes from source, starting at sourceIndex, into destination; the overload
	/// below copies in the other direction.
	/// </summary>
	public static void CopyBytes(byte[] source, int sourceIndex, IntPtr destination, int length)
	{
		NativeInterop.CopyArray(source, sourceIndex, destination, length);
	}

	public static void CopyBytes(IntPtr source, byte[] destination, int destinationIndex, int length)
	{
		NativeInterop.CopyArray(source, destination, destinationIndex, length);
	}
}
