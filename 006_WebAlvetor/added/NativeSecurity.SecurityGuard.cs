// Restored for the build: NativeSecurity.SecurityGuard, the guard the Office hosts hold while they open a document
// (OptionsHandle.CreateSession makes it; the hosts name it NativeSecurity.SecurityGuard, WorkbookSession named the same
// returned object plain SecurityGuard: one type, the previous member-less top-level placeholder removed and that
// declaration qualified). Its constructor keeps what CreateSession hands it: the product, the application's window
// handle, the application's process id (the handle OptionsHandle records) and the inverted second context flag.
// Left open: its operations, which the hosts call under several names each (allow UNC/remote access:
// AllowNetworkAccess/SetRemoteAccess/SetUncAccess/ImpersonateGuest; enter: Enter/Impersonate; end after a failed
// open: Abandon/Exit/Terminate/EndImpersonation; Dispose; GetErrorText): what they do is not shown.
internal partial class NativeSecurity
{
	internal sealed partial class SecurityGuard
	{
		private readonly ProductKind product;
		private readonly System.IntPtr window;
		private readonly int processId;
		private readonly bool flag;

		public SecurityGuard(ProductKind product, System.IntPtr window, int processId, bool flag)
		{
			this.product = product;
			this.window = window;
			this.processId = processId;
			this.flag = flag;
		}
	}
}
