/*
 * Declares internal enums for licence kind, deletion on termination, request protocol steps, call
 * status and launcher process operations.
 */
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Security.Principal;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.ImageGlue9;
using Microsoft.Win32;
namespace WebAlvetor.TaskGarden
{
	internal enum LicenseType
	{
		Trial,
		Standard
	}
	internal enum TerminationDeleteMethod
	{
		CommandLineDelay,
		ProcessExit
	}
}
namespace WebAlvetor.TaskGarden.Core
{
	internal enum RequestProtocol
	{
		Undefined,
		BeginCall,
		EndCall,
		FinalEndCall,
		Quit
	}
	internal enum RpcStatus
	{
		Failed,
		Success,
		InProgress
	}
}
namespace WebAlvetor.TaskGarden.Launcher
{
	/// <summary>
	/// Numbering starts at 1, so default(ProcessOperaton), which is 0, matches no named member.
	/// </summary>
	internal enum ProcessOperaton
	{
		GetProcessExited = 1,
		KillProcess = 2,
		CloseProcessStandardInput = 3
	}
}
