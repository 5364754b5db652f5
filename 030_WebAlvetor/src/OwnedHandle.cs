/*
 * Wraps a native pointer and an Atom2 value, and releases them through
 * NativeHandle2.ClearDecompressedStream when disposed or finalized, passing the OwnsHandle flag
 * along.
 */
using System;

#region OwnedHandle

sealed class OwnedHandle : IDisposable
{
	Atom2 which;
	public readonly IntPtr        Handle;
	public readonly uint          Flags;
	public bool                   OwnsHandle;

	public OwnedHandle(Atom2 which,IntPtr p,uint rowbytes,bool fmt = false)
	{
		this.which      = which;
		this.Handle     = p;
		this.Flags      = rowbytes;
		this.OwnsHandle = fmt;
	}

	~OwnedHandle()
	{
		Dispose();
	}

	public void Dispose()
	{
		if (!which.IsNull() && Handle!=IntPtr.Zero)
		{
			NativeHandle2.ClearDecompressedStream(which,OwnsHandle);
			// Resetting to default stops later Dispose or finalizer calls from releasing again, if
			// IsNull reports true for a default Atom2.
			which = default(Atom2);
		}
		GC.KeepAlive(this);
		GC.SuppressFinalize(this);
	}
}

#endregion
