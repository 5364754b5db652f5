using System;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;

[SecuritySafeCritical]
internal sealed class SharedFileCache : IDisposable
{
    public string PrimaryKey;

    public string SecondaryKey;

    public string TertiaryKey;

    public string Location;

    public int CreateFlags;

    public FileStream BackingStream;

    public Semaphore SyncSemaphore;

    public TimeSpan? Timeout;

    public SafeKernelHandle Handle;

    public string ConfigText = string.Empty;

    public SharedFileCache(string a, string b, string e, string g)
    {
        PrimaryKey = a;
        SecondaryKey = b;
        TertiaryKey = e;
        Location = g;
    }

    /// <summary>
    /// Locked so concurrent calls release each resource once; fields are nulled so repeated calls
    /// do nothing.
    /// </summary>
    [SecuritySafeCritical]
    public void Dispose()
    {
        lock (this)
        {
            if (BackingStream != null)
            {
                BackingStream.Dispose();
                BackingStream = null;
            }
            if (SyncSemaphore != null)
            {
                SyncSemaphore.Dispose();
                SyncSemaphore = null;
            }
            if (Handle != null)
            {
                // The job is terminated with exit code 1 before its handle is closed.
                Release(1u);
                Handle.Dispose();
                Handle = null;
            }
        }
    }

    /// <summary>
    /// Starts the job and waits; on success returns a snapshot, otherwise terminates it and throws
    /// with the elapsed milliseconds. The handle is always closed afterwards.
    /// </summary>
    public SharedInfo Acquire()
    {
        try
        {
            DateTime now = DateTime.Now;
            Open();
            if (WaitForCompletion(Handle, Timeout))
            {
                return Snapshot();
            }
            string text = Release(1053u);
            // A termination message becomes the inner exception; when termination succeeded there
            // is none.
            Exception innerException = (string.IsNullOrEmpty(text) ? null : new Exception(text));
            DateTime now2 = DateTime.Now;
            TimeSpan timeSpan = now2.Subtract(now);
            long num = (long)timeSpan.TotalMilliseconds;
            throw new Exception($"{ManifestStrings.ResolveString(-42182445)}{num}{ManifestStrings.ResolveString(-42182385)}", innerException);
        }
        finally
        {
            if (Handle != null)
            {
                Handle.Dispose();
                Handle = null;
            }
        }
    }

    /// <summary>
    /// Clears earlier state first; refuses 32-bit processes; keeps the library loaded only while
    /// the job starts.
    /// </summary>
    public void Open()
    {
        PrepareDiagnostics();
        if (IntPtr.Size == 4)
        {
            throw new Exception(ManifestStrings.ResolveString(-42182382));
        }
        using (NativeJobs.LoadLibrary(Location))
        {
            string error = null;
            int errorCode = 0;
            Handle = NativeJobs.StartJob(PrimaryKey, SecondaryKey, CreateFlags, TertiaryKey, ConfigText, out errorCode, out error);
            if (Handle.IsInvalid)
            {
                throw new Exception((!string.IsNullOrWhiteSpace(error)) ? error : ManifestStrings.ResolveString(-42182320));
            }
        }
    }

    public bool IsSignaled()
    {
        if (Handle == null || Handle.IsInvalid)
        {
            return false;
        }
        // A zero timeout polls once without blocking.
        return NativeJobs.WaitForJob(Handle, 0) != 0;
    }

    public int[] GetIds()
    {
        if (Handle == null || Handle.IsInvalid)
        {
            return null;
        }
        return QueryProcessIds(Handle);
    }

    /// <summary>
    /// With no handle, the job counts as finished.
    /// </summary>
    public bool WaitFor(TimeSpan? a)
    {
        if (Handle == null)
        {
            return true;
        }
        return WaitForCompletion(Handle, a);
    }

    public string Release(uint a)
    {
        if (Handle != null)
        {
            return TerminateJob(Handle, a);
        }
        return null;
    }

    private static bool WaitForCompletion(SafeKernelHandle a, TimeSpan? b)
    {
        // A null timeout becomes 0 ms, so the wait checks once and returns instead of blocking.
        int num = (b.HasValue ? ((int)b.Value.TotalMilliseconds) : 0);
        // A result of zero means the object was signalled within the timeout.
        return NativeJobs.WaitForJob(a, num) == 0;
    }

    private static string TerminateJob(SafeKernelHandle a, uint b)
    {
        if (a.IsInvalid)
        {
            return ManifestStrings.ResolveString(-42182235);
        }
        if (a.IsClosed)
        {
            return ManifestStrings.ResolveString(-42182162);
        }
        if (NativeJobs.TerminateJobObject(a, b) == 0)
        {
            return $"{ManifestStrings.ResolveString(-42181074)}{NativeMemory.GetLastError()}";
        }
        // On success the handle is disposed here, so callers see it as closed.
        a.Dispose();
        return null;
    }

    /// <summary>
    /// Retries up to 10 times, growing the buffer from 10 entries, until the query fits the list.
    /// </summary>
    private static int[] QueryProcessIds(SafeKernelHandle a)
    {
        uint num = 10u;
        for (int i = 0; i < 10; i++)
        {
            NativeJobs.ProcessIdList processIdList = new NativeJobs.ProcessIdList(num);
            nint intPtr = processIdList.ToNative();
            try
            {
                uint lengthNeeded = 0u;
                if (NativeJobs.QueryInformationJobObject(a, 3, intPtr, processIdList.GetByteSize(), ref lengthNeeded) != 0)
                {
                    processIdList.ReadFrom(intPtr);
                    int[] array = new int[(int)processIdList.NumberOfProcessIdsInList];
                    for (int j = 0; j < (long)(ulong)processIdList.NumberOfProcessIdsInList; j++)
                    {
                        array[j] = (int)processIdList.ProcessIds[j];
                    }
                    return array;
                }
            }
            finally
            {
                processIdList.FreeNative(intPtr);
            }
            // Doubles the buffer, capped at twice the assigned-process count reported by the last
            // query.
            num = Math.Min(num * 2, processIdList.NumberOfAssignedProcesses * 2);
        }
        throw new Exception($"{ManifestStrings.ResolveString(-42181106)}{NativeMemory.GetLastError()}");
    }

