/*
 * Holds the settings for running work either through a worker session launched with these
 * credentials or through a ProcessHost. It also decides whether the current session counts as
 * interactive.
 */
using System.Security;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct ExecutionOptions {
  internal static bool SessionCheckDisabled;
  public string Server;
  public string UserName;
  public SecureString Password;
  public bool UseCredentials;
  public string WorkingDirectory;
  public string Domain;
  public string Account;
  public bool Secure;
  public bool Verbose;
  public bool Silent;
  public bool Cached;

  public ExecutionOptions(string workingDirectory) {
    Server = null;
    UserName = null;
    Password = null;
    UseCredentials = false;
    WorkingDirectory = workingDirectory;
    Domain = null;
    Account = null;
    Secure = false;
    Verbose = false;
    Silent = false;
    Cached = true;
  }

  /// <summary>
  /// True whenever SessionCheckDisabled is set. Otherwise it is true only for a non-empty path in a
  /// process whose session id is 0, and false if the session id cannot be read.
  /// </summary>
  public static bool IsInteractiveSession(string path) {
    if (SessionCheckDisabled) {
      return true;
    }
    if (!string.IsNullOrEmpty(path)) {
      try {
        return System.Diagnostics.Process.GetCurrentProcess().SessionId == 0;
      } catch {
      }
    }
    return false;
  }

  /// <summary>
  /// With useWorker, a failed base-path check throws CoreException, and the session client is
  /// disposed once Launch returns. Otherwise a ProcessHost is created with the Cached flag, which
  /// the constructor sets to true by default.
  /// </summary>
  public IFileSession RunWithContext(BinarySerializer serializer, bool useWorker) {
    if (useWorker) {
      if (!ProcessingWorker.CheckBasePath()) {
        throw new WebAlvetor.TaskGarden.Core.CoreException(ManifestStrings.ResolveString(-42351419));
      }
      using (PipeProcessClient client = ProcessingWorker.BeginSession(serializer)) {
        return client.Launch(Server, UserName, Password, UseCredentials, WorkingDirectory, Domain, Account);
      }
    }
    return new ProcessHost(GetHostSettings(), Cached);
  }
}
