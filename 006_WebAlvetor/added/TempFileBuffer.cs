using System.IO;

internal sealed class TempFileBuffer : ITextSession, System.IDisposable
{
    private string fileName;
    private JobFileMode platform;
    private JobFileShare framework;
    private JobFileOptions loadingStrategy;
    private bool disposed;

    public TempFileBuffer()
        : this(Path.GetTempFileName(), 0, 0, JobFileOptions.LoadFrom)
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
