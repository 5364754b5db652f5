/*
 * Drives a COM automation application through ComObjectWrapper. The constructor starts the
 * application, turns alerts off and tags its window with a fresh GUID so the window and its owning
 * process can be found, then hides the window unless the source options ask for it to be visible.
 * OpenSession returns a nested DocumentOpener that opens one document under a security guard, can
 * run one method on it, and closes it on Dispose. Reset and CommitChanges set the same
 * automation-security property, to low and to force-disable. Shutdown must come last, because it
 * nulls the wrapper that the other members use.
 */
using System;
using System.IO;
using Microsoft.Win32;
using WebAlvetor.ImageGlue.Internal;

internal sealed class AutomationHost : OptionsHandle, ISettingsStore
{
 private ComObjectWrapper application;

 private IntPtr windowHandle;

 public AutomationHost(ParserOptions a) : base(a)
 {
  // TrackProcesses is called both before the application starts and again after its window and
  // process are known.
  NativeSecurity.TrackProcesses(ProductKind.Excel);
  this.application = new ComObjectWrapper(ManifestStrings.ResolveString(-42207144));
  this.application.SetProperty(ManifestStrings.ResolveString(-42187546), Office.PpAlertLevel.ppAlertsNone);
  if (this.GetSource().IsVisible())
  {
   this.application.SetProperty(ManifestStrings.ResolveString(-42187574), Office.MsoTriState.msoTrue);
  }
  // Automation security is forced to the disabled level before any document can be opened; Reset
  // lowers it again.
  this.CommitChanges();
  // The GUID is written to a property so that FindWindow can pick out this instance's window by a
  // value no other window carries.
  string text = Guid.NewGuid().ToString();
  this.application.SetProperty(ManifestStrings.ResolveString(-42019059), text);
  this.windowHandle = NativeSecurity.FindWindow(text);
  // A zero handle means no window with that string was found, and construction fails with an
  // IGException.
  if (this.windowHandle == IntPtr.Zero)
  {
   throw IGException.Create(ManifestStrings.ResolveString(-42207067));
  }
  uint num = 0U;
  // The process id comes from the thread that owns the window; zero means the lookup failed.
  ExcelNativeMethods.GetWindowThreadProcessId(this.windowHandle, out num);
  if (num == 0U)
  {
   throw IGException.Create(ManifestStrings.ResolveString(-42187416));
  }
  // The owning process id is handed to the base class, cast to int.
  this.SetHandle((int) num);
  // The window can only be hidden after its handle is known, because the hide call needs that
  // handle.
  if (!this.GetSource().IsVisible())
  {
   ExcelNativeMethods.ShowWindow(this.windowHandle, ExcelNativeMethods.ShowCommand.Hide);
  }
  NativeSecurity.TrackProcesses(ProductKind.Excel);
 }

 /// <summary>
 /// The host itself serves as its state object.
 /// </summary>
 public object GetState()
 {
  return this;
 }

