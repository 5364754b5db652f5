/*
 * Byte sink that forwards writes and checkpoints to an RpcProgressResponse and turns a Failed
 * status into OperationTimedOutException. Cancellation comes from the public token field, which by
 * default is never cancelled.
 */
using System;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

internal class RpcProgressWriter : IBufferSink, IPageLoader, IEnabledState
{
	public System.Threading.CancellationToken cancellationToken;

	protected RpcProgressResponse response;

	public RpcProgressWriter(RpcProgressResponse progressResponse)
	{
		response = progressResponse;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsCancelled()
	{
		return cancellationToken.IsCancellationRequested;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsReady()
	{
		// Returns false until cancellation is requested, and after that returns true once the
		// response, read under its lock, has left InProgress.
		if (!IsCancelled())
		{
			return false;
		}
		lock (response)
		{
			return response.Status != RpcStatus.InProgress;
		}
	}

	void IPageLoader.Reset()
	{
		throw new InvalidOperationException();
	}

	public void Flush()
	{
		if (response.MarkCheckpoint() == RpcStatus.Failed)
		{
			throw new OperationTimedOutException();
		}
	}

	/// <summary>
	/// Returns the first problem rather than throwing it, checking count, then a null buffer, then
	/// the offset range. For example, with length 10, offset 8 and count 3 it fails because 3
	/// exceeds the 2 bytes left.
	/// </summary>
	protected static System.Exception ValidateBuffer(byte[] buffer, int offset, int count)
	{
		if (count < 0)
		{
			return new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42206034), ManifestStrings.ResolveString(-42206189));
		}
		else if (buffer == null)
		{
			return new ArgumentNullException(ManifestStrings.ResolveString(-42345941));
		}
		else if (offset < 0)
		{
			return new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42041381), ManifestStrings.ResolveString(-42206141));
		}
		else if (offset > buffer.Length)
		{
			return new ArgumentException(ManifestStrings.ResolveString(-42041381), ManifestStrings.ResolveString(-42205973));
		}
		else if (count > buffer.Length - offset)
		{
			return new ArgumentException(ManifestStrings.ResolveString(-42206034), ManifestStrings.ResolveString(-42206022));
		}
		else
		{
			return null;
		}
	}

	public void Write(byte[] buffer, int offset, int count)
	{
		// A zero count returns before validation, so even a null buffer is accepted.
		if (count == 0)
		{
			return;
		}
		System.Exception error;
		error = ValidateBuffer(buffer, offset, count);
		if (error != null)
		{
			throw error;
		}
		bool flag = true;
		if (response.Write(buffer, offset, count, ref flag) == RpcStatus.Failed)
		{
			throw new OperationTimedOutException();
		}
	}
}
