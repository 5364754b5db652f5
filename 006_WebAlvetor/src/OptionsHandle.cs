/*
 * Base class that joins a flag source taken from a ParserOptions, a string-to-string option table,
 * a loaded marker and an integer native handle. The typed GetOption overloads all go through the
 * string lookup. They return the caller's default when no table is set or the value is blank, and
 * throw FormatException on text they cannot parse. Subclasses store the handle through SetHandle,
 * and IsValid, ReleaseHandle and CreateSession all act on that stored value.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;

internal abstract class OptionsHandle
{
  private IBooleanFlags _appContext;
  private Dictionary<String, String> _noLog;
  private Boolean _hasCheckedNoLog;
  /// <summary>
  /// -1 marks "no handle yet"; ReleaseHandle rejects any value of zero or below.
  /// </summary>
  private Int32 _pointer = -1;

  public OptionsHandle(ParserOptions nativeContext)
  {
    _appContext = nativeContext.Context;
  }

  protected IBooleanFlags GetSource()
  {
    return _appContext;
  }

  public Dictionary<String, String> get_Values()
  {
    return _noLog;
  }
  public void set_Values(Dictionary<String, String> a)
  {
    _noLog = a;
  }
  public Boolean get_Loaded()
  {
    return _hasCheckedNoLog;
  }
  public void set_Loaded(Boolean a)
  {
    _hasCheckedNoLog = a;
  }
  public Int32 get_Handle()
  {
    return _pointer;
  }

  protected void SetHandle(Int32 intPtr)
  {
    _pointer = intPtr;
  }

  public Boolean IsValid()
  {
    return NativeSecurity.IsHandleValid(_pointer);
  }

  public void ReleaseHandle()
  {
    if (_pointer <= 0) throw IGException.Create("Object has not been initialized.");
    NativeSecurity.ReleaseHandle(_pointer);
  }

  /// <summary>
  /// Return the value for key if found, otherwise null; return none when no values are set
  /// </summary>
  public String GetOption(String key, String none)
  {
    if (get_Values() == null) return none;
    String value = null;
    // A null key makes Dictionary throw ArgumentNullException here.
    get_Values().TryGetValue(key, out value);
    return value;
  }

  public Int32 GetOption(String key, Int32 none)
  {
    // Passing null as the default means a missing table, a missing key and a blank value all end
    // up returning none.
    String value = GetOption(key, null);
    if (String.IsNullOrWhiteSpace(value)) return none;
    // none is reused as the out target, so "42" returns 42 while "4x" throws.
    if (!Int32.TryParse(value, out none))
      throw new FormatException("Unrecognized NoLog value: " + key + ".");
    return none;
  }

  public Boolean GetOption(String key, Boolean none)
  {
    String value = GetOption(key, null);
    if (String.IsNullOrWhiteSpace(value)) return none;
    // Only Y, N, true and false are accepted, in any case; "yes" or "1" throws.
    if (value.Equals("Y", StringComparison.InvariantCultureIgnoreCase)) return true;
    if (value.Equals("N", StringComparison.InvariantCultureIgnoreCase)) return false;
    if (value.Equals("true", StringComparison.InvariantCultureIgnoreCase)) return true;
    if (value.Equals("false", StringComparison.InvariantCultureIgnoreCase)) return false;
    throw new FormatException("Unrecognized NoLog value: " + key + ".");
  }

  public T GetOption<T>(String key, T none) where T: Enum
  {
    String value = GetOption(key, null);
    if (String.IsNullOrWhiteSpace(value)) return none;
    // Enum.Parse is case-sensitive here and also accepts numeric text; any failure is wrapped with
    // the original exception kept as inner.
    try { none = (T)Enum.Parse(typeof(T), value); }
    catch (Exception ex)
    {
      throw new FormatException("Unrecognized NoLog value: " + key + ".", ex);
    }
    return none;
  }

  /// <summary>
  /// Create a session guard using the current handle
  /// </summary>
  protected NativeSecurity.SecurityGuard CreateSession(ProductKind kind, nint data)
  {
    // The current handle is passed as is, so it is -1 if SetHandle was never called.
    return new NativeSecurity.SecurityGuard(kind, data, _pointer, !_appContext.GetSecond());
  }
}
