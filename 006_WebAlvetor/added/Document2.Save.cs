using System;
using System.Runtime.InteropServices;

// The document saved into a byte array, by the same steps as ToStream.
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
