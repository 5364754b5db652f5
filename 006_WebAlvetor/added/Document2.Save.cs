using System;
using System.Runtime.InteropServices;

// Restored for the build: ToBytes() calls ToBytes(null), the byte-array form beside ToStream(callback): the same
// steps as ToStream (PrepareForSave, then the native save buffer through ImageGlueHelpers.ReadBuffer), copied into
// a managed array and the native block released, as ImageCodec.GetBytes copies and commits its render buffer.
internal partial class Document2
{
	internal byte[] ToBytes(NativeCallDispatcher.DispatchCallback a)
	{
		PrepareForSave();
		long b = 0;
		MemoryHandle c = ImageGlueHelpers.ReadBuffer(nativeDocument, a, null, out b);
		try
		{
			byte[] d = new byte[b];
			if (!c.IsSatisfied() && b > 0) Marshal.Copy(c.DangerousGetHandle(), d, 0, (int)b);
			return d;
		}
		finally
		{
			c.Commit();
			GC.KeepAlive(this);
		}
	}
}