 public void Reset()
 {
  this.application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityLow);
 }

 public void CommitChanges()
 {
  this.application.SetProperty(ManifestStrings.ResolveString(-42187454), Office.AutomationSecurity.msoAutomationSecurityForceDisable);
 }

 /// <summary>
 /// Only a null second argument is accepted and any other value throws. The returned opener owns
 /// the opened document and must be disposed to close it.
 /// </summary>
 public IScopedSession? OpenSession(string? a, string? b, int e)
 {
  if (b != null)
  {
   throw IGException.Create(ManifestStrings.ResolveString(-42207073));
  }
  return new DocumentOpener(this, a, e);
 }

 public void Shutdown()
 {
  // Repeated calls do nothing, because the wrapper is nulled after the first call.
  if (this.application != null)
  {
   this.application.InvokeMethod(ManifestStrings.ResolveString(-42187349));
   this.application.Dispose();
   this.application = null;
  }
 }

 /// <summary>
 /// True when the child collection that DocumentOpener opens documents from holds at least one
 /// item.
 /// </summary>
 public bool IsCommitted()
 {
  return this.application.GetChild(ManifestStrings.ResolveString(-42207217)).GetCount() > 0;
 }

 /// <summary>
 /// The guard is bound to this host's window; callers Enter it and then either Abandon or Dispose
 /// it.
 /// </summary>
 private NativeSecurity.SecurityGuard CreateGuard()
 {
  return this.CreateSession(ProductKind.Excel, this.windowHandle);
 }

 /// <summary>
 /// Case-insensitive match against 14 resolved strings; a null argument throws
 /// NullReferenceException, because Equals is called on it.
 /// </summary>
 public static bool IsKnownExtension(string a)
 {
  return a.Equals(ManifestStrings.ResolveString(-42206913), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206965), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206969), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206957), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206865), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206853), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206857), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206909), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206881), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206806), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206815), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206788), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206837), StringComparison.OrdinalIgnoreCase) || a.Equals(ManifestStrings.ResolveString(-42206842), StringComparison.OrdinalIgnoreCase);
 }

 private sealed class DocumentOpener : IScopedSession, IDisposable
 {
  private ComObjectWrapper workbook;

  private AutomationHost host;

  /// <summary>
  /// b must parse as an absolute Uri, since new Uri throws otherwise. UNC paths also get network
  /// access on the guard.
  /// </summary>
  public DocumentOpener(AutomationHost a, string b, int e)
  {
   this.host = a;
   ComObjectWrapper documentCollection = null;
   bool flag = false;
   NativeSecurity.SecurityGuard nv = this.host.CreateGuard();
   if (new Uri(b).IsUnc)
   {
    nv.AllowNetworkAccess(true);
   }
   try
   {
    nv.Enter();
    // flag is true only between a successful Enter and a successful open, so the finally abandons
    // the guard when the open throws and disposes it in every other case.
    flag = true;
    documentCollection = a.application.GetChild(ManifestStrings.ResolveString(-42207217));
    if (documentCollection == null)
    {
     throw IGException.Create(ManifestStrings.ResolveString(-42207213));
    }
    this.workbook = documentCollection.InvokeMethodWrapped(ManifestStrings.ResolveString(-42017063), new object[]
    {
     b,
     Office.MsoTriState.msoTrue,
     Office.MsoTriState.msoFalse,
     Office.MsoTriState.msoFalse
    });
    flag = false;
   }
   finally
   {
    if (flag)
    {
     nv.Abandon();
    }
    else
    {
     nv.Dispose();
    }
    // The collection wrapper is released in every case, while the document wrapper it produced
    // stays in the field.
    if (documentCollection != null)
    {
     documentCollection.Dispose();
    }
   }
  }

  /// <summary>
  /// Runs one method on the open document with path a, the format from b and a true flag, using the
  /// same guard pattern; it always returns null.
  /// </summary>
  public PageResources? OpenSession(string? a, ExportOptions2 b)
  {
   bool flag = false;
   NativeSecurity.SecurityGuard nv = this.host.CreateGuard();
   try
   {
    nv.Enter();
    flag = true;
    this.workbook.InvokeMethod(ManifestStrings.ResolveString(-42207153), new object[]
    {
     a,
     b.GetPowerPointFormat(),
     Office.MsoTriState.msoTrue
    });
    flag = false;
   }
   finally
   {
    if (flag)
    {
     nv.Abandon();
    }
    else
    {
     nv.Dispose();
    }
   }
   return null;
  }

  /// <summary>
  /// Repeated calls do nothing, because the wrapper is released and nulled after the first close.
  /// </summary>
  public void Dispose()
  {
   if (this.workbook != null)
   {
    this.workbook.InvokeMethod(ManifestStrings.ResolveString(-42187646));
    this.workbook.Dispose();
    this.workbook = null;
   }
  }
 }
}
