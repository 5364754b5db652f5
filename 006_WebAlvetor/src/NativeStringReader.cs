/// <summary>
/// Receives strings from native code through callbacks. Each Get…CallbackPointer method clears Text
/// and Bytes, creates and caches its delegate once, and returns a function pointer for it. Caching
/// the delegates in fields keeps them reachable, and KeepCallbacksAlive extends that to the point
/// where it is called. The Unicode callback stores a string in Text, while the UTF-8 callback
/// stores raw bytes in Bytes, optionally prefixed by LeadingByte, and both record Status.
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
    this.Text = null;
    this.Bytes = null;
    if (this.unicodeCallback == null)
      this.unicodeCallback = new NativeStringReader.NativeStringCallback(this.OnUnicodeString);
    return NativeInterop.GetFunctionPointerForDelegate(unicodeCallback);
  }

  public System.IntPtr GetUtf8CallbackPointer()
  {
    this.Text = null;
    this.Bytes = null;
    if (this.utf8Callback == null)
      this.utf8Callback = new NativeStringReader.NativeStringCallback(this.OnUtf8String);
    return NativeInterop.GetFunctionPointerForDelegate(utf8Callback);
  }

  public void KeepCallbacksAlive()
  {
    System.GC.KeepAlive(unicodeCallback);
    System.GC.KeepAlive(utf8Callback);
  }

  private void OnUnicodeString(System.IntPtr context, int status, System.IntPtr text, int length)
  {
    this.Bytes = null;
    this.Status = status;
    // A null pointer gives null Text. A non-negative length reads exactly that many characters; a
    // negative length reads up to the terminator.
    this.Text = text == System.IntPtr.Zero ? null : (length >= 0 ? NativeInterop.ReadUnicodeString(text, length) : NativeInterop.ReadUnicodeString(text));
  }

  private void OnUtf8String(System.IntPtr context, int status, System.IntPtr text, int length)
  {
    this.Text = null;
    this.Status = status;
    if (text == System.IntPtr.Zero)
    {
      this.Bytes = null;
    }
    else
    {
      // A negative length means the data is zero-terminated, so the bytes are counted until the
      // first zero.
      if (length < 0)
      {
        length = 0;
        while (NativeInterop.ReadByteAt(text, length) != 0)
          ++length;
      }
      // A non-zero LeadingByte takes slot 0 and the native bytes are copied from index 1. For
      // example, length 5 gives a 6-byte array.
      this.Bytes = new byte[LeadingByte != 0 ? length + 1 : length];
      int nIndex = 0;
      if (LeadingByte != 0)
      {
        this.Bytes[0] = this.LeadingByte;
        nIndex = 1;
      }
      NativeInterop.CopyArray(text, this.Bytes, nIndex, length);
    }
  }

  private delegate void NativeStringCallback(System.IntPtr context, int status, System.IntPtr text, int length);
}
