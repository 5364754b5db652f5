/*
 * Disposable scope that saves the value from NativeLoader.amds, then calls amdt with the given
 * kind and throws if that fails.
 */
using System;
using System.ComponentModel;
using System.Security;

internal sealed partial class NativeHandleScope : IDisposable
{
    private IntPtr _OldCodePage;

    [SecuritySafeCritical]
    public NativeHandleScope(NativeScopeKind _CodePage)
    {
        _OldCodePage = NativeLoader.amds();

        if (!NativeLoader.amdt(_CodePage))
        {
            // A Win32Exception built without arguments takes the last Win32 error code; it is
            // attached as the inner exception.
            throw new Exception("Unable to unlock CodePage.", new Win32Exception());
        }
    }
}
