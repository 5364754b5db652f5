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
