using System;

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
