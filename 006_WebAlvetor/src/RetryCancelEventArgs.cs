/// <summary>
/// Carries a cancel flag, an exception and an error code, plus an integer retry state that counts
/// as a retry request whenever it is nonzero.
/// </summary>
internal sealed class RetryCancelEventArgs : System.ComponentModel.CancelEventArgs
{
	private System.Exception error;

	private int errorCode;

	private int retryState;

	public RetryCancelEventArgs(bool cancel, System.Exception e, int code)
		: base(cancel)
	{
		error = e;
		errorCode = code;
	}

	public System.Exception GetError()
	{
		return error;
	}

	public int GetErrorCode()
	{
		return errorCode;
	}

	public bool IsRetryRequested()
	{
		return retryState != 0;
	}

	public void SetRetryRequested(bool v)
	{
		if (!v)
		{
			retryState = 0;
		}
		else if (retryState <= 0)
		{
			retryState = 1;
		}
	}

	internal int GetRetryState()
	{
		return retryState;
	}

	internal void SetRetryState(int v)
	{
		retryState = v;
	}
}
