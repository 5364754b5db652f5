using System.IO;

// Restored for the build: missing here; the 030 copy's TaskGarden.Template, under the names 006 uses: the launch
// spec of the managed worker (ProxyBase.EnsureResource makes one on first need; ImageUrlLoader names the file in its
// retained temp directory), whose executable is an invoker generated with CodeDOM into the file (030: platform,
// framework, loading strategy). The generation is done where the worker would start (RemoteProcessHost), which
// this platform cannot do; the file name is kept and the file removed on Dispose as in the 030 copy.
internal sealed class TempFileBuffer : ITextSession, System.IDisposable
{
    private string fileName;
    private JobFileMode platform;
    private JobFileShare framework;
    private JobFileOptions loadingStrategy;
    private bool disposed;

    public TempFileBuffer()
        : this(Path.GetTempFileName(), (JobFileMode)0, (JobFileShare)0, JobFileOptions.LoadFrom)
    {
    }

    public TempFileBuffer(string fileName, JobFileMode platform, JobFileShare framework, JobFileOptions loadingStrategy)
    {
        this.fileName = fileName;
        this.platform = platform;
        this.framework = framework;
        this.loadingStrategy = loadingStrategy;
    }

    public string GetSourceName()
    {
        return fileName;
    }

    /// <summary>
    /// The invoker takes no arguments of its own.
    /// </summary>
    public string GetTargetName()
    {
        return null;
    }

    /// <summary>
    /// Whether the generated invoker is held open: never generated here.
    /// </summary>
    public bool IsOpen()
    {
        return false;
    }

    public void Dispose()
    {
        if (disposed)
            return;
        if (File.Exists(fileName))
        {
            try { File.Delete(fileName); } catch (IOException) { } catch (System.UnauthorizedAccessException) { }
        }
        disposed = true;
    }
}
