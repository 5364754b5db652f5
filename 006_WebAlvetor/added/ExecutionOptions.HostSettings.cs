// Restored for the build: RunWithContext starts the codec helper in a local ProcessHost when no launch worker is used
// (`new ProcessHost(GetHostSettings(), Cached)`; "the credential fields are not used"); GetHostSettings is missing.
// The fields' roles follow from the worker path beside it: client.Launch(Server, UserName, Password, UseCredentials,
// WorkingDirectory, Domain, Account) fills LaunchInfo(userName, domain, password, loadProfile, executablePath,
// directory, commandLine), and CodecSessionPool builds the options from the helper executable's path
// (`new ExecutionOptions(path)`, i.e. WorkingDirectory) and its directory (Domain). So the local process runs
// WorkingDirectory in Domain with Account as its command line; ProcessHost talks to it through its standard input,
// output and error, which are redirected; Silent starts it without a window. The process is started here, as
// ProcessHost needs a running process (its id, streams).
using System.Diagnostics;

internal partial struct ExecutionOptions
{
  private Process GetHostSettings()
  {
    ProcessStartInfo info = new ProcessStartInfo(WorkingDirectory, Account ?? string.Empty);
    if (!string.IsNullOrEmpty(Domain))
      info.WorkingDirectory = Domain;
    info.UseShellExecute = false;
    info.RedirectStandardInput = true;
    info.RedirectStandardOutput = true;
    info.RedirectStandardError = true;
    info.CreateNoWindow = Silent;
    return Process.Start(info);
  }
}
