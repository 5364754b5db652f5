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

		public void Enter()
		{
			if (ended)
				throw new System.ObjectDisposedException(GetType().Name);
			entered = true;
		}

		public void Abandon()
		{
			entered = false;
			ended = true;
		}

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
