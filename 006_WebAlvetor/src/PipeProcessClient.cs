/*
 * Client for a named-pipe server that launches processes and runs operations on them. Each request
 * sets the named event opened under the pipe's name, connects the pipe, writes a request with the
 * shared serializer and reads back an RpcResponse. A status other than success becomes a
 * CoreException carrying the remote exception. Launch returns a RemoteProcess wrapping the new
 * process. That wrapper's exit check, kill and standard-input fallback each open a session, make
 * one call and dispose it.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Launcher;

internal sealed class PipeProcessClient : IDisposable {
	/// <summary>
	/// Process host over a launched process whose overrides call the server through BeginSession,
	/// disposing the session after one request, since a pipe client can connect only once.
	/// </summary>
	internal sealed class RemoteProcess : ProcessHost {
		private readonly BinarySerializer serializer;

		public RemoteProcess(int a, BinarySerializer b) : base(Process.GetProcessById(a), true) {
			serializer = b;
		}

		[SpecialName]
		public override bool CanSeek() {
			using PipeProcessClient client = ProcessingWorker.BeginSession(serializer);
			return client.IsProcessExited(GetPosition());
		}

		public override void Rewind() {
			using PipeProcessClient client = ProcessingWorker.BeginSession(serializer);
			client.KillProcess(GetPosition());
		}

		public override void Truncate() {
			try {
				// If the local truncate throws, the exception is swallowed and the server is asked
				// to close standard input instead.
				base.Truncate();
			} catch {
				using PipeProcessClient client = ProcessingWorker.BeginSession(serializer);
				client.CloseStandardInput(GetPosition());
			}
		}
	}

	private NamedPipeClientStream pipe;

	private BinarySerializer serializer;

	private EventWaitHandle launchEvent;

	public PipeProcessClient(string a, BinarySerializer b) {
		pipe = new NamedPipeClientStream(a);
		serializer = b;
		launchEvent = PipeLaunchServer.OpenNamedEvent(a);
	}

	public void Dispose() {
		if (pipe != null) {
			pipe.Dispose();
		}
		if (launchEvent != null) {
			launchEvent.Close();
		}
	}

	public IFileSession Launch(string a, string b, SecureString e, bool g, string i, string m, string p) {
		// Sets the server's event before Connect, which waits with no timeout until the server
		// accepts.
		launchEvent.Set();
		LaunchInfo launchInfo = new LaunchInfo(a, b, e, g, i, m, p);
		pipe.Connect();
		serializer.Serialize(pipe, launchInfo);
		serializer.EndWrite();
		RpcResponse rpcResponse = (RpcResponse)serializer.Deserialize(pipe);
		serializer.AdvanceGeneration();
		serializer.Reset();
		if (rpcResponse.Status != RpcStatus.Success) {
			throw new CoreException(ManifestStrings.ResolveString(-42344643), rpcResponse.Exception);
		}
		// The return value is cast to int and used as a process id, so a value that is not an int
		// throws InvalidCastException.
		return new RemoteProcess((int)rpcResponse.ReturnValue, serializer);
	}

	public bool IsProcessExited(int a) {
		RpcResponse rpcResponse = SendOperation(a, ProcessOperaton.GetProcessExited);
		if (rpcResponse.Status != RpcStatus.Success) {
			throw new CoreException(ManifestStrings.ResolveString(-42344683), rpcResponse.Exception);
		}
		// A return value that is not a bool is treated as not exited.
		return rpcResponse.ReturnValue is bool && (bool)rpcResponse.ReturnValue;
	}

	public void KillProcess(int a) {
		RpcResponse rpcResponse = SendOperation(a, ProcessOperaton.KillProcess);
		if (rpcResponse.Status != RpcStatus.Success) {
			throw new CoreException(ManifestStrings.ResolveString(-42344630), rpcResponse.Exception);
		}
	}

	public void CloseStandardInput(int a) {
		RpcResponse rpcResponse = SendOperation(a, ProcessOperaton.CloseProcessStandardInput);
		if (rpcResponse.Status != RpcStatus.Success) {
			throw new CoreException(ManifestStrings.ResolveString(-42344620), rpcResponse.Exception);
		}
	}

	private RpcResponse SendOperation(int a, ProcessOperaton b) {
		launchEvent.Set();
		pipe.Connect();
		ProcessOperatonInfo processOperatonInfo = new ProcessOperatonInfo(a);
		processOperatonInfo.Operaton = b;
		RpcResponse result;
		try {
			serializer.Serialize(pipe, processOperatonInfo);
			serializer.EndWrite();
			RpcResponse result2 = (RpcResponse)serializer.Deserialize(pipe);
			result = result2;
		} catch {
			serializer.CompactGeneration();
			throw;
		}
		serializer.AdvanceGeneration();
		serializer.Reset();
		return result;
	}
}
