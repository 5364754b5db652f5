using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Threading;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Windows;

namespace WebAlvetor.TaskGarden.Launcher {
  internal class Client : IDisposable {
    NamedPipeClient _client;
    EventWaitHandle _pulse;
    public Client(string serverPipeName) {
      _client = new NamedPipeClient(serverPipeName);
      _pulse = Server.GetPulseForServer(serverPipeName);
    }
    [Conditional("DEBUG")]
    static void Log(string message) {
    }
    public Process LaunchAsUser(string username, string domain, string password, string fileName, string args) {
      // Request and reply share one pipe stream, so calls on one Client must not overlap. The
      // server's pulse event is set before the request is written.
      _pulse.Set();
      var f = LooseBinaryFormatterBuilder.Instance;
      f.Serialize(_client.Stream, new LaunchInfo(username, domain, password, fileName, args));
      var retVal = (RpcReturnValue)f.Deserialize(_client.Stream);
      if (retVal.Status != RpcStatus.Success) {
        throw new CoreException("Failed to launch process as user.", retVal.Exception);
      }
      // ReturnValue holds the launched process id. The lookup throws if that process has already
      // exited.
      return Process.GetProcessById((int)retVal.ReturnValue);
    }
    public void Dispose() {
      if (_client != null) {
        _client.Dispose();
      }
      if (_pulse != null) {
        _pulse.Close();
      }
    }
  }
}
