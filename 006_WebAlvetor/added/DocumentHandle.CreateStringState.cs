using System;

// Restored for the build: DocumentHandle.ReadString hands `c.Fill` to string.Create (SpanAction<char, DocumentHandle>).
// ReadString's caller (ObjectCollection: the text between an entry's start and its header, "read directly from the
// file") reads the file's own bytes: Fill reads Length bytes at Offset through NSoup_GetUnderlyingStreamData (declared
// in DocumentHandle's NativeMethods, wrapped nowhere; its parameter list is position, length, buffer) and writes each
// byte as one char. Branches as GetCount picks them (the "2" name is this entry's 64-bit import). The entry's last
// (ref char) argument is not read by the code anywhere: a local is passed.
internal partial struct DocumentHandle
{
	private sealed partial class CreateStringState
	{
		public void Fill(Span<char> chars, DocumentHandle handle)
		{
			byte[] buffer = new byte[Length];
			char kind = '\0';
			if (WebAlvetor.IG.Internal.Product.Uses32Bit == false)
			{
				NativeMethods.NSoup_GetUnderlyingStreamData2(handle.m_handle, Offset, Length, buffer, ref kind);
			}
			else
			{
				NativeMethods.NSoup_GetUnderlyingStreamData(handle.m_handle, Offset, Length, buffer, ref kind);
			}
			for (int i = 0; i < chars.Length; i++)
			{
				chars[i] = (char)buffer[i];
			}
		}
	}
}
