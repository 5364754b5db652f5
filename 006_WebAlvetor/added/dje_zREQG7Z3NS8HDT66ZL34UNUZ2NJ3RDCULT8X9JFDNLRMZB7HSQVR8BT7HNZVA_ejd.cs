using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal partial class dje_zREQG7Z3NS8HDT66ZL34UNUZ2NJ3RDCULT8X9JFDNLRMZB7HSQVR8BT7HNZVA_ejd : SafeHandleZeroOrMinusOneIsInvalid
{
	public dje_zREQG7Z3NS8HDT66ZL34UNUZ2NJ3RDCULT8X9JFDNLRMZB7HSQVR8BT7HNZVA_ejd() : this(IntPtr.Zero, true)
	{
	}

	public dje_zREQG7Z3NS8HDT66ZL34UNUZ2NJ3RDCULT8X9JFDNLRMZB7HSQVR8BT7HNZVA_ejd(IntPtr handle, bool ownsHandle) : base(ownsHandle)
	{
		SetHandle(handle);
	}

	[DllImport("user32.dll", EntryPoint = "CloseWindowStation", SetLastError = true)]
	private static extern bool CloseWindowStation(IntPtr station);

	protected override bool ReleaseHandle()
	{
		return CloseWindowStation(handle);
	}
}
