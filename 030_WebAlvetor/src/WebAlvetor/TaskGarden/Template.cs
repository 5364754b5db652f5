using System.IO;
using System.Runtime.Remoting.Messaging;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.EnvironmentSpecific;

namespace WebAlvetor.TaskGarden {
  internal sealed class Template : System.IDisposable {
    string _fileName;
    bool _disposed;
    FileStream _stream;
    internal LoadingStrategy _loadingStrategy;

    public Template() {
      // A fresh temp file is used; Dispose deletes it.
      Init(System.IO.Path.GetTempFileName(), Platform.Current, Framework.Current, LoadingStrategy.LoadFrom);
    }
    public Template(string fileName) {
      Init(fileName, Platform.Current, Framework.Current, LoadingStrategy.LoadFrom);
    }
    public Template(Platform platform, Framework framework) {
      Init(System.IO.Path.GetTempFileName(), platform, framework, LoadingStrategy.LoadFrom);
    }
    public Template(string fileName, Platform platform, Framework framework) {
      Init(fileName, platform, framework, LoadingStrategy.LoadFrom);
    }
    internal Template(string fileName, Platform platform, Framework framework, LoadingStrategy loadingStrategy) {
      Init(fileName, platform, framework, loadingStrategy);
    }
    void Init(string fileName, Platform platform, Framework framework, LoadingStrategy loadingStrategy) {
      ClassicAspLiberator.Run(() => InitImpl(fileName, platform, framework, loadingStrategy));
    }
    void InitImpl(string fileName, Platform platform, Framework framework, LoadingStrategy loadingStrategy) {
      _fileName = fileName;
      _loadingStrategy = loadingStrategy;
      using (var f = File.Open(_fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite)) {
        var temp = System.IO.Path.GetTempFileName();
        try {
          // The invoker is generated into a scratch temp file, then copied into the template file.
          // The scratch file is deleted even if generation fails.
          ProcessGenerator.GenerateLocalInvoker(((System.Action<string[]>)RpcWorker.Trampoline).Method, temp, platform, framework, loadingStrategy);
          var b = File.ReadAllBytes(temp);
          f.Write(b, 0, b.Length);
        }
        finally {
          SilentFileDeleter.Delete(temp);
        }
        // A read handle is kept open for the life of the template. FileShare.ReadWrite lets it
        // open while the writer above is still open.
        _stream = File.Open(_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
      }
    }
    internal string FileName {
      get { return _fileName; }
    }
    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
    ~Template() {
      Dispose(false);
    }
    /// <summary>
    /// _disposed makes repeat calls do nothing. From the finalizer the stream is left alone, but
    /// the file is still deleted.
    /// </summary>
    void Dispose(bool disposing) {
      if (_disposed) {
        return;
      }
      if (disposing && (_stream != null)) {
        _stream.Dispose();
      }
      if (File.Exists(FileName)) {
        SilentFileDeleter.Delete(FileName);
      }
      _disposed = true;
    }
  }
}
