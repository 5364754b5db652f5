/*
 * Reads a gzip file, skips its header by hand and passes the remaining deflate bytes to a native
 * inflater, which returns the decompressed bytes.
 */
using System;
using System.IO;
using WebAlvetor.ImageGlue.Internal;

internal static class GzipFileLoader
{
	// The input file is expected to be compressed in G-Zip format. May return null; otherwise throws an exception on error.
	public static byte[] ReadGzipFile(string path)
	{
		BinaryReader reader = null;
		FileStream stream = null;
		try
		{
			stream = File.OpenRead(path);
			reader = new BinaryReader(stream);
			byte id1 = reader.ReadByte();
			byte id2 = reader.ReadByte();
			byte method = reader.ReadByte();
			// Only a file starting with ID bytes 0x1F 0x8B and method 8 is parsed; any other start
			// falls through to return null.
			if (id1 == 0x1F && id2 == 0x8B && method == 8)
			{
				// The four time bytes and two one-byte fields that follow the flag byte are
				// skipped. Then the optional extra field, the zero-terminated name and comment,
				// and the header CRC are skipped as flag bits 4, 8, 16 and 2 require.
				byte flags = reader.ReadByte();
				reader.ReadBytes(4);
				reader.ReadByte();
				reader.ReadByte();
				bool hasHeaderCrc = (flags & 2) != 0;
				bool hasExtra = (flags & 4) != 0;
				bool hasName = (flags & 8) != 0;
				bool hasComment = (flags & 16) != 0;
				if (hasExtra)
				{
					ushort extraLength = reader.ReadUInt16();
					reader.ReadBytes(extraLength);
				}
				if (hasName)
				{
					byte nameByte = reader.ReadByte();
					while (nameByte != 0)
					{
						nameByte = reader.ReadByte();
					}
				}
				if (hasComment)
				{
					byte commentByte = reader.ReadByte();
					while (commentByte != 0)
					{
						commentByte = reader.ReadByte();
					}
				}
				if (hasHeaderCrc)
				{
					reader.ReadUInt16();
				}
				MemoryStream buffer = new MemoryStream();
				while (true)
				{
					byte[] chunk = reader.ReadBytes(4096);
					if (chunk.Length == 0)
					{
						break;
					}
					buffer.Write(chunk, 0, chunk.Length);
				}
				byte[] data = buffer.ToArray();
				// The last four bytes that were read are left out of the range passed to
				// Decompress.
				return Decompress(data, 0, data.Length - 4);
			}
		}
		catch (Exception ex)
		{
			// Any failure, including a non-zero status from Decompress, is rethrown wrapped in
			// IGException with its message appended.
			throw IGException.Create(ManifestStrings.ResolveString(-42213637) + ex.Message, ex);
		}
		finally
		{
			if (stream != null)
			{
				stream.Close();
			}
		}
		return null;
	}

	private static byte[] Decompress(byte[] data, int offset, int count)
	{
		MemoryHandle handle = default(MemoryHandle);
		try
		{
			// A non-zero status throws. The bytes are copied from the native buffer only when
			// IsSatisfied returns false, and Commit runs in finally on every path.
			int status = NativeHandle5.Inflate(data, data.Length, offset, count, out handle, out int length);
			if (status != 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42213679) + status.ToString());
			}
			byte[] result = new byte[length];
			if (handle.IsSatisfied() == false)
			{
				NativeInterop.CopyArray(handle.DangerousGetHandle(), result, 0, length);
			}
			return result;
		}
		finally
		{
			handle.Commit();
		}
	}
}