    public SharedInfo Snapshot()
    {
        SharedInfo info = new SharedInfo();
        info.Contents = ReadContents();
        // Releases one diagnostics semaphore slot and records the count it held before.
        info.ReleaseCount = ((SyncSemaphore != null) ? SyncSemaphore.Release() : 0);
        NativeJobs.BasicAndIoAccounting[] array = new NativeJobs.BasicAndIoAccounting[1];
        System.Runtime.InteropServices.GCHandle gCHandle = default(System.Runtime.InteropServices.GCHandle);
        try
        {
            // The array is pinned so native code can write the accounting structure into it.
            gCHandle = System.Runtime.InteropServices.GCHandle.Alloc(array, System.Runtime.InteropServices.GCHandleType.Pinned);
            uint sizeOf = (uint)System.Runtime.InteropServices.Marshal.SizeOf(array[0].GetType());
            uint lengthNeeded = 0u;
            if (NativeJobs.QueryInformationJobObject(Handle, 8, gCHandle.AddrOfPinnedObject(), sizeOf, ref lengthNeeded) == 0)
            {
                throw new Exception($"{ManifestStrings.ResolveString(-42181106)}{NativeMemory.GetLastError()}");
            }
        }
        finally
        {
            if (gCHandle.IsAllocated)
            {
                gCHandle.Free();
            }
        }
        info.ReadBytes = array[0].BasicAccounting.TotalUserTime;
        info.WriteBytes = array[0].BasicAccounting.TotalKernelTime;
        info.ReadCount = array[0].BasicAccounting.TotalPageFaultCount;
        info.WriteCount = array[0].BasicAccounting.TotalProcesses;
        info.PeakReadBytes = array[0].IoAccounting.ReadOperationCount;
        info.PeakWriteBytes = array[0].IoAccounting.WriteOperationCount;
        info.PeakTotal = array[0].IoAccounting.OtherOperationCount;
        // The same handle variable is reused; the first pinning was freed in the finally above.
        NativeJobs.JobLimitBundle[] limits = new NativeJobs.JobLimitBundle[1];
        try
        {
            gCHandle = System.Runtime.InteropServices.GCHandle.Alloc(limits, System.Runtime.InteropServices.GCHandleType.Pinned);
            uint sizeOf = (uint)System.Runtime.InteropServices.Marshal.SizeOf(limits[0].GetType());
            uint lengthNeeded = 0u;
            if (NativeJobs.QueryInformationJobObject(Handle, 9, gCHandle.AddrOfPinnedObject(), sizeOf, ref lengthNeeded) == 0)
            {
                throw new Exception($"{ManifestStrings.ResolveString(-42181106)}{NativeMemory.GetLastError()}");
            }
        }
        finally
        {
            if (gCHandle.IsAllocated)
            {
                gCHandle.Free();
            }
        }
        info.HandleCount = limits[0].PeakMemoryUsed.ToUInt64();
        return info;
    }

    /// <summary>
    /// Rereads from the start; the whole file goes into one buffer and is decoded as UTF-8.
    /// </summary>
    private string ReadContents()
    {
        if (BackingStream == null)
        {
            return null;
        }
        BackingStream.Position = 0L;
        byte[] array = new byte[BackingStream.Length];
        BackingStream.Read(array, 0, array.Length);
        return Encoding.UTF8.GetString(array);
    }

    /// <summary>
    /// The first config line must start with the expected prefix; its text from index 11 is a path
    /// that must not exist yet.
    /// </summary>
    private void PrepareDiagnostics()
    {
        Dispose();
        if (string.IsNullOrEmpty(ConfigText))
        {
            return;
        }
        string[] array = ConfigText.Split(new char[2] { '\r', '\n' });
        if (array.Length == 0 || !array[0].StartsWith(ManifestStrings.ResolveString(-42181024)))
        {
            throw new Exception(ManifestStrings.ResolveString(-42181002));
        }
        string text = array[0].Substring(11);
        if (File.Exists(text))
        {
            throw new Exception(ManifestStrings.ResolveString(-42180949));
        }
        // Delete-on-close keeps the file only while the stream is open; sharing lets the job write
        // to it at the same time.
        BackingStream = new FileStream(text, FileMode.Create, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose);
        string text2 = Path.GetFileName(text);
        // The semaphore name includes the file name, so a different file gives a different
        // semaphore.
        SyncSemaphore = new Semaphore(0, int.MaxValue, ManifestStrings.ResolveString(-42180982) + text2 + ManifestStrings.ResolveString(-42180988));
    }

    public static void SetLogPath(string a)
    {
        NativeJobs.Report(a);
    }

    internal sealed class SharedInfo
    {
        public string Contents;

        public int ReleaseCount;

        public ulong ReadBytes;

        public ulong WriteBytes;

        public uint ReadCount;

        public uint WriteCount;

        public ulong PeakReadBytes;

        public ulong PeakWriteBytes;

        public ulong PeakTotal;

        public ulong HandleCount;

        public SharedInfo()
        {
        }
    }
}
