/*
 * Exposes a started Process through IFileSession. The writer and the two readers are its standard
 * input, output and error streams. GetPosition returns the process id, CanSeek reports whether the
 * process has exited, and GetBufferSize returns its exit code. Rewind kills the process and
 * Truncate closes its input, each through ApartmentRunner with the ownsProcess flag.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal partial class ProcessHost : IFileSession, IDisposable
{
    protected readonly Process process;

    protected readonly bool ownsProcess;

    public ProcessHost(Process process, bool ownsProcess = true)
    {
        this.process = process;
        this.ownsProcess = ownsProcess;
    }

    public System.IO.StreamWriter OpenWriter()
    {
        return process.StandardInput;
    }

    public System.IO.StreamReader OpenReader()
    {
        return process.StandardOutput;
    }

    public System.IO.StreamReader OpenTextReader()
    {
        return process.StandardError;
    }

    public int GetPosition()
    {
        return process.Id;
    }

    public virtual bool CanSeek()
    {
        return process.HasExited;
    }

    public IntPtr GetHandleValue()
    {
        return process.Handle;
    }

    public int GetBufferSize()
    {
        // The exit code is read as a uint and cast to int, so 0xFFFFFFFF comes back as -1.
        uint exitCode = 0u;
        NativeMethods.TryGetExitCode(GetHandleValue(), out exitCode);
        return (int)exitCode;
    }

    public void Dispose()
    {
        if (process != null)
        {
            process.Dispose();
        }
    }

    public void FlushBuffer()
    {
        if (process != null)
        {
            process.Close();
        }
    }

    public virtual void Rewind()
    {
        ApartmentRunner.Execute(new Action(process.Kill), ApartmentState.Unknown, ownsProcess);
    }

    public virtual void Truncate()
    {
        ApartmentRunner.Execute(new Action(process.StandardInput.Close), ApartmentState.Unknown, ownsProcess);
    }
}
