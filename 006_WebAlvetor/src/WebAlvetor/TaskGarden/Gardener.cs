/*
 * Small internal enums for licensing, deletion on termination, call status, request protocol and
 * process operations used by the task-running code.
 */
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Text.Json;
using System.Security.AccessControl;
using System.Security.Principal;
namespace WebAlvetor.TaskGarden {
	internal enum LicenseType {
		Trial,
		Standard
	}
	internal enum TerminationDeleteMethod {
		CommandLineDelay,
		ProcessExit
	}
}
namespace WebAlvetor.TaskGarden.Core {
	internal enum RpcStatus { 
		Failed, //must be 0 because of default process status
		Success, 
		InProgress 
	}
	internal enum RequestProtocol {
		Undefined,
		BeginCall,
		EndCall,
		FinalEndCall,
		Quit
	}
}
namespace WebAlvetor.TaskGarden.Launcher {
	/// <summary>
	/// Numbering starts at 1, so a zero (default) value matches no operation. KillProcess is 2 and
	/// CloseProcessStandardInput is 3.
	/// </summary>
	internal enum ProcessOperaton { 
		GetProcessExited=1, 
		KillProcess, 
		CloseProcessStandardInput }
}
