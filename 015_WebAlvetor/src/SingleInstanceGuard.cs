/// <summary>
/// Creates a native handle from a process name, module name, mode, directory and header text, waits
/// on it, and gathers results into an InfoRecord. Acquire calls Open, which runs Prepare and then
/// sets Handle. Prepare first calls Dispose, so earlier resources are dropped before new ones are
/// made. After a successful wait, ReadInfo combines the backing-file text, the semaphore count and
/// two native query blocks. Handle, BackingFile and Signal are shared state that Dispose and
/// Acquire's finally block release, so a guard can call Acquire again. Open refuses to run when
/// pointers are 4 bytes.
/// </summary>
[System.Security.SecuritySafeCriticalAttribute]
internal sealed class SingleInstanceGuard : System.IDisposable {
  /// <summary>
  /// ProcessName, ModuleName, Directory and Mode feed the native create call in Open; Signature
  /// only opens the scope around that call.
  /// </summary>
  public string ProcessName, ModuleName, Directory, Signature;
  /// <summary>
  /// When empty, Prepare creates no backing file or semaphore. Otherwise its first line must start
  /// with the prefix Prepare checks, followed by a file path.
  /// </summary>
  public string Header = string.Empty;
  public int Mode;
  public System.IO.FileStream BackingFile;
  public System.Threading.Semaphore Signal;
  /// <summary>
  /// Null makes WaitHandle pass 0 milliseconds to the native wait.
  /// </summary>
  public System.TimeSpan? Timeout;
  public dje_z9KFDZHVEWJWTS2GV5KJ78GXCS9Z3KEGZBV6SZWCV4F6DXWU5469KHXQUSPTA_ejd Handle;
  public SingleInstanceGuard(string processName, string moduleName, string directory, string signature) { ProcessName = processName; ModuleName = moduleName; Directory = directory; Signature = signature; }
  /// <summary>
  /// Runs under a lock and releases in a fixed order: file, then semaphore, then handle. The handle
  /// first goes through ReleaseHandle with exit code 1, which already disposes it on success,
  /// before the explicit Dispose. Each field is set to null, so a second call does nothing.
  /// </summary>
  [System.Security.SecuritySafeCriticalAttribute]
  public void Dispose() { lock (this) { if (BackingFile != null) { BackingFile.Dispose(); BackingFile = null; } if (Signal != null) { Signal.Dispose(); Signal = null; } if (Handle != null) { ReleaseHandle(1U); Handle.Dispose(); Handle = null; } } }
  /// <summary>
  /// Returns ReadInfo when the wait succeeds. Otherwise it releases the handle with exit code 1053,
  /// turns any release message into the inner exception, and throws with the elapsed whole
  /// milliseconds; for example, 2.5 s gives 2500 after the long cast truncates. The finally
  /// disposes Handle on every path, including a throw from Open, so IsOwned, GetProcessIds and
  /// TryWait find no handle afterwards.
  /// </summary>
  public SingleInstanceGuard.InfoRecord Acquire() {
    var started = System.DateTime.Now;
    try { Open(); if (WaitHandle(Handle, Timeout)) return ReadInfo(); else {
      var message = ReleaseHandle(1053U); var inner = string.IsNullOrEmpty(message) ? null : new System.Exception(message); var now = System.DateTime.Now; var elapsed = now.Subtract(started); var milliseconds = (long)elapsed.TotalMilliseconds; throw new System.Exception(StringTable.adwg(1990642173) + milliseconds.ToString() + StringTable.adwg(1990641697), inner); } }
    finally { if (Handle != null) { Handle.Dispose(); Handle = null; } } }
  public void Open() {
    // Prepare runs before the pointer-size check, so any backing file and semaphore it made stay
    // in place until the next Dispose.
    Prepare(); if (System.IntPtr.Size == 4) throw new System.Exception(StringTable.adwg(1990641724));
    using (var scope = dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_zXH9BDHXSZ77A8D2_ejd(Signature)) {
      // An invalid handle throws the native error text, or a fixed message when that text is
      // blank.
      string error = null; int code = 0; Handle = dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_zS3LEPFVP_ejd(ProcessName, ModuleName, Mode, Directory, Header, out code, out error);
      if (Handle.IsInvalid) throw new System.Exception(string.IsNullOrWhiteSpace(error) ? StringTable.adwg(1990641790) : error); } }
  /// <summary>
  /// True only for a valid handle whose zero-millisecond native wait returns nonzero, which is the
  /// opposite of what WaitHandle treats as success.
  /// </summary>
  public bool IsOwned() => Handle != null && !Handle.IsInvalid && dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_zS25MKG4MUXX7XJQ_ejd(Handle, 0) != 0;
  /// <summary>
  /// Returns null, not an empty array, when no valid handle exists.
  /// </summary>
  public int[] GetProcessIds() => Handle == null || Handle.IsInvalid ? null : QueryProcessIds(Handle);
  /// <summary>
  /// With no handle there is nothing to wait for, so it returns true.
  /// </summary>
  public bool TryWait(System.TimeSpan? timeout) => Handle == null || WaitHandle(Handle, timeout);
  public string ReleaseHandle(uint exitCode) { if (Handle != null) { return ReleaseCore(Handle, exitCode); } return null; }
  /// <summary>
  /// Success means the native wait returned 0. The int cast drops fractions, so 1.9 ms becomes 1.
  /// </summary>
  private static bool WaitHandle(dje_z9KFDZHVEWJWTS2GV5KJ78GXCS9Z3KEGZBV6SZWCV4F6DXWU5469KHXQUSPTA_ejd handle, System.TimeSpan? timeout) { int milliseconds = timeout.HasValue ? (int)timeout.Value.TotalMilliseconds : 0; return dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_zS25MKG4MUXX7XJQ_ejd(handle, milliseconds) == 0; }
  /// <summary>
  /// Reports failure as a returned message instead of throwing: one fixed text for an invalid
  /// handle, another for a closed handle, and a third with the number from ky.gzb() appended when
  /// the native release returns 0. On success it disposes the handle and returns null.
  /// </summary>
  private static string ReleaseCore(dje_z9KFDZHVEWJWTS2GV5KJ78GXCS9Z3KEGZBV6SZWCV4F6DXWU5469KHXQUSPTA_ejd handle, uint exitCode) { if (handle.IsInvalid) return StringTable.adwg(1990641803); if (handle.IsClosed) return StringTable.adwg(1990641856); if (dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_zAGJXVG37B3TZLGA_ejd(handle, exitCode) == 0) return StringTable.adwg(1990643456) + ky.gzb().ToString(); handle.Dispose(); return null; }
  private static int[] QueryProcessIds(dje_z9KFDZHVEWJWTS2GV5KJ78GXCS9Z3KEGZBV6SZWCV4F6DXWU5469KHXQUSPTA_ejd handle) {
    // Makes up to 10 attempts with a growing buffer. The buffer is freed in finally after each
    // attempt, and it throws with the ky.gzb() number after the tenth failure. Capacity starts at
    // 10. The next capacity is the smaller of twice the current one and twice the count the list
    // reports; for example, from 10 with a reported 37 the next is min(20, 74) = 20, but a
    // reported 5 keeps it at 10.
    int index; var capacity = 10U; for (var attempt = 0; attempt < 10; attempt++) { var list = new dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_zNC62C8XFXNGJ6UR3CRPY2RD6ENEHQM2PZP25T89Q_ejd(capacity); var buffer = list.alsq(); try { uint returned = 0U; if (dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_z4AE6E66KT36VM22_ejd(handle, 3, buffer, list.alsp(), ref returned) != 0) {
              // Copies each reported entry into the result, narrowing it to int.
              list.also(buffer); var ids = new int[(int)list.dje_z6E4Q973D3NHDC3TTGEMYD_ejd]; for (index = 0; index < list.dje_z6E4Q973D3NHDC3TTGEMYD_ejd; index++) ids[index] = (int)list.dje_zKJR7BS8F_ejd[index];
              return ids; } } finally { list.alsr(buffer); } capacity = System.Math.Min(capacity * 2U, list.dje_zWC4CLGDSAGJDZBA_ejd * 2U); } throw new System.Exception(StringTable.adwg(1990643488) + ky.gzb().ToString()); }
  /// <summary>
  /// Count is the previous semaphore count returned by Release, which also raises the count by one,
  /// so each call signals once. Each native block is pinned with a GCHandle only for its query and
  /// freed in finally. A zero result throws with the ky.gzb() number. The same pin variable is
  /// reused for the second query, and the fields are copied only after both pins are freed.
  /// </summary>
  public SingleInstanceGuard.InfoRecord ReadInfo() { var info = new SingleInstanceGuard.InfoRecord(); info.Text = ReadBackingText(); info.Count = Signal != null ? Signal.Release() : 0; var accounting = new dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dqm[1]; var pin = default(System.Runtime.InteropServices.GCHandle); try { pin = System.Runtime.InteropServices.GCHandle.Alloc(accounting, System.Runtime.InteropServices.GCHandleType.Pinned); var size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(accounting[0].GetType()); uint returned = 0U; if (dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_z4AE6E66KT36VM22_ejd(Handle, 8, pin.AddrOfPinnedObject(), size, ref returned) == 0) throw new System.Exception(StringTable.adwg(1990643488) + ky.gzb().ToString()); }
    finally { if (pin.IsAllocated) pin.Free(); } info.Value1 = accounting[0].alsm.alrj; info.Value2 = accounting[0].alsm.alrk; info.Flags1 = accounting[0].alsm.alrn; info.Flags2 = accounting[0].alsm.alro; info.Size1 = accounting[0].alsn.alru; info.Size2 = accounting[0].alsn.alrv; info.Size3 = accounting[0].alsn.alrw; var limits = new dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dql[1]; try { pin = System.Runtime.InteropServices.GCHandle.Alloc(limits, System.Runtime.InteropServices.GCHandleType.Pinned); var size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(limits[0].GetType()); uint returned = 0U; if (dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_z4AE6E66KT36VM22_ejd(Handle, 9, pin.AddrOfPinnedObject(), size, ref returned) == 0) throw new System.Exception(StringTable.adwg(1990643488) + ky.gzb().ToString()); }
    finally { if (pin.IsAllocated) pin.Free(); } info.Address = limits[0].alsl.ToUInt64(); return info; }
  /// <summary>
  /// Returns null when there is no backing file; otherwise it rewinds to 0 and decodes the file
  /// length in bytes as UTF-8.
  /// </summary>
  private string ReadBackingText() { if (BackingFile == null) return null; BackingFile.Position = 0; var bytes = new byte[BackingFile.Length]; BackingFile.Read(bytes, 0, bytes.Length); return System.Text.Encoding.UTF8.GetString(bytes); }
  /// <summary>
  /// The path is everything after the first 11 characters of the first header line. The file must
  /// not exist yet; it is created for read-write, shared for read, write and delete, and deleted on
  /// close. The semaphore starts at 0 and is named by wrapping the file name in two fixed strings.
  /// </summary>
  private void Prepare() { Dispose(); if (string.IsNullOrEmpty(Header)) return; var lines = Header.Split('\r', '\n'); if (lines.Length == 0 || !lines[0].StartsWith(StringTable.adwg(1990643534))) throw new System.Exception(StringTable.adwg(1990643544)); var path = lines[0].Substring(11); if (System.IO.File.Exists(path)) throw new System.Exception(StringTable.adwg(1990643589)); BackingFile = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read | System.IO.FileShare.Write | System.IO.FileShare.Delete, 4096, System.IO.FileOptions.DeleteOnClose); var fileName = System.IO.Path.GetFileName(path); Signal = new System.Threading.Semaphore(0, int.MaxValue, StringTable.adwg(1990643620) + fileName + StringTable.adwg(1990643626)); }
  /// <summary>
  /// Passes the name straight to a native removal call; no field of any guard is touched.
  /// </summary>
  public static void RemoveObject(string name) { dje_z2GA3P3CBFVA6ZY6K3HHF83D6BXNJCEGUSCKSVTKFHAB3TC92WY4RV_ejd.dje_z8M833T8A_ejd(name); }
  /// <summary>
  /// Text and Count come from the backing file and the semaphore; the remaining fields are copied
  /// from the two native query blocks in order.
  /// </summary>
  internal sealed class InfoRecord {
    public string Text;
    public int Count;
    public ulong Value1, Value2;
    public uint Flags1, Flags2;
    public ulong Size1, Size2, Size3, Address; } }
