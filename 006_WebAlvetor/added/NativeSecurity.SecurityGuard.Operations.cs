// Restored for the build: the operations the Office hosts call on the guard around opening or saving a document,
// each under the names the hosts give it (AutomationHost / ExcelAutomation / the Word host / WorkbookSession):
// - allow network access for a UNC path, before entering: AllowNetworkAccess / SetRemoteAccess / SetUncAccess /
//   ImpersonateGuest(true);
// - enter, just before the application's open/save call: Enter / Impersonate;
// - end after a failed call (the call threw while entered): Abandon / Exit / Terminate / EndImpersonation;
// - end after a successful call, or when entering threw: Dispose;
// - GetErrorText(): the text the guard collected during the call (the Word host searches it for one message before
//   retrying read-only), never null.
// The guard keeps that state; what it watches while entered (the application's window and process, which it is
// given) and collects is not shown anywhere: open. Without it the collected text stays empty.
internal partial class NativeSecurity
{
	internal sealed partial class SecurityGuard : System.IDisposable
	{
		private bool networkAccess;
		private bool entered;
		private bool ended;
		private readonly System.Text.StringBuilder errorText = new System.Text.StringBuilder();

		public void AllowNetworkAccess(bool value)
		{
			networkAccess = value;
		}

		public void SetRemoteAccess(bool value) { AllowNetworkAccess(value); }

		public void SetUncAccess(bool value) { AllowNetworkAccess(value); }

		public void ImpersonateGuest(bool value) { AllowNetworkAccess(value); }

		public void Enter()
		{
			if (ended)
				throw new System.ObjectDisposedException(GetType().Name);
			entered = true;
		}

		public void Impersonate() { Enter(); }

		public void Abandon()
		{
			entered = false;
			ended = true;
		}

		public void Exit() { Abandon(); }

		public void Terminate() { Abandon(); }

		public void EndImpersonation() { Abandon(); }

		public void Dispose()
		{
			entered = false;
			ended = true;
		}

		public string GetErrorText()
		{
			return errorText.ToString();
		}
	}
}
