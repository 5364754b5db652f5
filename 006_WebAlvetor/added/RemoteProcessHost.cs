using System;
using System.IO;

internal partial class RemoteProcessHost : IDisposable
{
    private readonly Action<AssemblyLoaderBase, BinarySerializer, Stream, Stream> serverMain;
    private readonly DocumentOptions options;
    private readonly ITextSession launchSpec;

    public RemoteProcessHost(Action<AssemblyLoaderBase, BinarySerializer, Stream, Stream> serverMain, DocumentOptions options, ITextSession launchSpec)
    {
        this.serverMain = serverMain;
        this.options = options;
        this.launchSpec = launchSpec;
    }

    public WebAlvetor.TaskGarden.InstanceServerInfo StartRemoteProcess(BinarySerializer serializer)
    {
        throw new PlatformNotSupportedException("The worker process cannot be started on this platform: its executable" + (launchSpec == null ? "" : " (" + launchSpec.GetSourceName() + ")") + " is a generated (CodeDOM) or native Windows host.");
    }

    /// <summary>
    /// The worker's entry, called from the native worker host with its arguments.
    /// </summary>
    internal static void RunRemoteEntry(int mode, string path, string[] args)
    {
        throw new PlatformNotSupportedException("The worker process entry is called from a native Windows host, which this platform does not have.");
    }

    /// <summary>
    /// The runtime the worker is started on: the one this process runs.
    /// </summary>
    public int GetRuntimeVersion()
    {
        return Environment.Version.Major;
    }

    public Stream GetOutputStream()
    {
        throw new InvalidOperationException("The worker process is not running.");
    }

    public Stream GetInputStream()
    {
        throw new InvalidOperationException("The worker process is not running.");
    }

    /// <summary>
    /// Whether the worker process has ended: true, since none is running.
    /// </summary>
    public bool HasExited()
    {
        return true;
    }

    /// <summary>
    /// What the ended worker left in its output: nothing.
    /// </summary>
    public string ReadRemainingOutput()
    {
        return null;
    }

    public void CloseOutput()
    {
    }

    public void Dispose()
    {
    }
}
