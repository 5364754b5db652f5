/*
 * Wraps one FontHandle in a struct whose field layout the runtime may choose.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct HandleHolder
{
	public FontHandle Handle;

	public HandleHolder(FontHandle handle)
	{
		this.Handle = handle;
	}
}
