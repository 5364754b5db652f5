/// <summary>
/// Receives strings from native code through callbacks. Each callback is stored in a field so its
/// delegate stays reachable while native code holds the pointer.
/// </summary>
sealed class NativeStringReader
{
  public int Status;
  public string Text;
  public byte[] Bytes;
  public byte LeadingByte;
  private NativeStringReader.NativeStringCallback unicodeCallback;
  private NativeStringReader.NativeStringCallback utf8Callback;

  public System.IntPtr GetUnicodeCallbackPointer()
  {
    // Results of the previous call are cleared, so a callback that never fires leaves both results
    // null.
    this.Text = (string) null;
    this.Bytes = (byte[]) null;
    if (this.unicodeCallback == null)
      this.unicodeCallback = new NativeStringReader.NativeStringCallback(this.OnUnicodeString);
    return NativeInterop.GetFunctionPointerForDelegate((System.Delegate) this.unicodeCallback);
  }

  public System.IntPtr GetUtf8CallbackPointer()
  {
    this.Text = (string) null;
    this.Bytes = (byte[]) null;
    if (this.utf8Callback == null)
      this.utf8Callback = new NativeStringReader.NativeStringCallback(this.OnUtf8String);
    return NativeInterop.GetFunctionPointerForDelegate((System.Delegate) this.utf8Callback);
  }

  /// <summary>
  /// Call this after the native call returns, so that neither delegate can be collected while
  /// native code may still invoke it.
  /// </summary>
  public void KeepCallbacksAlive()
  {
    System.GC.KeepAlive((object) this.unicodeCallback);
    System.GC.KeepAlive((object) this.utf8Callback);
  }

  private void OnUnicodeString(System.IntPtr context, int status, System.IntPtr text, int length)
  {
    this.Bytes = (byte[]) null;
    this.Status = status;
    // A negative length means the string is null-terminated.
    this.Text = text == System.IntPtr.Zero ? (string) null : (length >= 0 ? NativeInterop.ReadUnicodeString(text, length) : NativeInterop.ReadUnicodeString(text));
  }

  private void OnUtf8String(System.IntPtr context, int status, System.IntPtr text, int length)
  {
    this.Text = (string) null;
    this.Status = status;
    if (text == System.IntPtr.Zero)
    {
      this.Bytes = (byte[]) null;
    }
    else
    {
      // A negative length means the string is null-terminated, so the length is found by scanning
      // for a zero byte.
      if (length < 0)
      {
        length = 0;
        while (NativeInterop.ReadByteAt(text, length) != (byte) 0)
          ++length;
      }
      // A non-zero LeadingByte is placed before the copied bytes. The array is then one byte
      // longer, and copying starts at index 1.
      this.Bytes = new byte[(int) this.LeadingByte != 0 ? length + 1 : length];
      int nIndex = 0;
      if ((int) this.LeadingByte != 0)
      {
        this.Bytes[0] = this.LeadingByte;
        nIndex = 1;
      }
      NativeInterop.CopyArray(text, this.Bytes, nIndex, length);
    }
  }

  private delegate void NativeStringCallback(System.IntPtr context, int status, System.IntPtr text, int length);
}
