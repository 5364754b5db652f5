/*
 * Receives ChangeInfo callbacks during a document walk and keeps little of what it gets. SaveTo
 * resolves and prepares the output location, settles a title and sets the scaler's scale and zoom;
 * SetOptions counts pages; and the link, save and restore callbacks drive a StateStack. Most other
 * callbacks do nothing, IsSupported always answers false, and GetResult returns the format set in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

internal sealed class ImportSession<T0, T1> : ChangeInfo, IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
 private StateStack<T0, T1> stateStack;

 private FormatKind format;

 private string? outputDirectory;

 private string? outputName;

 private string? title;

 private List<ushort>? pageIds;

 /// <summary>
 /// Incremented once for each SetOptions call.
 /// </summary>
 private ushort pageCount;

 private PageScaler scaler;

 public ImportSession()
 {
  this.stateStack = new StateStack<T0, T1>();
  this.format = FormatKind.Empty;
  this.scaler = new PageScaler();
  this.pageCount = 0;
 }

 public void Dispose()
 {
  this.Dispose(true);
  GC.SuppressFinalize(this);
 }

 private void Dispose(bool a)
 {
  GC.KeepAlive(this);
 }

 FormatKind ChangeInfo.GetResult()
 {
  return this.format;
 }

 void ChangeInfo.SaveTo(Document2? a, Stream? b)
 {
  string? text = LayoutHelpers.ResolveOutputPath(a, b, out this.outputDirectory, out this.outputName);
  LayoutHelpers.PrepareDirectory(this.outputDirectory, true);
  // The resolved output path supplies a title when none is found, so an output of "out/report.pdf"
  // gives the title "report".
  if (!LayoutHelpers.TryGetTitle(a, out this.title) && text != null)
  {
   this.title = Path.GetFileNameWithoutExtension(text);
  }
  double val = 1.0;
  double val2 = 1.0;
  LayoutHelpers.GetResolutionScale(a, out val, out val2);
  this.scaler.SetScale(val);
  this.scaler.SetZoom(val2);
  // Each SaveTo starts a fresh page id list.
  this.pageIds = new List<ushort>();
 }

 void ChangeInfo.EndDocument()
 {
  this.Finish();
 }

 void ChangeInfo.SetOptions(NativeStateWriter a)
 {
  this.pageCount++;
 }

 void ChangeInfo.SetEncoding(LayoutState a)
 {
 }

 bool ChangeInfo.IsSupported(ImageOptions a)
 {
  return false;
 }

 void ChangeInfo.AddResource(NativeTextRun a)
 {
 }

 void ChangeInfo.AddFilter(DeferredTag a)
 {
 }

 void ChangeInfo.AddLink(RuleSet a)
 {
  // Each link goes into the current state frame, wrapped with a null second value.
  this.stateStack.ApplyFrame(new PdfImageSupport.ValueWrapper<T0, T1>(a, null));
 }

 void ChangeInfo.SaveState()
 {
  this.stateStack.Push();
 }

 void ChangeInfo.RestoreState()
 {
  this.stateStack.Pop();
 }

 /// <summary>
 /// A descriptor that fails to load is disposed here and rejected; one that loads is left
 /// undisposed.
 /// </summary>
 bool ChangeInfo.TryAddFrame(FontDescriptor a)
 {
  if (!a.TryLoadDescriptor())
  {
   a.Dispose();
   return false;
  }
  return true;
 }

 void ChangeInfo.SetPage(PathSegment2 a)
 {
 }

 void ChangeInfo.SetBlendMode(ImageColor a)
 {
 }

 void ChangeInfo.SetLayer(CellOptions a)
 {
 }

 void ChangeInfo.SetStroke(StrokeParameters a)
 {
 }

 private void Finish()
 {
 }
}
