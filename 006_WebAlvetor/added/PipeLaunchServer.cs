using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Threading;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Launcher;

internal partial class PipeLaunchServer : IDisposable
{
	private readonly string pipeName;
	private readonly BinarySerializer serializer;
	private readonly EventWaitHandle launchEvent;
	private volatile bool stopping;

	public PipeLaunchServer(string pipeName, BinarySerializer serializer)
	{
		this.pipeName = pipeName;
		this.serializer = serializer;
		launchEvent = new EventWaitHandle(false, EventResetMode.AutoReset, pipeName);
	}

	public static EventWaitHandle OpenNamedEvent(string name)
	{
		return EventWaitHandle.OpenExisting(name);
	}

	public static bool IsServerRunning(string name)
	{
		EventWaitHandle existing;
		if (!EventWaitHandle.TryOpenExisting(name, out existing))
		{
			return false;
		}
		existing.Close();
		return true;
	}

	public void ServeRequests()
	{
		while (!stopping)
		{
			launchEvent.WaitOne();
			if (stopping)
			{
				break;
			}
			using (NamedPipeServerStream pipe = new NamedPipeServerStream(pipeName))
			{
				pipe.WaitForConnection();
				RpcResponse response;
				try
				{
					response = Perform(serializer.Deserialize(pipe));
				}
				catch (Exception e)
				{
					serializer.CompactGeneration();
					response = RpcResponse.Fail(IoHelpers.EnsureSerializable(e));
				}
				serializer.Serialize(pipe, response);
				serializer.EndWrite();
				serializer.AdvanceGeneration();
				serializer.Reset();
				pipe.WaitForPipeDrain();
			}
		}
	}

	private static RpcResponse Perform(object request)
	{
		LaunchInfo launch = request as LaunchInfo;
		if (launch != null)
		{
			return RpcResponse.Succeed(LogonProcessLauncher.StartProcessWithLogon(launch.UserName, launch.Domain, launch.Password, launch.LoadProfile, null, launch.ExecutablePath, launch.CommandLine, launch.Directory));
		}
		ProcessOperatonInfo operation = request as ProcessOperatonInfo;
		if (operation == null)
		{
			throw new NotSupportedException();
		}
		using (Process process = Process.GetProcessById(operation.ProcessId))
		{
			switch (operation.Operaton)
			{
			case ProcessOperaton.GetProcessExited:
				return RpcResponse.Succeed(process.HasExited);
			case ProcessOperaton.KillProcess:
				process.Kill();
				return RpcResponse.Succeed(null);
			case ProcessOperaton.CloseProcessStandardInput:
				process.StandardInput.Close();
				return RpcResponse.Succeed(null);
			default:
				throw new NotSupportedException();
			}
		}
	}

	public void StopServing()
	{
		stopping = true;
		launchEvent.Set();
	}

	public void Dispose()
	{
		launchEvent.Dispose();
	}
}
