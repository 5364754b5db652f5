// Restored for the build: the progress writer RpcServer hands a remote method whose progress parameter is declared as
// IStreamWriter (`parameterType == typeof(IStreamWriter) ? new RpcProgressWaiter(response) : new RpcProgressWriter(response)`,
// stored in the same RpcProgressWriter variable). It is the plain writer plus IStreamWriter's two Write forms, which
// are RpcProgressResponse's two Write overloads with the same parameter lists (the caller's lend flag passed through as
// the response's isBorrowed); each is checked as the plain Write checks its call (a finished response reads as a
// timed-out operation).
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
