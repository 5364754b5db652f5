/*
 * A disposable object that attaches to a native handle given as an IntPtr.
 */
#pragma warning disable 1591
#region Using directives

using System;

#endregion

internal interface IUnmanagedHandle : IDisposable
{
#region Methods

	void Attach(IntPtr hMan);

#endregion
}
