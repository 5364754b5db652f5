/*
 * The constructor stores a handle from NativeLoader.amdo(amdb()) in globalHandle, then throws when
 * NativeLoader.amdp returns false for the argument.
 */
using System;

internal sealed partial class NativeHandleGuard : IDisposable
{
#region Storage.
	private IntPtr globalHandle;
#endregion

	#region Construction.
	[System.Security.SecuritySafeCritical]
	public NativeHandleGuard(dje_zRHNB55RNDRLTY523Y27N7BJUX2C3AYEUC4U68D6PM5SJKJ8JEPR5E_ejd wp)
	{
		globalHandle=NativeLoader.amdo(NativeLoader.amdb());
		if(!NativeLoader.amdp(wp))
			throw new Exception(StringTable.adwg(1990407154));
	}
	#endregion
}
