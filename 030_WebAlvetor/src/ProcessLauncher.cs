/*
 * Creates a uniquely named working directory under the root returned by FileHelper.accr,
 * optionally inside a subfolder, and deletes it again in Dispose. In tagged mode each folder name
 * starts with the current process id and a separator, so a later instance can delete folders whose
 * process is no longer running. Lock holds a handle from NativeMethods2.uao on the directory until
 * Unlock or Dispose. If the delete fails and retry is enabled, one more attempt runs on a timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.ImageGlue.Internal;

internal sealed class ProcessLauncher : IDisposable {
    private string path;
    private bool retryOnFailure;
    private SafeFileHandle lockHandle;

    public ProcessLauncher() : this(null) { }

    public ProcessLauncher(string subFolder) : this(subFolder, false) { }

    public ProcessLauncher(string subFolder, bool tagWithProcess) {
        string root = FileHelper.accr();
        if (!string.IsNullOrEmpty(subFolder)) {
            root = Path.Combine(root, subFolder);
        }
        if (!Directory.Exists(root)) {
            Directory.CreateDirectory(root);
        }
        // The type-wide lock makes checking a name and creating it one step for every instance in
        // this process, so two constructors cannot claim the same name. After five names that
        // already exist, the constructor throws.
        lock (typeof(ProcessLauncher)) {
            for (int attempt = 0; attempt < 5; attempt++) {
                path = Path.Combine(root, CreateFolderName(tagWithProcess));
                if (!File.Exists(path) && !Directory.Exists(path)) {
                    if (tagWithProcess) {
                        // Orphan cleanup runs only in tagged mode, and only once a free name has
                        // been found.
                        DeleteOrphanedFolders(root);
                    }
                    Directory.CreateDirectory(path);
                    return;
                }
            }
        }
        throw IGException.Create(StringTable.anny(1402629280));
    }

    private string CreateFolderName(bool tagWithProcess) {
        if (tagWithProcess) {
            string processId = Process.GetCurrentProcess().Id.ToString();
            string name = Path.GetRandomFileName();
            int dot = name.IndexOf(StringTable.anny(1402984224));
            // When the looked-up string occurs after index 6, the random name is cut just before
            // it, so less of it follows the process id.
            if (dot > 6) {
                name = name.Substring(0, dot);
            }
            return processId + StringTable.anny(1402860490) + name;
        }
        return Path.GetRandomFileName();
    }

    private void DeleteOrphanedFolders(string root) {
        // Process ids are gathered only when the first folder with a numeric prefix turns up, and
        // the same set is reused for the rest of the scan.
        HashSet<int> runningIds = null;
        foreach (string folder in Directory.GetDirectories(root)) {
            string folderName = Path.GetFileName(folder);
            int separator = folderName.IndexOf(StringTable.anny(1402860490));
            if (separator > 0) {
                int processId = 0;
                if (int.TryParse(folderName.Substring(0, separator), out processId)) {
                    try {
                        if (runningIds == null) {
                            runningIds = new HashSet<int>();
                            foreach (Process process in Process.GetProcesses()) {
                                runningIds.Add(process.Id);
                            }
                        }
                        if (!runningIds.Contains(processId)) {
                            Directory.Delete(folder, true);
                        }
                    }
                    catch {
                    }
                }
            }
        }
    }

    public void Dispose() {
        // The handle is closed before the delete is attempted.
        Unlock();
        if (path != null) {
            try {
                Directory.Delete(path, true);
            }
            catch (Exception ex) {
                if (!(ex is DirectoryNotFoundException) && retryOnFailure) {
                    // we'll schedule another attempt in a few seconds...
                    object[] state = new object[1];
                    Timer timer = new Timer((arg) => {
                        try {
                            Directory.Delete(path, true);
                            Timer pending = (Timer)((object[])arg)[0];
                            if (pending != null) {
                                pending.Dispose();
                            }
                        }
                        catch { }
                    }, state, 10000, Timeout.Infinite);
                    state[0] = timer;
                }
            }
        }
        GC.SuppressFinalize(this);
    }

    ~ProcessLauncher() {
        Dispose();
    }

    public bool GetRetryOnFailure() {
        return retryOnFailure;
    }

    public void SetRetryOnFailure(bool value) {
        retryOnFailure = value;
    }

    public string GetPath() {
        return path;
    }

    [SecuritySafeCritical]
    public void Lock() {
        // Repeated calls do nothing while a handle is held. An invalid handle throws with the last
        // Win32 error attached.
        if (lockHandle != null) {
            return;
        }
        lockHandle = NativeMethods2.uao(path, 537919488u, 3u, IntPtr.Zero, 3u, 33554432u, IntPtr.Zero);
        if (lockHandle == null || lockHandle.IsInvalid) {
            throw IGException.Create(StringTable.anny(1402629276) + path + StringTable.anny(1402857115), new Win32Exception());
        }
    }

    [SecuritySafeCritical]
    public void Unlock() {
        if (lockHandle != null) {
            lockHandle.Dispose();
            lockHandle = null;
        }
    }
}
