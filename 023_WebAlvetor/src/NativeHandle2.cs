using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;

#pragma warning disable 1591

#pragma warning disable CA1401

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeHandle2 : INativeResource, INativeHandle {
  /// <summary>
  /// Identity is the raw native pointer alone; equality and hashing compare only this value, so two
  /// copies of the struct refer to the same native object.
  /// </summary>
  private IntPtr handle;

  /// <summary>
  /// Handles made here are registered with AtomLifetime, and Free releases them from it; handles
  /// made with the bool overload are never registered.
  /// </summary>
  private NativeHandle2(IntPtr p) {
    handle = p;
    AtomLifetime.Register(handle);
  }

  /// <summary>
  /// The bool argument only selects this overload; the pointer is wrapped as is and never
  /// registered with AtomLifetime.
  /// </summary>
  internal NativeHandle2(bool dummy, IntPtr n) {
    handle = n;
  }

  /// <summary>
  /// Every native entry point comes as a 32-bit and a 64-bit export, and Product.Uses32Bit picks
  /// one per call; both branches must pass the same arguments.
  /// </summary>
  public static void SetNativeValue(IntPtr value) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetNativeValue32(AtomLifetime.GetScope(), value);
      return;
    }
    NativeMethods.SetNativeValue64(AtomLifetime.GetScope(), value);
  }

  public static NativeError CreateFromCode(uint code) {
    if (!WebAlvetor.IG.Internal.Product.Uses32Bit) {
      return NativeMethods.CreateFromCode64(AtomLifetime.GetScope(), code);
    }
    return NativeMethods.CreateFromCode32(AtomLifetime.GetScope(), code);
  }

  public bool IsNull() {
    return (handle == IntPtr.Zero);
  }

  internal IntPtr GetHandle() {
    return handle;
  }

  public override bool Equals(object obj) {
    // Boxed values of other types, and null, compare unequal rather than throwing.
    if (!(obj is NativeHandle2)) return false;
    return (this == (NativeHandle2)obj);
  }

  public override int GetHashCode() {
    return handle.GetHashCode();
  }

  public static bool operator ==(NativeHandle2 src1, NativeHandle2 src2) {
    return (src1.handle == src2.handle);
  }

  public static bool operator !=(NativeHandle2 src1, NativeHandle2 src2) {
    return (src1.handle != src2.handle);
  }

  /// <summary>
  /// Frees the native object for the active bitness, then drops it from AtomLifetime. The struct
  /// still holds the old pointer afterwards, so IsNull stays false and copies of it still compare
  /// equal.
  /// </summary>
  public void Free() {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.Free32(handle);
    } else {
      NativeMethods.Free64(handle);
    }
    AtomLifetime.Release(handle);
  }

  public long GetInt64Attribute() {
    return GetAttributeLong(0, ResourceStrings.Get(-1749218592));
  }

  public long GetSecondaryInt64Attribute() {
    return GetAttributeLong(0, ResourceStrings.Get(-1749218576));
  }

  public bool GetBoolAttribute() {
    return GetAttributeBool(0, ResourceStrings.Get(-1749218624));
  }

  public void SetBoolAttribute(bool val) {
    SetBool(0, ResourceStrings.Get(-1749218624), val);
  }

  public int GetIntAttribute() {
    return GetAttributeInt(0, ResourceStrings.Get(-1749218607), null);
  }

  public void SetIntAttribute(int val) {
    SetInt(0, ResourceStrings.Get(-1749218607), val);
  }

  public void SetPlacementMode(HostCallback val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetPlacementMode32(handle, val);
      return;
    }
    NativeMethods.SetPlacementMode64(handle, val);
  }

  public void SetOptionSet(HtmlEmbedCallback val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetOptionSet32(handle, val);
      return;
    }
    NativeMethods.SetOptionSet64(handle, val);
  }

  public void Draw(string text, IntPtr target, int[] values, int byteBuffer, int dwBytesReceived, DrawItem[] items, int itemCount, IntPtr context) {
    // Calls that can fail inside the engine run between ErrorTrap.Begin and End; plain getters and
    // setters skip the trap.
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.Draw32(handle, text, target, values, byteBuffer, dwBytesReceived, items, itemCount, context);
    } else {
      NativeMethods.Draw64(handle, text, target, values, byteBuffer, dwBytesReceived, items, itemCount, context);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  public int GetStatus() {
    if (!WebAlvetor.IG.Internal.Product.Uses32Bit) {
      return NativeMethods.GetStatus64(handle);
    }
    return NativeMethods.GetStatus32(handle);
  }

  public void SetStatus(int val) {
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetStatus32(handle, val);
    } else {
      NativeMethods.SetStatus64(handle, val);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  public int GetContextLeft() {
    return GetContext().GetLeft();
  }

  public void SetContextLeft(int val) {
    GetContext().SetLeft(val);
  }

  public int GetContextTop() {
    return GetContext().GetTop();
  }

  public void SetContextTop(int val) {
    GetContext().SetTop(val);
  }

  public double GetRatio() {
    if (!WebAlvetor.IG.Internal.Product.Uses32Bit) {
      return NativeMethods.GetRatio64(handle);
    }
    return NativeMethods.GetRatio32(handle);
  }

  public void SetRatio(double val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetRatio32(handle, val);
      return;
    }
    NativeMethods.SetRatio64(handle, val);
  }

  public double GetContextWidth() {
    return GetContext().GetWidth();
  }

  public void SetContextWidth(double val) {
    GetContext().SetWidth(val);
  }

  public double GetContextHeight() {
    return GetContext().GetHeight();
  }

  public void SetContextHeight(double val) {
    GetContext().SetHeight(val);
  }

  public Rectangle GetRectangle() {
    return new Rectangle(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.GetRectangle32(handle) : NativeMethods.GetRectangle64(handle));
  }

  public void SetRectangle(Rectangle val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetRectangle32(handle, val.GetHandle());
      return;
    }
    NativeMethods.SetRectangle64(handle, val.GetHandle());
  }

  public Point GetPoint() {
    return new Point(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.GetPoint32(handle) : NativeMethods.GetPoint64(handle));
  }

  public void SetPoint(Point point, Size2 size) {
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetPoint32(handle, point.GetHandle(), size.GetHandle());
    } else {
      NativeMethods.SetPoint64(handle, point.GetHandle(), size.GetHandle());
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  public Size2 GetSize() {
    return new Size2(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.GetSize32(handle) : NativeMethods.GetSize64(handle));
  }

  public void SetSize(Size2 val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetSize32(handle, val.GetHandle());
      return;
    }
    NativeMethods.SetSize64(handle, val.GetHandle());
  }

  public Size2 GetExtent() {
    return new Size2(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.GetExtent32(handle) : NativeMethods.GetExtent64(handle));
  }

  public void SetExtent(Size2 val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetExtent32(handle, val.GetHandle());
      return;
    }
    NativeMethods.SetExtent64(handle, val.GetHandle());
  }

  public void SetPadding(Size2 val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetPadding32(handle, val.GetHandle());
      return;
    }
    NativeMethods.SetPadding64(handle, val.GetHandle());
  }

  public Border GetBorder() {
    return new Border(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.GetBorder32(handle) : NativeMethods.GetBorder64(handle));
  }

  public Context GetContext() {
    return new Context(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.GetContext32(handle) : NativeMethods.GetContext64(handle));
  }

  public Matrix GetMatrix() {
    return new Matrix(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.GetMatrix32(handle) : NativeMethods.GetMatrix64(handle));
  }

  public void SetMatrix(Matrix val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetMatrix32(handle, val.GetHandle());
      return;
    }
    NativeMethods.SetMatrix64(handle, val.GetHandle());
  }

  public int GetFlags() {
    if (!WebAlvetor.IG.Internal.Product.Uses32Bit) {
      return NativeMethods.GetFlags64(handle);
    }
    return NativeMethods.GetFlags32(handle);
  }

  public void SetFlags(int val) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetFlags32(handle, val);
      return;
    }
    NativeMethods.SetFlags64(handle, val);
  }

  /// <summary>
  /// checkcurrent selects ExecuteFile, otherwise ExecuteUrl. Errors come back through exOut, taken
  /// from the job after the call, rather than being thrown.
  /// </summary>
  public int RunScript(string URL, bool checkcurrent, bool wait, int duration, bool resethandlers, out Exception exOut) {
    HttpFetchJob job = new HttpFetchJob(this, null, wait, duration, resethandlers);
    int result = checkcurrent ? job.ExecuteFile(URL) : job.ExecuteUrl(URL);
    exOut = job.CreateLastException();
    return result;
  }

  public int ApplyOptions(NativeHandle2 parent, int flags, Size2 size) {
    // The short form passes false and a zero pointer for the extra arguments.
    return ApplyOptions(parent, flags, size, false, IntPtr.Zero);
  }

  public void AttachTo(IntPtr hnd) {
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.AttachTo32(handle, hnd);
    }
    else {
      NativeMethods.AttachTo64(handle, hnd);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  /// <summary>
  /// A missing or unparsable value leaves result at its TryParse default instead of throwing.
  /// </summary>
  public int GetAttributeInt(int index, String propertyName, NativeInfo.InfoKey key) {
    int result;
    AtomStringReader.TryParseInt(GetAttributeString(index, propertyName, key), out result);
    return result;
  }

  public long GetAttributeLong(int index, String propertyName) {
    long result;
    AtomStringReader.TryParseLong(GetAttributeString(index, propertyName, null), out result);
    return result;
  }

  public double GetAttributeDouble(int index, String propertyName) {
    String propertyValue = GetAttributeString(index, propertyName, null);
    double result;
    // Uses the invariant culture, so "1,234.5" parses as 1234.5 whatever the thread culture, and
    // "1e3" as 1000. On failure the result is 0.
    double.TryParse(propertyValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out result);
    return result;
  }

  public bool GetAttributeBool(int Ind, String Name) {
    // True only on an exact match with one resource string; any other text, including a number,
    // gives false.
    return (GetAttributeString(Ind, Name, null) == ResourceStrings.Get(-1749437172));
  }

  /// <summary>
  /// Three-state read: unparsable or negative gives null, 0 gives false, and any positive value
  /// gives true, so "2" reads as true.
  /// </summary>
  public bool? GetAttributeNullableBool(int Ind, String Name) {
    int val;
    if (!AtomStringReader.TryParseInt(GetAttributeString(Ind, Name, null), out val))
      return null;
    if (val < 0)
      return null;
    return val > 0 ? true : false;

  }

  public DateTime GetAttributeDate(int Ind, String Name) {
    return GetAttributeDate(Ind, Name, false);
  }

  public DateTime GetAttributeDate(int Ind, String Name, bool AllowUTC) {
    return AtomStringReader.ParseDate(GetAttributeString(Ind, Name, null), AllowUTC);
  }

  public void SetIndex(int Ind) {
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.SetIndex32(handle, Ind);
    } else {
      NativeMethods.SetIndex64(handle, Ind);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  /// <summary>
  /// The text is filled by the native call; the trap ends before control returns, so the out value
  /// is set even if End reports an error.
  /// </summary>
  public void GetText(NativeInfo.InfoKey key, out string text) {
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.GetText32(handle, key, out text);
    } else {
      NativeMethods.GetText64(handle, key, out text);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  public void FormatText(string Name, NativeInfo.InfoKey key, out string OldVal) {
    // Name is normalized before the trap begins, so normalization cannot raise through the trap.
    TextUtil.NormalizeFormat(ref Name);
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.FormatText32(handle, Name, IntPtr.Zero, key, out OldVal);
    } else {
      NativeMethods.FormatText64(handle, Name, IntPtr.Zero, key, out OldVal);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  public void GetDocumentInfo(NativeInfo.InfoKey key, int[] values, out NativeBuffer buffer, out long bytes, out string meth) {
    IntPtr bufferPtr = IntPtr.Zero;
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      // A null values array is sent with a length of 0 rather than being dereferenced.
      NativeMethods.GetDocumentInfo32(handle, key, values, values == null ? 0 : values.Length, out bufferPtr, out bytes, out meth);
    } else {
      NativeMethods.GetDocumentInfo64(handle, key, values, values == null ? 0 : values.Length, out bufferPtr, out bytes, out meth);
    }
    trap.End(ErrorTrap.CallOutcome.None);
    // The buffer is wrapped only after the trap ends, and wraps whatever pointer came back, which
    // may still be zero.
    buffer = new NativeBuffer(bufferPtr);
  }

  /// <summary>
  /// Writes an image for a file name; the byte overload below takes the same flags and returns the
  /// same outputs.
  /// </summary>
  public void ConvertToBitmap(int width, int height, string filename, int state_flags, bool first, bool second, bool third, out NativeBuffer buffer, out int per, out string meth) {
    IntPtr bufferPtr = IntPtr.Zero;
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.ConvertToBitmap32(handle, width, height, filename, state_flags, first, second, third, out bufferPtr, out per, out meth);
    } else {
      NativeMethods.ConvertToBitmap64(handle, width, height, filename, state_flags, first, second, third, out bufferPtr, out per, out meth);
    }
    trap.End(ErrorTrap.CallOutcome.None);
    buffer = new NativeBuffer(bufferPtr);
  }

  public void ConvertBytesToBitmap(int width, int height, byte[] data, int state_flags, bool first, bool second, bool third, out NativeBuffer buffer, out int per, out string meth) {
    IntPtr bufferPtr = IntPtr.Zero;
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.ConvertBytesToBitmap32(handle, width, height, data, state_flags, first, second, third, out bufferPtr, out per, out meth);
    } else {
      NativeMethods.ConvertBytesToBitmap64(handle, width, height, data, state_flags, first, second, third, out bufferPtr, out per, out meth);
    }
    trap.End(ErrorTrap.CallOutcome.None);
    buffer = new NativeBuffer(bufferPtr);
  }

  public void EncodeText(string text, string type, int load_flags, out string temp_file) {
    // The short overloads use OptionDefaults.Get(0) and no info key.
    EncodeText(text, type, load_flags, OptionDefaults.Get(0), (NativeInfo.InfoKey)null, out temp_file);
  }

  public void EncodeBytes(byte[] data, int PostLength, string PostType, int load_flags, out string temp_file) {
    EncodeBytes(data, PostLength, PostType, load_flags, OptionDefaults.Get(0), (NativeInfo.InfoKey)null, out temp_file);
  }

  public void EncodeText(string text, string type, int load_flags, int options, NativeInfo.InfoKey key, out string temp_file) {
    // The text is normalized before it crosses into native code.
    TextUtil.Normalize(ref text);
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeMethods.EncodeText32(handle, text, type, load_flags, options, key, out temp_file);
    } else {
      NativeMethods.EncodeText64(handle, text, type, load_flags, options, key, out temp_file);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }

  public void EncodeBytes(byte[] data, int PostLength, string PostType, int load_flags, int options, NativeInfo.InfoKey key, out string temp_file) {
    // A negative length means "use all of data"; a null array then gives 0. For example, -1 with a
    // 10-byte array sends 10.
    if (PostLength < 0) {
      PostLength = data == null ? 0 : data.Length;
    }
    ErrorTrap trap = ErrorTrap.Begin();
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      // The length widens to long for both exports, so it never overflows on the native side.
      NativeMethods.EncodeBytes32(handle, data, (long)PostLength, PostType, load_flags, options, key, out temp_file);
    } else {
      NativeMethods.EncodeBytes64(handle, data, (long)PostLength, PostType, load_flags, options, key, out temp_file);
    }
    trap.End(ErrorTrap.CallOutcome.None);
  }
}
