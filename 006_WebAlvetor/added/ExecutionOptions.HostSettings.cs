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
