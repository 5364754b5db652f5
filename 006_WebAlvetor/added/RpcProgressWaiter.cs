using System;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

internal sealed class RpcProgressWaiter : RpcProgressWriter, IStreamWriter
{
	public RpcProgressWaiter(RpcProgressResponse progressResponse) : base(progressResponse)
	{
	}

	void IStreamWriter.Write(byte[] buffer, int offset, int count, ref bool isBorrowed)
	{
		if (count == 0)
		{
			return;
		}
		Exception error = ValidateBuffer(buffer, offset, count);
		if (error != null)
		{
			throw error;
		}
		if (response.Write(buffer, offset, count, ref isBorrowed) == RpcStatus.Failed)
		{
			throw new OperationTimedOutException();
		}
	}

	void IStreamWriter.Write(IntPtr source, int count)
	{
		if (response.Write(source, count) == RpcStatus.Failed)
		{
			throw new OperationTimedOutException();
		}
	}
}
