/*
 * Holds the settings for loading a document into a Doc and carries out the load itself. The three
 * Read overloads clear the Doc, pick a read module and dispatch to a per-format reader. When the
 * module is Default, the module is found from the leading bytes, the extension and a trial raster
 * load. The CreateImage overloads and AddImage split the same work in two: a source is first
 * described as an XImage that carries format-specific data, and later placed into a Doc. An
 * ImageHolder passed by reference lets an image loaded during detection be reused by the raster
 * reader, and each read disposes it at the end. An assigned Operation is shared by the SWF and XPS
 * readers and released by Dispose, while operations created per call are disposed after use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf10
{ /// <summary>
/// ABCpdf settings for opening Doc objects.
/// </summary>
[Category("Settings")]
internal sealed class XReadOptions : IDisposable, IEquatable<XReadOptions>
{
/// <summary>
/// Module used to pick the reader. Default makes ReadFile, ReadData and ReadStream detect it, and
/// CreateImage treats Default like the raster modules.
/// </summary>
private ReadModuleType _ReadModuleField;
private OfficeMode _OfficeModeField;
private OfficeQuality _OfficeQualityField;
private string _PasswordField;
private string _FileExtensionField;
private bool _PreserveTransparencyField;
/// <summary>
/// Time limit for imports and conversions. GetSwfOperation turns it into ticks by multiplying by
/// 10000, so it is read as milliseconds. Values of zero or less make ReadXpsAnyInfo and
/// ReadPostScriptInfo throw.
/// </summary>
private int _TimeoutField;
private bool _OpenReadOnlyField;
private bool _ConcurrentField;
/// <summary>
/// Optional caller-assigned import operation. When set, the SWF and XPS paths reuse it instead of
/// creating their own, and raise a PdfException if its type does not match the module.
/// </summary>
private Operation _OperationField;
/// <summary>
/// Frame requested from a SWF movie; GetSwfOperation uses values below 1 as frame 1.
/// </summary>
private long _FrameNumberField;
private ListDictionary _PropertiesField;
private bool _PreserveLinksField;
private bool _XpsExtendedField;
private ListDictionary _ExtraPropertiesField;
/// <summary>
/// Page rectangle for SWF fitting, HTML layout and the RTF page size. In the SWF path a null value
/// leaves the document's own rect and media box as they are.
/// </summary>
private XRect _PageRectField;
private bool _AutoSizeField;
private string _FontNameField;
private XTextStyle _TextStyleField;
/// <summary>
/// Bit set managed by SetFlag, HasFlag, GetFlags and SetFlags.
/// </summary>
private ReadFlags _FlagsField;
/// <summary>
/// Info string taken from the object added by AddImage. It is reset to null at the start of each
/// file, buffer or stream read, and an empty result is stored as null.
/// </summary>
private string _ResultInfoField;
private bool _RepairField;
private int _PageNumberField;
/// <summary>
/// When true, a PDF whose root info names an embedded document is replaced by that document after
/// reading.
/// </summary>
private bool _OpenPortfolioField;
/// <summary>
/// Resolution passed to ReadHtml.
/// </summary>
private double _SystemDpiField;
private RenderMode _RenderModeField;

/// <summary>
/// [ABCpdf Internal] Primary constructor.
/// </summary>
[Category("Settings")]
[Description("XReadOptions constructor.")]
public XReadOptions()
{
// Defaults: module detection, a 60000 timeout (60 seconds under the millisecond reading in
// GetSwfOperation), concurrency and portfolio opening on, an empty property list, and a page rect
// and font name taken from the string table.
_ReadModuleField = ReadModuleType.Default;
_TimeoutField = 60000;
_ConcurrentField = true;
_PropertiesField = CollectionUtils.NewListDictionary();
_PageRectField = new XRect(StringTable.Get(-715229175));
_AutoSizeField = false;
_FontNameField = StringTable.Get(-715252404);
_OpenPortfolioField = true;
_SystemDpiField = 96d;
_RenderModeField = RenderMode.Default;
}

/// <summary>
/// [ABCpdf Internal] Dispose of the XReadOptions.
/// </summary>
[Category("Settings")]
[Description("Dispose of the XReadOptions.")]
public void Dispose()
{
// Only the caller-assigned operation is released here; operations created inside GetSwfOperation
// and GetXpsOperation are disposed by the method that made them. The field is set to null, so a
// second Dispose does nothing.
if (_OperationField != null)
{
_OperationField.Dispose();
_OperationField = null;
}
}

/// <summary>
/// [ABCpdf Internal] Get ReadModule value.
/// </summary>
public ReadModuleType GetReadModule()
{
return _ReadModuleField;
}

/// <summary>
/// [ABCpdf Internal] Set ReadModule value.
/// </summary>
public void SetReadModule(ReadModuleType b)
{
_ReadModuleField = b;
}

/// <summary>
/// [ABCpdf Internal] Get OfficeMode value.
/// </summary>
public OfficeMode GetOfficeMode()
{
return _OfficeModeField;
}

/// <summary>
/// [ABCpdf Internal] Set OfficeMode value.
/// </summary>
public void SetOfficeMode(OfficeMode b)
{
_OfficeModeField = b;
}

/// <summary>
/// [ABCpdf Internal] Get OfficeQuality value.
/// </summary>
public OfficeQuality GetOfficeQuality()
{
return _OfficeQualityField;
}

/// <summary>
/// [ABCpdf Internal] Set OfficeQuality value.
/// </summary>
public void SetOfficeQuality(OfficeQuality b)
{
_OfficeQualityField = b;
}

/// <summary>
/// [ABCpdf Internal] Get RenderMode value.
/// </summary>
public RenderMode GetRenderMode()
{
return _RenderModeField;
}

/// <summary>
/// [ABCpdf Internal] Set RenderMode value.
/// </summary>
public void SetRenderMode(RenderMode b)
{
_RenderModeField = b;
}

/// <summary>
/// [ABCpdf Internal] Get Password value.
/// </summary>
public string GetPassword()
{
return _PasswordField;
}

/// <summary>
/// [ABCpdf Internal] Set Password value.
/// </summary>
public void SetPassword(string b)
{
// Used for PDF reads, including ReadPdfInfo, and for the conversion in ReadXpsAnyInfo. ReadXpsAny
// uses it only when the XPS operation has no password of its own.
_PasswordField = b;
}

/// <summary>
/// [ABCpdf Internal] Get FileExtension value.
/// </summary>
public string GetFileExtension()
{
return _FileExtensionField;
}

/// <summary>
/// [ABCpdf Internal] Set FileExtension value.
/// </summary>
public void SetFileExtension(string b)
{
// The extension stands in for a path when reading buffers and streams. DetectModule accepts it
// with or without a leading dot, temporary files are named with it, and the SWF stream import
// builds a base URI from it.
_FileExtensionField = b;
}

/// <summary>
/// [ABCpdf Internal] Get ResultInfo value.
/// </summary>
public string GetResultInfo()
{
return _ResultInfoField;
}

/// <summary>
/// [ABCpdf Internal] Set ResultInfo value.
/// </summary>
internal void SetResultInfo(string b)
{
_ResultInfoField=b;
}

/// <summary>
/// [ABCpdf Internal] Get PreserveTransparency value.
/// </summary>
public bool GetPreserveTransparency()
{
return _PreserveTransparencyField;
}

/// <summary>
/// [ABCpdf Internal] Set PreserveTransparency value.
/// </summary>
public void SetPreserveTransparency(bool b)
{
_PreserveTransparencyField = b;
}

/// <summary>
/// [ABCpdf Internal] Get Timeout value.
/// </summary>
public int GetTimeout()
{
return _TimeoutField;
}

/// <summary>
/// [ABCpdf Internal] Set Timeout value.
/// </summary>
public void SetTimeout(int b)
{
_TimeoutField = b;
}

/// <summary>
/// [ABCpdf Internal] Get OpenReadOnly value.
/// </summary>
public bool GetOpenReadOnly()
{
return _OpenReadOnlyField;
}

/// <summary>
/// [ABCpdf Internal] Set OpenReadOnly value.
/// </summary>
public void SetOpenReadOnly(bool b)
{
_OpenReadOnlyField = b;
}

/// <summary>
/// [ABCpdf Internal] Get Concurrent value.
/// </summary>
public bool GetConcurrent()
{
return _ConcurrentField;
}

/// <summary>
/// [ABCpdf Internal] Set Concurrent value.
/// </summary>
public void SetConcurrent(bool b)
{
_ConcurrentField = b;
}

/// <summary>
/// [ABCpdf Internal] Get Operation value.
/// </summary>
public Operation GetOperation()
{
return _OperationField;
}

/// <summary>
/// [ABCpdf Internal] Set Operation value.
/// </summary>
public void SetOperation(Operation b)
{
// Only the reference is replaced; a previously assigned operation is not disposed here, and
// Dispose releases whichever one is held at that time.
_OperationField = b;
}

/// <summary>
/// [ABCpdf Internal] Get FrameNumber value.
/// </summary>
public long GetFrameNumber()
{
return _FrameNumberField;
}

/// <summary>
/// [ABCpdf Internal] Set FrameNumber value.
/// </summary>
public void SetFrameNumber(long b)
{
_FrameNumberField = b;
}

/// <summary>
/// [ABCpdf Internal] Get PreserveLinks value.
/// </summary>
public bool GetPreserveLinks()
{
return _PreserveLinksField;
}

/// <summary>
/// [ABCpdf Internal] Set PreserveLinks value.
/// </summary>
public void SetPreserveLinks(bool b)
{
_PreserveLinksField = b;
}

/// <summary>
/// [ABCpdf Internal] Get XpsExtended value.
/// </summary>
public bool GetXpsExtended()
{
return _XpsExtendedField;
}

/// <summary>
/// [ABCpdf Internal] Set XpsExtended value.
/// </summary>
public void SetXpsExtended(bool b)
{
_XpsExtendedField = b;
}

/// <summary>
/// [ABCpdf Internal] Get Properties value.
/// </summary>
public ListDictionary GetProperties()
{
return _PropertiesField;
}

/// <summary>
/// [ABCpdf Internal] Set Properties value.
/// </summary>
public void SetProperties(ListDictionary b)
{
_PropertiesField = b;
}

/// <summary>
/// [ABCpdf Internal] Get PageRect value.
/// </summary>
public XRect GetPageRect()
{
return _PageRectField;
}

/// <summary>
/// [ABCpdf Internal] Set PageRect value.
/// </summary>
public void SetPageRect(XRect b)
{
_PageRectField = b;
}

/// <summary>
/// [ABCpdf Internal] Get AutoSize value.
/// </summary>
internal bool GetAutoSize()
{
return _AutoSizeField;
}

/// <summary>
/// [ABCpdf Internal] Set AutoSize value.
/// </summary>
internal void SetAutoSize(bool b)
{
_AutoSizeField=b;
}

/// <summary>
/// [ABCpdf Internal] Get FontName value.
/// </summary>
public string GetFontName()
{
return _FontNameField;
}

/// <summary>
/// [ABCpdf Internal] Set FontName value.
/// </summary>
public void SetFontName(string b)
{
_FontNameField = b;
}

/// <summary>
/// [ABCpdf Internal] Get TextStyle value.
/// </summary>
internal XTextStyle GetTextStyle()
{
return _TextStyleField;
}

/// <summary>
/// [ABCpdf Internal] Set TextStyle value.
/// </summary>
internal void SetTextStyle(XTextStyle b)
{
_TextStyleField=b;
}

/// <summary>
/// [ABCpdf Internal] Switch a flag on or off.
/// </summary>
internal void SetFlag(ReadFlags b, bool e)
{
// Turning a flag on ORs the bits in, and turning it off ANDs with the complement, so only the
// given bits change: clearing B from A|B leaves A.
if (e)
{
_FlagsField |= b;
return;
}
_FlagsField = _FlagsField & ~b;
}

/// <summary>
/// [ABCpdf Internal] Test whether a flag is set.
/// </summary>
internal bool HasFlag(ReadFlags b)
{
// True only when every bit of b is present: with only A set, HasFlag(A|B) is false. A zero value
// always tests true, since x & 0 equals 0.
return (_FlagsField & b) == b;
}

/// <summary>
/// [ABCpdf Internal] Get Flags value.
/// </summary>
internal ReadFlags GetFlags()
{
return _FlagsField;
}

/// <summary>
/// [ABCpdf Internal] Set Flags value.
/// </summary>
internal void SetFlags(ReadFlags b)
{
_FlagsField=b;
}

/// <summary>
/// [ABCpdf Internal] Get Repair value.
/// </summary>
public bool GetRepair()
{
return _RepairField;
}

/// <summary>
/// [ABCpdf Internal] Set Repair value.
/// </summary>
public void SetRepair(bool b)
{
_RepairField = b;
}

/// <summary>
/// [ABCpdf Internal] Get PageNumber value.
/// </summary>
public int GetPageNumber()
{
return _PageNumberField;
}

/// <summary>
/// [ABCpdf Internal] Set PageNumber value.
/// </summary>
public void SetPageNumber(int b)
{
_PageNumberField = b;
}

/// <summary>
/// [ABCpdf Internal] Get OpenPortfolio value.
/// </summary>
public bool GetOpenPortfolio()
{
return _OpenPortfolioField;
}

/// <summary>
/// [ABCpdf Internal] Set OpenPortfolio value.
/// </summary>
public void SetOpenPortfolio(bool b)
{
_OpenPortfolioField = b;
}

/// <summary>
/// [ABCpdf Internal] Get SystemDpi value.
/// </summary>
public double GetSystemDpi()
{
return _SystemDpiField;
}

/// <summary>
/// [ABCpdf Internal] Set SystemDpi value.
/// </summary>
public void SetSystemDpi(double b)
{
_SystemDpiField=b;
}

/// <summary>
/// [ABCpdf Internal] End the office session if the office module is in use.
/// </summary>
[Category("Operation")]
public bool EndOfficeSession()
{
// Only the MSOffice module holds a proxy session. For any other module nothing is done and false
// is returned.
ReadModuleType module = _ReadModuleField;
if (module == ReadModuleType.MSOffice)
{
// The proxy host is shut down before the application cache is reset.
ProxyHost.Instance.Shutdown();
OfficeApps.Reset();
return true;
}
return false;
}

/// <summary>
/// [ABCpdf Internal] Open from file.
/// </summary>
internal void Read(Doc b,string str)
{
// The Doc is cleared before dispatch, so its old content is gone even if the read then fails. The
// buffer and stream overloads below follow the same pattern.
try{
b.Clear();
ReadFile(b,str,_ReadModuleField);
}
catch(PdfException)
{
// PdfException is rethrown unchanged so it is not wrapped twice; any other exception reaches the
// caller as the result of PdfException.Wrap.
throw;
}
catch(Exception ex)
{
throw PdfException.Wrap(ex);
}
}

/// <summary>
/// [ABCpdf Internal] Open from buffer.
/// </summary>
internal void Read(Doc b,byte[] buffer)
{
try{
b.Clear();
ReadData(b,buffer,_ReadModuleField);
}
catch(PdfException)
{
throw;
}
catch(Exception ex)
{
throw PdfException.Wrap(ex);
}
}

/// <summary>
/// [ABCpdf Internal] Open from stream.
/// </summary>
internal void Read(Doc doc,Stream ss)
{
try{
doc.Clear();
ReadStream(doc,ss,_ReadModuleField);
}
catch(PdfException)
{
throw;
}
catch(Exception ex)
{
throw PdfException.Wrap(ex);
}
}

/// <summary>
/// [ABCpdf Internal] Open from file.
/// </summary>
private void ReadFile(Doc b,string str,ReadModuleType A)
{
// ResultInfo describes only the latest AddImage, so it is reset before anything can fail.
_ResultInfoField=null;
if(str==null)
{
throw new ArgumentNullException(StringTable.Get(-715229180),StringTable.Get(-715229167));
}
SwfImportOperation swf;
string error;
// Sixteen leading bytes are read for content sniffing when the module must be detected; one byte
// is read when the module is already fixed.
byte[] header=StreamUtils.ReadHead(str,A==ReadModuleType.Default?16:1);
Doc previous;
bool owns;
ImageHolder holder;
// The holder starts empty. DetectModule may fill it with an image loaded during its raster probe,
// and the Raster, Tiff and Png cases then reuse that image. The finally block disposes whatever
// the holder contains.
holder=default(ImageHolder);
try{
if(A==ReadModuleType.Default)
{
// noFile is false and partialData is true here. The raster probe may therefore load from the path,
// and only the 16-byte head counts as data, so DetectModule may read up to 100000 bytes more from
// the file.
A=DetectModule(str,header,null,false,true,ref holder);
}
switch(A)
{
case ReadModuleType.SwfVector:
// Passing null ids means no object ID is recorded. fitToFrame true lets the frame event resize the
// rect and media box to the movie's proportions.
swf=GetSwfOperation(null,true,out owns);
// A reused operation may point at another Doc. It is redirected to b for the import and restored
// in finally, and only an operation created by GetSwfOperation is disposed.
previous=swf.GetDoc();
try{
b.Clear();
swf.SetDoc(b);
swf.Import(str);
}
finally{
swf.SetDoc(previous);
if(owns)
{
swf.Dispose();
}
}
FitRectToMediaBox(b);
return;
case ReadModuleType.MSOffice:
ReadMSOffice(b,str);
return;
case ReadModuleType.OpenOffice:
ReadOpenOffice(b,str);
return;
case ReadModuleType.Rtf:
ReadRtf(b,str);
return;
case ReadModuleType.Xps:
ReadXps(b,str,true);
return;
case ReadModuleType.XpsAny:
ReadXpsAny(b,str,true);
return;
case ReadModuleType.PostScript:
ReadPostScript(b,str);
return;
case ReadModuleType.Html:
ReadHtml(b,str);
return;
case ReadModuleType.Pdf:
// ReadPdf reports failure through a returned message rather than an exception. A non-null message
// becomes a PdfException before any portfolio handling.
error=b.ReadPdf(str,_PasswordField,false,this);
if(error!=null)
{
throw PdfException.Create(error);
}
// May replace the PDF just read with a document embedded in it.
OpenPortfolioDocument(b);
return;
case ReadModuleType.Jpeg:
b.ReadJpeg(str,null,null,this);
return;
case ReadModuleType.Raster:
case ReadModuleType.Tiff:
case ReadModuleType.Png:
ReadImage(b,str,null,null,ref holder);
return;
// Any module without a case here ends in this exception, including Default when detection matched
// nothing.
default:
throw PdfException.Create(StringTable.Get(-715228956));
}
}
finally{
holder.Dispose();
}
}

/// <summary>
/// [ABCpdf Internal] Open from buffer.
/// </summary>
private void ReadData(Doc b,byte[] buffer,ReadModuleType A)
{
_ResultInfoField=null;
if(buffer==null)
{
throw new ArgumentNullException(StringTable.Get(-715228990),StringTable.Get(-715228961));
}
string error;
ImageHolder holder;
holder=default(ImageHolder);
try{
if(A==ReadModuleType.Default)
{
// noFile is true and partialData is false here. The buffer counts as complete data, so no extra
// bytes are fetched, and the raster probe loads from the buffer itself.
A=DetectModule(null,buffer,null,true,false,ref holder);
}
switch(A)
{
case ReadModuleType.SwfVector:
// The SWF importer reads from a stream, so the buffer is wrapped read-only and passed to the
// stream overload of Read.
using(MemoryStream stm=new MemoryStream(buffer,false))
{
Read(b,stm);
return;
}
case ReadModuleType.MSOffice:
// File-based converters need a real file, so the buffer is written to a temporary file named with
// the extension that RequireValue insists on. The using block disposes the temp file after the
// conversion returns.
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229022));
using(TempFile officeFile=TempFile.FromData(_FileExtensionField,buffer))
{
ReadMSOffice(b,officeFile.GetPath());
return;
}
case ReadModuleType.OpenOffice:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229005));
using(TempFile openOfficeFile=TempFile.FromData(_FileExtensionField,buffer))
{
ReadOpenOffice(b,openOfficeFile.GetPath());
return;
}
case ReadModuleType.Rtf:
ReadRtf(b,buffer);
return;
case ReadModuleType.Xps:
ReadXps(b,buffer,true);
return;
case ReadModuleType.XpsAny:
// XpsAny checks the extension itself and raises a PdfException when it is null.
if(_FileExtensionField==null)
{
throw PdfException.Create(StringTable.Get(-715229056));
}
using(TempFile anyFile=TempFile.FromData(_FileExtensionField,buffer))
{
ReadXpsAny(b,anyFile.GetPath(),true);
return;
}
case ReadModuleType.PostScript:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715228339));
using(TempFile postScriptFile=TempFile.FromData(_FileExtensionField,buffer))
{
ReadPostScript(b,postScriptFile.GetPath());
return;
}
case ReadModuleType.Html:
// HTML falls back to an extension from the string table when none is set.
using(TempFile htmlFile=TempFile.FromData(_FileExtensionField??StringTable.Get(-715248482),buffer))
{
ReadHtml(b,htmlFile.GetPath());
return;
}
case ReadModuleType.Pdf:
error=b.ReadPdf(buffer,_PasswordField,this);
if(error!=null)
{
throw PdfException.Create(error);
}
OpenPortfolioDocument(b);
return;
case ReadModuleType.Jpeg:
b.ReadJpeg(null,buffer,null,this);
return;
case ReadModuleType.Raster:
case ReadModuleType.Tiff:
case ReadModuleType.Png:
ReadImage(b,null,buffer,null,ref holder);
return;
default:
throw PdfException.Create(StringTable.Get(-715228956));
}
}
finally{
holder.Dispose();
}
}

/// <summary>
/// [ABCpdf Internal] Open from stream.
/// </summary>
private void ReadStream(Doc doc,Stream ss,ReadModuleType A)
{
_ResultInfoField=null;
if(ss==null)
{
throw new ArgumentNullException(StringTable.Get(-715228324),StringTable.Get(-715228375));
}
TempStream copy=null;
SwfImportOperation swf;
byte[] buffer;
TempStream pdfStream;
long len;
long start,remaining;
string error;
Doc previous;
bool owns;
ImageHolder holder;
holder=default(ImageHolder);
try{
buffer=null;
if(A==ReadModuleType.Default)
{
// Detection has to peek at the head and rewind, so a stream that cannot seek is first copied into
// a TempStream. From then on ss is that copy, and the finally block disposes it.
if(!ss.CanSeek)
{
copy=new TempStream();
StreamUtils.Copy(ss,copy);
copy.Position=0L;
ss=copy;
}
start=ss.Position;
len=ss.Length-start;
// The peek length is the smaller of 16 and the bytes left, and never negative. With 10 bytes
// remaining the buffer holds 10; at the end of the stream it is empty.
buffer=new byte[len>=16L?16:len<=0L?0:(int)len];
ss.Read(buffer,0,buffer.Length);
// The position is restored so the chosen reader starts at the same byte the caller left.
ss.Position=start;
// Both flags are true and the stream is supplied. The raster probe therefore loads from ss, and
// DetectModule may read up to 100000 bytes from it before restoring the position.
A=DetectModule(null,buffer,ss,true,true,ref holder);
}
switch(A)
{
case ReadModuleType.SwfVector:
swf=GetSwfOperation(null,true,out owns);
previous=swf.GetDoc();
try{
doc.Clear();
swf.SetDoc(doc);
// With an extension set, a full path is built from a string-table prefix, chosen by whether the
// extension starts with a dot, plus the extension. That path is turned into an absolute URI for
// the import; with no extension, null is passed.
swf.Import(ss,string.IsNullOrEmpty(_FileExtensionField)?null:new Uri(UriUtils.GetFullPath((_FileExtensionField[0]=='.'?StringTable.Get(-715228403):StringTable.Get(-715228354))+_FileExtensionField)).AbsoluteUri);
}
finally{
swf.SetDoc(previous);
if(owns)
{
swf.Dispose();
}
}
FitRectToMediaBox(doc);
return;
case ReadModuleType.MSOffice:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229022));
using(TempFile officeFile=TempFile.FromStream(_FileExtensionField,ss))
{
ReadMSOffice(doc,officeFile.GetPath());
return;
}
case ReadModuleType.OpenOffice:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229005));
using(TempFile openOfficeFile=TempFile.FromStream(_FileExtensionField,ss))
{
ReadOpenOffice(doc,openOfficeFile.GetPath());
return;
}
case ReadModuleType.Rtf:
ReadRtf(doc,ss);
return;
case ReadModuleType.Xps:
ReadXps(doc,ss,true);
return;
case ReadModuleType.XpsAny:
if(_FileExtensionField==null)
{
throw PdfException.Create(StringTable.Get(-715229056));
}
using(TempFile anyFile=TempFile.FromStream(_FileExtensionField,ss))
{
ReadXpsAny(doc,anyFile.GetPath(),true);
return;
}
case ReadModuleType.PostScript:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715228339));
using(TempFile postScriptFile=TempFile.FromStream(_FileExtensionField,ss))
{
ReadPostScript(doc,postScriptFile.GetPath());
return;
}
case ReadModuleType.Html:
using(TempFile htmlFile=TempFile.FromStream(_FileExtensionField??StringTable.Get(-715248482),ss))
{
ReadHtml(doc,htmlFile.GetPath());
return;
}
case ReadModuleType.Pdf:
// Only a seekable stream can be measured before copying. The copy below is given the same maximum
// length.
if(ss.CanSeek&&ss.Length>doc.Settings.GetMaxStreamLength())
{
throw PdfException.Create(StringTable.Get(-715228391));
}
GC.KeepAlive(doc);
// A TempStream, such as the copy made during detection for an unseekable stream, is read directly.
// Any other stream is copied into a new TempStream first.
pdfStream=ss as TempStream;
if(pdfStream==null)
{
if(copy!=null)
{
copy.Dispose();
}
try{
// The bytes left are known only for seekable streams, and -1 is used otherwise. Math.Max keeps the
// initial capacity at zero or more.
remaining=ss.CanSeek?ss.Length-ss.Position:-1L;
copy=new TempStream(Math.Max(0L,remaining));
StreamUtils.Copy(ss,copy,remaining,doc.Settings.GetMaxStreamLength());
GC.KeepAlive(doc);
copy.Position=0L;
}
catch(PdfException)
{
throw;
}
catch(Exception ex)
{
throw PdfException.Wrap(ex);
}
pdfStream=copy;
}
// The second argument is true only when the stream being read is a TempStream created in this
// method.
error=doc.ReadPdf(pdfStream,ReferenceEquals(pdfStream,copy),_PasswordField,this);
if(error!=null)
{
throw PdfException.Create(error);
}
OpenPortfolioDocument(doc);
return;
case ReadModuleType.Jpeg:
doc.ReadJpeg(null,null,ss,this);
return;
case ReadModuleType.Raster:
case ReadModuleType.Tiff:
case ReadModuleType.Png:
ReadImage(doc,null,null,ss,ref holder);
return;
default:
throw PdfException.Create(StringTable.Get(-715228956));
}
}
finally{
// The detection image and any TempStream copy are released whether the read succeeded or failed.
holder.Dispose();
if(copy!=null)
{
copy.Dispose();
}
}
}

/// <summary>
/// [ABCpdf Internal] Open the document held in a portfolio.
/// </summary>
private void OpenPortfolioDocument(Doc b)
{
// With OpenPortfolio off, the PDF stays as it was read.
if(GetOpenPortfolio())
{
string name=b.GetInfo(b.GetRoot(),StringTable.Get(-715228192));
// A PDF whose root info has no value for this key is not treated as a portfolio and is left
// unchanged.
if(string.IsNullOrEmpty(name))
{
return;
}
IDictionary<string,FileSpecification> files=b.GetObjectSoup().GetCatalog().GetEmbeddedFiles();
FileSpecification file=null;
if(!files.TryGetValue(name,out file))
{
List<KeyValuePair<string,FileSpecification>> sorted=new List<KeyValuePair<string,FileSpecification>>(files);
sorted.Sort((x,y)=>x.Key.CompareTo(y.Key));
// A portfolio with no embedded files becomes an empty document with one new page.
if(sorted.Count==0)
{
b.Clear();
b.SetPage(b.AddPage());
return;
}
file=sorted[0].Value;
}
if(!file.GetEmbeddedFile().IsValid())
{
throw PdfException.Create(StringTable.Get(-715228211));
}
try{
// The embedded data is read into the same Doc with these options, replacing the portfolio. Any
// failure becomes a PdfException with the original as its inner exception.
b.Read(file.GetEmbeddedFile().GetData(),this);
}
catch(Exception ex)
{
throw PdfException.Create(StringTable.Get(-715228236),ex);
}
}
}

/// <summary>
/// [ABCpdf Internal] Describe a file as an image source.
/// </summary>
internal XImage CreateImage(string b)
{
// A null path is refused only when a module is set; with Default it goes on to XImage.LoadFile.
if(_ReadModuleField!=ReadModuleType.Default&&b==null)
{
throw new ArgumentNullException(StringTable.Get(-715228569),StringTable.Get(-715229167));
}
ReadModuleType module=_ReadModuleField;
XImage image;
switch(module)
{
case ReadModuleType.SwfVector:
// A caller-assigned operation must be a SwfImportOperation for SWF input.
if(_OperationField!=null&&!(_OperationField is SwfImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228560));
}
// Only the header is read now. The file is closed again, and FilePath is stored so AddImage can
// import the movie from the path later.
using(FileStream file=new FileStream(b,FileMode.Open,FileAccess.Read))
{
XImage swf=ReadSwfInfo(file);
swf.FilePath=b;
image=swf;
}
break;
case ReadModuleType.Xps:
if(_OperationField!=null&&!(_OperationField is XpsImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228661));
}
// XPS sources keep their path, and AddImage imports the selected page from it.
return ReadXpsInfo(b);
case ReadModuleType.XpsAny:
if(_OperationField!=null&&!(_OperationField is XpsImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228468));
}
return ReadXpsAnyInfo(b);
case ReadModuleType.MSOffice:
return ReadMSOfficeInfo(b);
case ReadModuleType.OpenOffice:
return ReadOpenOfficeInfo(b);
case ReadModuleType.Rtf:
// RTF is converted into a fresh Doc right away and wrapped as a document-backed image.
return CreateImageFromDoc(ReadRtf(new Doc(),b));
case ReadModuleType.PostScript:
return ReadPostScriptInfo(b);
case ReadModuleType.Html:
return ReadHtmlInfo(b);
case ReadModuleType.Pdf:
return ReadPdfInfo(b,false);
case ReadModuleType.Default:
case ReadModuleType.Jpeg:
case ReadModuleType.Raster:
case ReadModuleType.Tiff:
case ReadModuleType.Gif:
case ReadModuleType.Bmp:
case ReadModuleType.Metafile:
case ReadModuleType.Png:
case ReadModuleType.Jpeg2000:
case ReadModuleType.Psd:
case ReadModuleType.Pict:
case ReadModuleType.Dng:
case ReadModuleType.Raw:
// Raster modules and Default use a generic XImage that loads the file itself. These options are
// attached so later steps see the same settings.
XImage generic=new XImage();
generic.LoadFile(b,this);
generic.ReadOptions=this;
return generic;
case ReadModuleType.Text:
// Text is read in full and laid out into a new Doc by ReadTextInfo.
using(FileStream textFile=File.Open(b,FileMode.Open,FileAccess.Read))
{
image=ReadTextInfo(textFile);
}
break;
default:
throw PdfException.Create(StringTable.Get(-715228956));
}
return image;
}

/// <summary>
/// [ABCpdf Internal] Describe a buffer as an image source.
/// </summary>
internal XImage CreateImage(byte[] b)
{
if(_ReadModuleField!=ReadModuleType.Default&&b==null)
{
throw new ArgumentNullException(StringTable.Get(-715228542),StringTable.Get(-715228961));
}
XImage image;
switch(_ReadModuleField)
{
case ReadModuleType.SwfVector:
if(_OperationField!=null&&!(_OperationField is SwfImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228560));
}
// The memory stream stays open as the image's Stream for the import in AddImage. It is disposed
// here only if reading the header fails.
MemoryStream memory=new MemoryStream(b,false);
XImage swf;
try{
swf=ReadSwfInfo(memory);
}
catch{
memory.Dispose();
throw;
}
swf.Stream=memory;
return swf;
case ReadModuleType.Xps:
if(_OperationField!=null&&!(_OperationField is XpsImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228661));
}
// The buffer is written to a temp file whose path is detached and handed to the image with
// DeleteFile set. The file therefore outlives this using block and belongs to the image.
using(TempFile xpsFile=TempFile.FromData(StringTable.Get(-715247769),b))
{
XImage xps=ReadXpsInfo(xpsFile.GetPath());
xps.FilePath=xpsFile.DetachPath();
xps.DeleteFile=true;
image=xps;
}
break;
case ReadModuleType.XpsAny:
if(_OperationField!=null&&!(_OperationField is XpsImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228468));
}
if(_FileExtensionField==null)
{
throw PdfException.Create(StringTable.Get(-715229056));
}
using(TempFile anyFile=TempFile.FromData(_FileExtensionField,b))
{
image=ReadXpsAnyInfo(anyFile.GetPath());
// ReadXpsAnyInfo returns the input path only when it read the file directly as XPS, and in that
// case the temp file is handed to the image. Otherwise the image points at its own converted file,
// and the using block releases the input temp file.
if(image.FilePath==anyFile.GetPath())
{
image.FilePath=anyFile.DetachPath();
image.DeleteFile=true;
}
}
break;
case ReadModuleType.MSOffice:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229022));
// Office, OpenOffice, PostScript and HTML conversions produce a Doc-backed image, so their temp
// input is released when the using block ends.
using(TempFile officeFile=TempFile.FromData(_FileExtensionField,b))
{
image=ReadMSOfficeInfo(officeFile.GetPath());
}
break;
case ReadModuleType.OpenOffice:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229005));
using(TempFile openOfficeFile=TempFile.FromData(_FileExtensionField,b))
{
image=ReadOpenOfficeInfo(openOfficeFile.GetPath());
}
break;
case ReadModuleType.Rtf:
return CreateImageFromDoc(ReadRtf(new Doc(),b));
case ReadModuleType.PostScript:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715228339));
using(TempFile postScriptFile=TempFile.FromData(_FileExtensionField,b))
{
image=ReadPostScriptInfo(postScriptFile.GetPath());
}
break;
case ReadModuleType.Html:
using(TempFile htmlFile=TempFile.FromData(_FileExtensionField??StringTable.Get(-715248482),b))
{
image=ReadHtmlInfo(htmlFile.GetPath());
}
break;
case ReadModuleType.Pdf:
using(TempFile pdfFile=TempFile.FromData(StringTable.Get(-715248507),b))
{
// The PDF temp path is detached so that ReadPdfInfo takes charge of it: the file is deleted on
// failure, or when the resulting Doc is disposed.
image=ReadPdfInfo(pdfFile.DetachPath(),true);
}
break;
case ReadModuleType.Default:
case ReadModuleType.Jpeg:
case ReadModuleType.Raster:
case ReadModuleType.Tiff:
case ReadModuleType.Gif:
case ReadModuleType.Bmp:
case ReadModuleType.Metafile:
case ReadModuleType.Png:
case ReadModuleType.Jpeg2000:
case ReadModuleType.Psd:
case ReadModuleType.Pict:
case ReadModuleType.Dng:
case ReadModuleType.Raw:
XImage generic=new XImage();
generic.LoadData(b,this);
generic.ReadOptions=this;
return generic;
case ReadModuleType.Text:
return ReadTextInfo(b);
default:
throw PdfException.Create(StringTable.Get(-715228956));
}
return image;
}

/// <summary>
/// [ABCpdf Internal] Describe a stream as an image source.
/// </summary>
internal XImage CreateImage(Stream b)
{
if(_ReadModuleField!=ReadModuleType.Default&&b==null)
{
throw new ArgumentNullException(StringTable.Get(-715228513),StringTable.Get(-715228375));
}
XImage image;
switch(_ReadModuleField)
{
case ReadModuleType.SwfVector:
if(_OperationField!=null&&!(_OperationField is SwfImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228560));
}
XImage swf=ReadSwfInfo(b);
// The caller's stream itself is kept on the image for the later import in AddImage, so it is still
// in use after this call returns.
swf.Stream=b;
return swf;
case ReadModuleType.Xps:
if(_OperationField!=null&&!(_OperationField is XpsImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228661));
}
// Same temp-file handling as the buffer overload, with the data copied from the stream.
using(TempFile xpsFile=TempFile.FromStream(StringTable.Get(-715247769),b))
{
XImage xps=ReadXpsInfo(xpsFile.GetPath());
xps.FilePath=xpsFile.DetachPath();
xps.DeleteFile=true;
image=xps;
}
break;
case ReadModuleType.XpsAny:
if(_OperationField!=null&&!(_OperationField is XpsImportOperation))
{
throw PdfException.Create(StringTable.Get(-715228468));
}
if(_FileExtensionField==null)
{
throw PdfException.Create(StringTable.Get(-715229056));
}
using(TempFile anyFile=TempFile.FromStream(_FileExtensionField,b))
{
image=ReadXpsAnyInfo(anyFile.GetPath());
if(image.FilePath==anyFile.GetPath())
{
image.FilePath=anyFile.DetachPath();
image.DeleteFile=true;
}
}
break;
case ReadModuleType.MSOffice:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229022));
using(TempFile officeFile=TempFile.FromStream(_FileExtensionField,b))
{
image=ReadMSOfficeInfo(officeFile.GetPath());
}
break;
case ReadModuleType.OpenOffice:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715229005));
using(TempFile openOfficeFile=TempFile.FromStream(_FileExtensionField,b))
{
image=ReadOpenOfficeInfo(openOfficeFile.GetPath());
}
break;
case ReadModuleType.Rtf:
return CreateImageFromDoc(ReadRtf(new Doc(),b));
case ReadModuleType.PostScript:
StreamUtils.RequireValue(_FileExtensionField,StringTable.Get(-715228339));
using(TempFile postScriptFile=TempFile.FromStream(_FileExtensionField,b))
{
image=ReadPostScriptInfo(postScriptFile.GetPath());
}
break;
case ReadModuleType.Html:
using(TempFile htmlFile=TempFile.FromStream(_FileExtensionField??StringTable.Get(-715248482),b))
{
image=ReadHtmlInfo(htmlFile.GetPath());
}
break;
case ReadModuleType.Pdf:
using(TempFile pdfFile=TempFile.FromStream(StringTable.Get(-715248507),b))
{
image=ReadPdfInfo(pdfFile.DetachPath(),true);
}
break;
case ReadModuleType.Default:
case ReadModuleType.Jpeg:
case ReadModuleType.Raster:
case ReadModuleType.Tiff:
case ReadModuleType.Gif:
case ReadModuleType.Bmp:
case ReadModuleType.Metafile:
case ReadModuleType.Png:
case ReadModuleType.Jpeg2000:
case ReadModuleType.Psd:
case ReadModuleType.Pict:
case ReadModuleType.Dng:
case ReadModuleType.Raw:
XImage generic=new XImage();
generic.LoadStream(b,this,false);
generic.ReadOptions=this;
return generic;
case ReadModuleType.Text:
return ReadTextInfo(b);
default:
throw PdfException.Create(StringTable.Get(-715228956));
}
return image;
}

/// <summary>
/// [ABCpdf Internal] Whether the read module is handled as a raster image.
/// </summary>
internal bool IsImageModule()
{
// These are the same thirteen modules that CreateImage and AddImage handle through a generic
// XImage and Doc.AddImage.
return _ReadModuleField==ReadModuleType.Jpeg||_ReadModuleField==ReadModuleType.Default||_ReadModuleField==ReadModuleType.Raster||_ReadModuleField==ReadModuleType.Tiff||_ReadModuleField==ReadModuleType.Gif||_ReadModuleField==ReadModuleType.Bmp||_ReadModuleField==ReadModuleType.Metafile||_ReadModuleField==ReadModuleType.Png||_ReadModuleField==ReadModuleType.Jpeg2000||_ReadModuleField==ReadModuleType.Psd||_ReadModuleField==ReadModuleType.Pict||_ReadModuleField==ReadModuleType.Dng||_ReadModuleField==ReadModuleType.Raw;
}

/// <summary>
/// [ABCpdf Internal] Add an image source to a document.
/// </summary>
internal int AddImage(Doc b,XImage image,bool applyMask,bool useCache)
{
// id stays 0 for the XPS cases, which import straight into b without returning an object ID.
int id=0;
SwfImportOperation swf;
int[] ids;
Page page;
ReadModuleType module=_ReadModuleField;
switch(module)
{
case ReadModuleType.Default:
case ReadModuleType.Jpeg:
case ReadModuleType.Raster:
case ReadModuleType.Tiff:
case ReadModuleType.Gif:
case ReadModuleType.Bmp:
case ReadModuleType.Metafile:
case ReadModuleType.Png:
case ReadModuleType.Jpeg2000:
case ReadModuleType.Psd:
case ReadModuleType.Pict:
case ReadModuleType.Dng:
case ReadModuleType.Raw:
id=b.AddImage(image,applyMask,useCache);
break;
case ReadModuleType.SwfVector:
// A one-element array lets the ProcessedObject handler from GetSwfOperation report the ID of the
// imported frame object. fitToFrame is false, so b's rect and media box are not resized.
ids=new int[1];
Doc previous;
bool owns;
swf=GetSwfOperation(ids,false,out owns);
previous=swf.GetDoc();
try{
swf.SetDoc(b);
// Sources made from a file path are imported by path; those made from a buffer or stream use the
// Stream kept on the image.
if(image.FilePath!=null)
{
swf.Import(image.FilePath);
}
else
{
swf.Import(image.Stream,string.IsNullOrEmpty(_FileExtensionField)?null:new Uri(UriUtils.GetFullPath((_FileExtensionField[0]=='.'?StringTable.Get(-715228403):StringTable.Get(-715228354))+_FileExtensionField)).AbsoluteUri);
}
}
finally{
swf.SetDoc(previous);
if(owns)
{
swf.Dispose();
}
}
id=ids[0];
break;
case ReadModuleType.Xps:
// The frame index selects the page, and clear is false, so pages already in b are kept.
ReadXps(b,image.FilePath,false,image.GetFrameIndex());
break;
case ReadModuleType.XpsAny:
ReadXpsAny(b,image.FilePath,false,image.GetFrameIndex());
break;
case ReadModuleType.PostScript:
case ReadModuleType.Pdf:
case ReadModuleType.Html:
case ReadModuleType.MSOffice:
case ReadModuleType.OpenOffice:
case ReadModuleType.Rtf:
// Document-backed modules need the Doc that CreateImage built; without it a PdfException is
// raised.
if(image.Doc==null)
{
throw PdfException.Create(StringTable.Get(-715227800));
}
if(image.Doc!=null)
{
// Form fields are refreshed and the annotation appearances on the current page are updated before
// that page is added to b.
image.Doc.GetForm().Refresh();
page=image.Doc.GetObjectSoup()[image.Doc.GetPage()] as Page;
if(page!=null)
{
foreach(Annotation annotation in page.GetAnnotations())
{
annotation.UpdateAppearance();
}
}
}
// Only PDF sources pass the source document's rect to AddImageDoc; the other document-backed
// sources pass null.
id=b.AddImageDoc(image.Doc,image.GetFrameIndex(),_ReadModuleField==ReadModuleType.Pdf?image.Doc.GetRect():null);
break;
case ReadModuleType.Text:
if(image.Doc==null)
{
throw PdfException.Create(StringTable.Get(-715227800));
}
id=b.AddImageDoc(image.Doc,image.GetFrameIndex(),image.Doc.GetRect());
break;
default:
throw PdfException.Create(StringTable.Get(-715228956));
}
// ResultInfo is read from the new object, and an empty string is stored as null. For the XPS cases
// the lookup uses id 0.
_ResultInfoField=b.GetInfo(id,StringTable.Get(-715247791));
if(_ResultInfoField==string.Empty)
{
_ResultInfoField=null;
}
return id;
}

/// <summary>
/// [ABCpdf Internal] Read the header of a Flash movie.
/// </summary>
private XImage ReadSwfInfo(Stream b)
{
// The header is always read from the start, so a stream not at position 0 is rewound, which
// requires a seekable stream.
if(b.Position!=0L)
{
b.Seek(0L,SeekOrigin.Begin);
}
SwfHeader header;
header=default(SwfHeader);
using(SwfReader reader=new SwfReader(b,true))
{
int size;
string error=reader.ReadFullHeader(ref header,out size);
if(error!=null)
{
throw PdfException.Create(error);
}
}
// The image carries frame count, frame rate and frame size from the header, with these options
// attached.
return new XImage(){ReadOptions=this,FrameCount=header.FrameCount,FrameRate=header.FrameRate.Float,Width=header.FrameBounds.Width,Height=header.FrameBounds.Height,HorizontalResolution=1920d,VerticalResolution=1920d};
}

/// <summary>
/// [ABCpdf Internal] Read the size and page count of an XPS file.
/// </summary>
private XImage ReadXpsInfo(string b)
{
// image is assigned before Import runs, and the handler below fills it in as the import raises
// events.
XImage image=null;
Doc doc=null;
XpsImportOperation xps=null;
try{
xps=new XpsImportOperation();
xps.SetMode(_XpsExtendedField?XpsImportOperation.Mode.Extended:XpsImportOperation.Mode.Standard);
xps.ProcessingObject+=(sender,args)=>
{
ProcessingObjectType type=args.GetInfo().GetObjectType();
int? value;
switch(type)
{
default:
return;
case ProcessingObjectType.Document:
// Document and page counts are stored from their events. For any document or page numbered above 1
// the number is set to null, the same step GetXpsOperation takes for pages other than page 1.
image.DocumentCount=args.GetInfo().GetDocumentCount().GetValueOrDefault();
value=args.GetInfo().GetDocumentNumber();
if(value.HasValue&&value.Value>1)
{
args.GetInfo().SetDocumentNumber(null);
return;
}
break;
case ProcessingObjectType.Page:
image.PageCount=args.GetInfo().GetPageCount().GetValueOrDefault();
value=args.GetInfo().GetPageNumber();
if(value.HasValue&&value.Value>1)
{
args.GetInfo().SetPageNumber(null);
return;
}
break;
case ProcessingObjectType.PageContent:
image.Width=args.GetInfo().GetWidth().GetValueOrDefault();
image.Height=args.GetInfo().GetHeight().GetValueOrDefault();
image.HorizontalResolution=96d;
image.VerticalResolution=96d;
// Once the page content size has been read, the event is cancelled; the size is reported at 96
// dpi.
args.Cancel=true;
break;
}
};
doc=new Doc();
image=new XImage();
xps.Import(doc,b);
}
catch{
// On failure the partly filled image is disposed before the exception is rethrown. The operation
// and the scratch Doc are disposed on every path.
if(image!=null)
{
image.Dispose();
}
throw;
}
finally{
if(xps!=null)
{
xps.Dispose();
}
if(doc!=null)
{
doc.Dispose();
}
}
image.ReadOptions=this;
image.FilePath=b;
return image;
}

/// <summary>
/// [ABCpdf Internal] Convert a file to XPS and read its size and page count.
/// </summary>
private XImage ReadXpsAnyInfo(string b)
{
// A file that already has either of the two XPS extensions from the string table skips conversion.
if(Utils.HasExtension(b,new string[]{StringTable.Get(-715247769),StringTable.Get(-715247760)}))
{
return ReadXpsInfo(b);
}
if(_TimeoutField<=0)
{
throw PdfException.Create(StringTable.Get(-715230630));
}
Doc doc=null;
// The converted XPS goes to a temp file. On success its path is detached and the image owns the
// file through DeleteFile, while the TempFile object itself is disposed on every path.
TempFile xpsFile=new TempFile(StringTable.Get(-715247769));
try{
doc=new Doc();
ConvertHelper.ConvertToXps(doc.Settings,_TimeoutField,b,xpsFile.GetPath(),StringTable.Get(-715230662),_PasswordField,_OpenReadOnlyField);
// GC.KeepAlive keeps doc reachable until the conversion, which is given only doc.Settings, has
// finished.
GC.KeepAlive(doc);
XImage image=ReadXpsInfo(xpsFile.GetPath());
image.FilePath=xpsFile.DetachPath();
image.DeleteFile=true;
return image;
}
finally{
xpsFile.Dispose();
if(doc!=null)
{
doc.Dispose();
}
}
}

/// <summary>
/// [ABCpdf Internal] Read a PostScript file as an image source.
/// </summary>
private XImage ReadPostScriptInfo(string b)
{
// PostScript needs a positive timeout; zero or less fails before any Doc is made.
if(_TimeoutField<=0)
{
throw PdfException.Create(StringTable.Get(-715230630));
}
Doc doc=new Doc();
ReadPostScript(doc,b);
return CreateImageFromDoc(doc);
}

/// <summary>
/// [ABCpdf Internal] Read an HTML file as an image source.
/// </summary>
private XImage ReadHtmlInfo(string b)
{
// This reader and the office and OpenOffice readers below fill a fresh Doc that the returned image
// keeps, so the Doc is not disposed here.
Doc doc=new Doc();
ReadHtml(doc,b);
return CreateImageFromDoc(doc);
}

/// <summary>
/// [ABCpdf Internal] Read an office file as an image source.
/// </summary>
private XImage ReadMSOfficeInfo(string b)
{
Doc doc=new Doc();
ReadMSOffice(doc,b);
return CreateImageFromDoc(doc);
}

/// <summary>
/// [ABCpdf Internal] Read an OpenOffice file as an image source.
/// </summary>
private XImage ReadOpenOfficeInfo(string b)
{
Doc doc=new Doc();
ReadOpenOffice(doc,b);
return CreateImageFromDoc(doc);
}

/// <summary>
/// [ABCpdf Internal] Read a PDF file as an image source.
/// </summary>
private XImage ReadPdfInfo(string b,bool deleteFile)
{
Doc doc=null;
try{
doc=new Doc();
// A separate options object carrying the Pdf module and this password is used, so detection and
// this instance's other settings do not apply. It is disposed after the read.
using(XReadOptions options=new XReadOptions())
{
options.SetReadModule(ReadModuleType.Pdf);
options.SetPassword(_PasswordField);
doc.Read(b,options);
}
}
catch{
// On failure, the temp file is deleted when this method owns it, and the Doc is disposed before
// the exception is rethrown.
if(deleteFile&&File.Exists(b))
{
File.Delete(b);
}
if(doc!=null)
{
doc.Dispose();
}
throw;
}
if(deleteFile)
{
// On success, deleting the file is deferred until the Doc is disposed.
doc.DeleteFileOnDispose(b);
}
return CreateImageFromDoc(doc);
}

/// <summary>
/// [ABCpdf Internal] Make an image source from a loaded document.
/// </summary>
internal XImage CreateImageFromDoc(Doc b)
{
// Size comes from the current media box in points, hence 72 dpi: a 612 by 792 box gives a 612 by
// 792 image. The Doc stays attached for AddImage.
XImage image=new XImage(){FrameCount=b.GetPageCount()};
RectValue box=b.GetMediaBox().GetValue();
image.Width=box.GetWidth();
image.Height=box.GetHeight();
image.HorizontalResolution=72d;
image.VerticalResolution=72d;
image.Doc=b;
image.ReadOptions=this;
return image;
}

/// <summary>
/// [ABCpdf Internal] Read plain text from a stream as an image source.
/// </summary>
private XImage ReadTextInfo(Stream b)
{
// Reads from the current position into a buffer sized by Length, so the stream must report a
// length. The final false tells ReadAtLeast not to throw if the data ends early.
byte[] buffer=new byte[b.Length];
b.ReadAtLeast(buffer,buffer.Length,false);
return ReadTextInfo(buffer);
}

/// <summary>
/// [ABCpdf Internal] Read plain text as an image source.
/// </summary>
private XImage ReadTextInfo(byte[] b)
{
// The encoding is detected from the raw bytes before the whole buffer is decoded.
Encoding encoding=Utils.DetectEncoding(b);
Doc doc;
XImage image;
int id,fontId;
double width,height;
string text=encoding.GetString(b);
doc=new Doc();
// A given text style is copied by its state; otherwise only the line spacing is set, to 1.
if(_TextStyleField!=null)
{
doc.GetTextStyle().SetState(_TextStyleField.GetState());
}
else
{
doc.GetTextStyle().SetLineSpacing(1d);
}
fontId=0;
string fontName=_FontNameField??StringTable.Get(-715227836);
// Code page 1252 text gets a Latin font. Any other encoding adds the font as Unicode, with the two
// further arguments false and true.
if(encoding.CodePage==1252)
{
fontId=doc.AddFont(fontName,LanguageType.Latin);
}
else
{
fontId=doc.AddFont(fontName,LanguageType.Unicode,false,true);
}
// A result of zero or less leaves the Doc's current font in place.
if(fontId>0)
{
doc.SetFont(fontId);
}
id=doc.AddText(text);
if(id<=0)
{
throw PdfException.Create(StringTable.Get(-715227862));
}
image=new XImage();
// The rect is set from the text object's info string, so each frame records the area its text
// used.
doc.GetRect().SetString(doc.GetInfo(id,StringTable.Get(-715227852)));
image.FrameRects.Add(doc.GetRect().GetString());
width=doc.GetRect().GetWidth();
height=doc.GetRect().GetHeight();
// Overflowing text is chained onto new pages one at a time, recording each frame's rect and
// keeping the largest width and height. Rects of 500 by 700 and 480 by 720 give 500 by 720.
while(doc.IsChainable(id))
{
doc.SetPage(doc.AddPage());
id=doc.AddTextChained(text,id);
doc.GetRect().SetString(doc.GetInfo(id,StringTable.Get(-715227852)));
image.FrameRects.Add(doc.GetRect().GetString());
if(doc.GetRect().GetWidth()>width)
{
width=doc.GetRect().GetWidth();
}
if(doc.GetRect().GetHeight()>height)
{
height=doc.GetRect().GetHeight();
}
}
// Back on page 1 the rect returns to the first frame's rect. The bounding box and selection both
// use the largest frame size.
doc.SetPageNumber(1);
doc.GetRect().SetString(image.FrameRects[0]);
image.FrameCount=doc.GetPageCount();
image.CurrentFrame=1;
image.Width=width;
image.Height=height;
image.HorizontalResolution=72d;
image.VerticalResolution=72d;
image.Doc=doc;
image.ReadOptions=this;
image.GetBoundingBox().SetString(string.Format(StringTable.Get(-715227903),width,height));
image.GetSelection().SetString(image.GetBoundingBox().GetString());
return image;
}

/// <summary>
/// [ABCpdf Internal] Set the rect to the media box of the current page.
/// </summary>
private static void FitRectToMediaBox(Doc b)
{
// A Doc with no current page is left unchanged.
if(b.GetPage()==0)
{
return;
}
b.GetRect().SetRect(b.GetMediaBox());
}

/// <summary>
/// [ABCpdf Internal] Get the Flash import operation.
/// </summary>
private SwfImportOperation GetSwfOperation(int[] ids,bool fitToFrame,out bool owns)
{
// A caller-assigned operation is returned with owns false, so callers do not dispose it; a non-SWF
// operation is an error.
if(_OperationField!=null)
{
SwfImportOperation existing=_OperationField as SwfImportOperation;
if(existing==null)
{
throw PdfException.Create(StringTable.Get(-715228560));
}
owns=false;
return existing;
}
// Values below 1 select frame 1: both 0 and -3 become 1.
long frame=Math.Max(1L,_FrameNumberField);
SwfImportOperation swf=new SwfImportOperation();
// The timeout times 10000 gives ticks: 60000 becomes 600,000,000 ticks, which is 60 seconds.
swf.SetTimeout(new TimeSpan?(TimeSpan.FromTicks(_TimeoutField*10000L)));
swf.ProcessingObject+=(sender,args)=>
{
if(args.GetInfo().GetObjectType()==ProcessingObjectType.MultiFrameImage)
{
double scaledWidth,scaledHeight,newHeight,newWidth;
string rectString;
double frameWidth,frameHeight;
double? value;
// Only events that report a frame are changed. Their frame is replaced with the requested one, and
// the event is tagged so the ProcessedObject handler can recognise it.
if(args.GetInfo().GetFrame().HasValue)
{
args.GetInfo().SetFrame(new long?(frame));
args.SetTag(ProcessingObjectType.MultiFrameImage);
if(fitToFrame)
{
SwfImportOperation source=sender as SwfImportOperation;
RectValue rect=source.GetDoc().GetRect().GetValue();
RectValue mediaBox=source.GetDoc().GetMediaBox().GetValue();
// A page rect, when set, replaces both the rect and the media box before fitting.
if(_PageRectField!=null)
{
rectString=_PageRectField.GetValue().GetString();
rect.SetString(rectString);
mediaBox.SetString(rectString);
}
value=args.GetInfo().GetWidth();
frameWidth=value.Value;
value=args.GetInfo().GetHeight();
frameHeight=value.Value;
// The two products compare proportions without dividing. For a 612 by 792 box and a 550 by 400
// frame, 792 times 550 (435600) exceeds 612 times 400 (244800), so the box is proportionally
// taller, and its height becomes 244800 / 550, about 445.1.
scaledWidth=mediaBox.GetWidth()*frameHeight;
scaledHeight=mediaBox.GetHeight()*frameWidth;
if(scaledHeight>scaledWidth)
{
newHeight=scaledWidth/frameWidth;
mediaBox.SetHeight(newHeight);
// The rect is only shrunk to the new height, never grown.
if(rect.GetHeight()>newHeight)
{
rect.SetHeight(newHeight);
return;
}
}
else if(scaledHeight<scaledWidth)
{
// The box is proportionally wider, so its width becomes box height times frame width over frame
// height. Equal proportions leave both values unchanged.
newWidth=scaledHeight/frameHeight;
mediaBox.SetWidth(newWidth);
if(rect.GetWidth()>newWidth)
{
rect.SetWidth(newWidth);
}
}
}
}
}
};
swf.ProcessedObject+=(sender,args)=>
{
// The ID is recorded only for a successful, tagged frame object, and only when the caller passed a
// non-empty array.
if(args.GetSuccessful()&&args.GetTag() is ProcessingObjectType&&(ProcessingObjectType)args.GetTag()==ProcessingObjectType.MultiFrameImage&&args.GetObject()!=null&&ids!=null&&ids.Length!=0)
{
ids[0]=args.GetObject().GetID();
}
};
owns=true;
return swf;
}

/// <summary>
/// [ABCpdf Internal] Get the XPS import operation.
/// </summary>
private XpsImportOperation GetXpsOperation(int pageNumber,out bool owns)
{
// Same ownership rule as GetSwfOperation: a caller-assigned XpsImportOperation is shared and is
// not disposed by callers.
if(_OperationField!=null)
{
XpsImportOperation existing=_OperationField as XpsImportOperation;
if(existing==null)
{
throw PdfException.Create(StringTable.Get(-715228661));
}
owns=false;
return existing;
}
XpsImportOperation xps=new XpsImportOperation();
xps.SetMode(_XpsExtendedField?XpsImportOperation.Mode.Extended:XpsImportOperation.Mode.Standard);
xps.ProcessingObject+=(sender,args)=>
{
// With a page number of 1 or more, a page event numbered 1 is redirected to that page and any
// other page number is cleared. With -1 the page events are left as they are.
if(pageNumber>=1&&args.GetInfo().GetObjectType()==ProcessingObjectType.Page)
{
int? number=args.GetInfo().GetPageNumber();
if(number.GetValueOrDefault()==1)
{
args.GetInfo().SetPageNumber(new int?(pageNumber));
}
else
{
args.GetInfo().SetPageNumber(null);
}
}
// Every event is tagged with its object type so the handler below can recognise pages.
args.SetTag(args.GetInfo().GetObjectType());
};
xps.ProcessedObject+=(sender,args)=>
{
if(args.GetTag() is ProcessingObjectType&&(ProcessingObjectType)args.GetTag()==ProcessingObjectType.Page)
{
StreamObject stream=args.GetObject() as StreamObject;
// Page stream objects longer than 64 are compressed; shorter ones are left as they are.
if(stream!=null&&stream.GetLength()>64)
{
stream.Compress();
}
}
};
owns=true;
return xps;
}

/// <summary>
/// [ABCpdf Internal] Read an XPS file.
/// </summary>
private void ReadXps(Doc b,string str,bool clear)
{
ReadXps(b,str,clear,-1);
}

/// <summary>
/// [ABCpdf Internal] Read an XPS stream.
/// </summary>
private void ReadXps(Doc b,Stream ss,bool clear)
{
using(TempFile xpsFile=TempFile.FromStream(StringTable.Get(-715247769),ss))
{
ReadXps(b,xpsFile.GetPath(),true);
}
}

/// <summary>
/// [ABCpdf Internal] Read an XPS buffer.
/// </summary>
private void ReadXps(Doc b,byte[] buffer,bool clear)
{
using(TempFile xpsFile=TempFile.FromData(StringTable.Get(-715247769),buffer))
{
ReadXps(b,xpsFile.GetPath(),true);
}
}

/// <summary>
/// [ABCpdf Internal] Read an XPS file from a given page.
/// </summary>
private void ReadXps(Doc b,string str,bool clear,int pageNumber)
{
if(str==null)
{
throw new ArgumentNullException(StringTable.Get(-715227885),StringTable.Get(-715229167));
}
bool owns;
// The operation is disposed only when it was created for this call.
XpsImportOperation xps=GetXpsOperation(pageNumber,out owns);
try{
if(clear)
{
b.Clear();
}
xps.Import(b,str);
}
finally{
if(owns)
{
xps.Dispose();
}
}
// Whole-document reads (pageNumber below 1) end on page 1. A single-page import leaves the current
// page where the import left it.
if(pageNumber<1)
{
b.SetPageNumber(1);
}
FitRectToMediaBox(b);
}

/// <summary>
/// [ABCpdf Internal] Read a file by way of XPS.
/// </summary>
private void ReadXpsAny(Doc b,string str,bool clear)
{
ReadXpsAny(b,str,clear,-1);
}

/// <summary>
/// [ABCpdf Internal] Read a file by way of XPS from a given page.
/// </summary>
private void ReadXpsAny(Doc b,string str,bool clear,int pageNumber)
{
if(str==null)
{
throw new ArgumentNullException(StringTable.Get(-715227668),StringTable.Get(-715229167));
}
bool owns;
XpsImportOperation xps=GetXpsOperation(pageNumber,out owns);
// The operation's own password is saved and restored in finally, so one import does not change a
// shared operation. A password the operation already has takes priority over this instance's.
string password=xps.GetPassword();
try{
if(clear)
{
b.Clear();
}
if(string.IsNullOrEmpty(xps.GetPassword()))
{
xps.SetPassword(_PasswordField);
}
xps.ImportAny(b,str,_TimeoutField);
}
finally{
xps.SetPassword(password);
if(owns)
{
xps.Dispose();
}
}
if(pageNumber<1)
{
b.SetPageNumber(1);
}
FitRectToMediaBox(b);
}

/// <summary>
/// [ABCpdf Internal] Read a PostScript file.
/// </summary>
private void ReadPostScript(Doc b,string str)
{
if(str==null)
{
throw new ArgumentNullException(StringTable.Get(-715227655),StringTable.Get(-715229167));
}
b.ReadPostScript(str,false,this);
}

/// <summary>
/// [ABCpdf Internal] Read an office file.
/// </summary>
private void ReadMSOffice(Doc b,string str)
{
// The Doc and these options are wrapped in adapters, so the office proxy works through IDocAdapter
// and IReadOptionsAdapter.
OfficeProxy.Read(new DocAdapter(b),str,new OptionsAdapter(this));
}

/// <summary>
/// [ABCpdf Internal] Read an OpenOffice file.
/// </summary>
private void ReadOpenOffice(Doc b,string str)
{
if(str==null)
{
throw new ArgumentNullException(StringTable.Get(-715227662),StringTable.Get(-715229167));
}
// The Doc is cleared and its settings are handed to the task, which is disposed after the read.
b.Clear();
using(OpenOfficeTask task=new OpenOfficeTask())
{
task.SetSettings(b.Settings);
OpenOfficeSupport.Read(task,str);
}
}

/// <summary>
/// [ABCpdf Internal] Read an RTF file.
/// </summary>
private Doc ReadRtf(Doc b,string str)
{
// RTF is first turned into XPS data by a task sized from the page rect and bounded by the timeout.
// The XPS bytes are then read into the cleared Doc, which is returned so CreateImage can pass it
// to CreateImageFromDoc.
RTFtoXPS.ImportRtfTaskParameters parameters=new RTFtoXPS.ImportRtfTaskParameters(_PageRectField.GetWidth(),_PageRectField.GetHeight());
ReadXps(b,TaskRunner.Run(parameters.CreateTask(str),_TimeoutField,TaskContext.CreateDefault()).Data,true);
return b;
}

/// <summary>
/// [ABCpdf Internal] Read an RTF stream.
/// </summary>
private Doc ReadRtf(Doc b,Stream ss)
{
RTFtoXPS.ImportRtfTaskParameters parameters=new RTFtoXPS.ImportRtfTaskParameters(_PageRectField.GetWidth(),_PageRectField.GetHeight());
ReadXps(b,TaskRunner.Run(parameters.CreateTask(ss),_TimeoutField,TaskContext.CreateDefault()).Data,true);
return b;
}

/// <summary>
/// [ABCpdf Internal] Read an RTF buffer.
/// </summary>
private Doc ReadRtf(Doc b,byte[] buffer)
{
RTFtoXPS.ImportRtfTaskParameters parameters=new RTFtoXPS.ImportRtfTaskParameters(_PageRectField.GetWidth(),_PageRectField.GetHeight());
ReadXps(b,TaskRunner.Run(parameters.CreateTask(buffer),_TimeoutField,TaskContext.CreateDefault()).Data,true);
return b;
}

/// <summary>
/// [ABCpdf Internal] Read an HTML file.
/// </summary>
private void ReadHtml(Doc b,string str)
{
if(str==null)
{
throw new ArgumentNullException(StringTable.Get(-715227697),StringTable.Get(-715229167));
}
// Page rect, auto-size, font name and system dpi all come from these options.
b.ReadHtml(str,false,_PageRectField,_AutoSizeField,_FontNameField,new double?(_SystemDpiField));
}

/// <summary>
/// [ABCpdf Internal] Get a usable resolution.
/// </summary>
internal static double FixResolution(double b)
{
// Thin wrapper over ResolutionHelper.Fix, the same call ReadImage uses when sizing pages.
return ResolutionHelper.Fix(b);
}

/// <summary>
/// [ABCpdf Internal] Load a raster image and add its frames as pages.
/// </summary>
private bool ReadImage(Doc b,string str,byte[] buffer,Stream ss,ref ImageHolder holder)
{
// An image left in the holder by the detection probe is reused, so the source is loaded only once.
if(holder.GetImage()==null)
{
bool loaded=false;
long position=-1L;
try{
holder.SetImage(new XImage());
if(str!=null)
{
// Exactly one source is used, checked in the order path, buffer, stream.
holder.GetImage().LoadFile(str);
}
else if(buffer!=null)
{
holder.GetImage().LoadData(buffer);
}
else if(ss!=null)
{
if(ss.CanSeek)
{
// The stream position is saved so a failed probe can put it back.
position=ss.Position;
}
holder.GetImage().LoadStream(ss,null,true);
}
// An image with no frames counts as not loaded.
if(holder.GetImage().GetFrameCount()>0)
{
loaded=true;
}
}
catch{
// Load errors propagate only when a Doc was given. With a null Doc this is a probe, and a failure
// just means the source is not an image.
if(b!=null)
{
throw;
}
}
finally{
// An image that did not load is disposed and removed from the holder, so a later call starts
// fresh.
if(!loaded&&holder.GetImage()!=null)
{
holder.GetImage().Dispose();
holder.SetImage(null);
}
}
// Only a failed probe restores the stream position; after a successful load the image stays in the
// holder for reuse.
if(!loaded&&b==null&&position>=0L)
{
ss.Position=position;
}
}
if(b!=null&&holder.GetImage()!=null)
{
b.Clear();
for(int frame=1,count=holder.GetImage().GetFrameCount();frame<=count;frame++)
{
holder.GetImage().SetFrame(frame);
// Page size in points is pixels times 72 over the resolution: 1200 pixels at 300 dpi gives 288
// points.
double width=holder.GetImage().GetPixelWidth()*72/ResolutionHelper.Fix(holder.GetImage().GetHorizontalResolution());
double height=holder.GetImage().GetPixelHeight()*72/ResolutionHelper.Fix(holder.GetImage().GetVerticalResolution());
// Each frame gets its own page. The media box and rect are set to the frame size, then a page is
// added and the frame is placed on it.
b.GetMediaBox().SetRect(0d,0d,width,height);
b.GetRect().SetString(b.GetMediaBox().GetString());
b.SetPage(b.AddPage());
b.AddImageObject(holder.GetImage(),_PreserveTransparencyField);
}
// The Doc ends on page 1, with the rect set from the media box.
b.SetPageNumber(1);
b.GetRect().SetString(b.GetMediaBox().GetString());
}
// The result tells DetectModule whether the probe found an image.
return holder.GetImage()!=null;
}

/// <summary>
/// [ABCpdf Internal] Work out the read module from content and extension.
/// </summary>
internal ReadModuleType DetectModule(string str,byte[] buffer,Stream ss,bool noFile,bool partialData,ref ImageHolder holder)
{
// The first pass checks the head against fixed signatures, and needs at least five bytes.
if(buffer!=null&&buffer.Length>4)
{
if(ConvertHelper.IsPdf(buffer))
{
return ReadModuleType.Pdf;
}
if(ConvertHelper.IsJpeg(buffer))
{
return ReadModuleType.Jpeg;
}
if(ConvertHelper.IsRtf(buffer))
{
return ReadModuleType.Rtf;
}
if(ConvertHelper.IsImage(buffer))
{
return ReadModuleType.Raster;
}
if(ConvertHelper.IsPng(buffer))
{
return ReadModuleType.Png;
}
if(ConvertHelper.IsTiff(buffer))
{
return ReadModuleType.Tiff;
}
if(ConvertHelper.IsBmp(buffer))
{
return ReadModuleType.Bmp;
}
}
string extension;
OfficeApp app=OfficeApp.None;
int length;
bool officeInstalled=false;
bool postScript=false;
bool openOffice=false;
// The extension comes from the path when there is one, otherwise from FileExtension with any
// leading dot dropped, and is lowercased either way: .ABC becomes abc. A null or empty
// FileExtension stays as it is and skips the extension checks.
extension=str!=null?Utils.GetExtension(str).ToLowerInvariant():string.IsNullOrEmpty(_FileExtensionField)?_FileExtensionField:(_FileExtensionField[0]=='.'?_FileExtensionField.Substring(1):_FileExtensionField).ToLowerInvariant();
if(!string.IsNullOrEmpty(extension))
{
if(extension==StringTable.Get(-715232195)||extension==StringTable.Get(-715227688)||extension==StringTable.Get(-715227693))
{
return ReadModuleType.Pdf;
}
if(extension==StringTable.Get(-715255284)||extension==StringTable.Get(-715227731))
{
return ReadModuleType.Html;
}
if(extension==StringTable.Get(-715227738)||extension==StringTable.Get(-715227728))
{
return ReadModuleType.Xps;
}
if(extension==StringTable.Get(-715248446))
{
return ReadModuleType.SwfVector;
}
if(extension==StringTable.Get(-715227763)||extension==StringTable.Get(-715227769)||extension==StringTable.Get(-715248420))
{
return ReadModuleType.Jpeg;
}
if(extension==StringTable.Get(-715227760)||extension==StringTable.Get(-715228054))
{
return ReadModuleType.Tiff;
}
if(extension==StringTable.Get(-715228057))
{
return ReadModuleType.Text;
}
if(extension==StringTable.Get(-715228047))
{
return ReadModuleType.Png;
}
if(extension==StringTable.Get(-715228085)||extension==StringTable.Get(-715228089))
{
return ReadModuleType.Metafile;
}
if(extension==StringTable.Get(-715228079))
{
return ReadModuleType.Rtf;
}
// An extension tied to an installed office application that supports direct reading selects
// MSOffice.
app=OfficeApps.GetApplication(extension);
if(app!=OfficeApp.None)
{
officeInstalled=OfficeApps.IsInstalled(app);
if(officeInstalled&&OfficeApps.SupportsDirect(app))
{
return ReadModuleType.MSOffice;
}
}
// The three flags record which converters know the extension even when they are unavailable, so
// that a matching error can be chosen below.
if(PostScriptSupport.Supports(extension))
{
postScript=true;
if(PostScriptSupport.IsAvailable())
{
return ReadModuleType.PostScript;
}
}
if(OpenOfficeSupport.Supports(extension))
{
openOffice=true;
if(OpenOfficeSupport.IsAvailable())
{
return ReadModuleType.OpenOffice;
}
}
// An installed office application without direct support is still used, through XPS conversion.
if(app!=OfficeApp.None&officeInstalled)
{
return ReadModuleType.XpsAny;
}
}
// The trial raster load comes after the extension checks. Each call in this class meets this
// condition, and a path or buffer is passed only when it holds complete data.
if(!noFile||!partialData||ss!=null)
{
if(ReadImage(null,noFile?null:str,partialData?null:buffer,ss,ref holder))
{
return ReadModuleType.Raster;
}
}
// These errors are reached only when no raster load succeeded. A recognised extension whose
// converter is unavailable fails here, with a separate message when all three converters know it.
if(app!=OfficeApp.None&postScript&openOffice)
{
throw PdfException.Create(StringTable.Get(-715228117));
}
if(app!=OfficeApp.None)
{
throw PdfException.Create(StringTable.Get(-715227931));
}
if(postScript)
{
throw PdfException.Create(StringTable.Get(-715227940));
}
if(openOffice)
{
throw PdfException.Create(StringTable.Get(-715227979));
}
// When only a head was sniffed, up to 100000 bytes are gathered for a second pass. Any read
// failure is ignored, and the pass uses what it has.
if(partialData)
{
if(buffer==null||buffer.Length<100000)
{
try{
if(str!=null)
{
buffer=StreamUtils.ReadHead(str,100000);
}
else if(ss!=null&&ss.CanSeek)
{
long available;
int wanted;
byte[] more;
long position=ss.Position;
available=ss.Length-position;
// For example, with 16 bytes already read and 50000 left, wanted is 50000: the stream skips the 16
// and the rest fills the array after them. The position is restored in finally.
wanted=available>=100000L?100000:available<=0L?0:(int)available;
length=buffer==null?0:buffer.Length;
if(length<wanted)
{
try{
if(length>0)
{
ss.Seek(length,SeekOrigin.Current);
}
more=new byte[wanted];
if(length>0)
{
Array.Copy(buffer,0,more,0,length);
}
ss.Read(more,length,wanted-length);
buffer=more;
}
finally{
ss.Position=position;
}
}
}
}
catch{
}
}
}
// The second pass checks the same signatures in a slightly different order, then tries ContainsPdf
// and ContainsJpeg on the larger buffer.
if(buffer!=null&&buffer.Length>4)
{
if(ConvertHelper.IsPdf(buffer))
{
return ReadModuleType.Pdf;
}
if(ConvertHelper.IsJpeg(buffer))
{
return ReadModuleType.Jpeg;
}
if(ConvertHelper.IsPng(buffer))
{
return ReadModuleType.Png;
}
if(ConvertHelper.IsTiff(buffer))
{
return ReadModuleType.Tiff;
}
if(ConvertHelper.IsRtf(buffer))
{
return ReadModuleType.Rtf;
}
if(ConvertHelper.IsImage(buffer))
{
return ReadModuleType.Raster;
}
if(ConvertHelper.IsBmp(buffer))
{
return ReadModuleType.Bmp;
}
if(ConvertHelper.ContainsPdf(buffer))
{
return ReadModuleType.Pdf;
}
if(ConvertHelper.ContainsJpeg(buffer))
{
return ReadModuleType.Jpeg;
}
}
// Default tells the readers that nothing matched, and their switch turns it into an exception.
return ReadModuleType.Default;
}

/// <summary>
/// [ABCpdf Internal] Test whether the two XReadOptions are the same.
/// </summary>
[Description("Test whether the two XReadOptions are the same.")]
[Category("Settings")]
public bool Equals(XReadOptions b)
{
// Reference equality is a shortcut, and null never matches. Dictionaries and the operation are
// compared with object.Equals, which for ListDictionary is reference identity.
return ReferenceEquals(this,b)||b!=null&&_PreserveLinksField==b._PreserveLinksField&&_XpsExtendedField==b._XpsExtendedField&&_OfficeModeField==b._OfficeModeField&&_OfficeQualityField==b._OfficeQualityField&&_FontNameField==b._FontNameField&&object.Equals(_PageRectField,b._PageRectField)&&_FrameNumberField==b._FrameNumberField&&_OpenReadOnlyField==b._OpenReadOnlyField&&object.Equals(_ExtraPropertiesField,b._ExtraPropertiesField)&&_RenderModeField==b._RenderModeField&&_RepairField==b._RepairField&&_FileExtensionField==b._FileExtensionField&&_ResultInfoField==b._ResultInfoField&&_ConcurrentField==b.GetConcurrent()&&object.Equals(_PropertiesField,b._PropertiesField)&&object.Equals(_OperationField,b._OperationField)&&_PasswordField==b._PasswordField&&_PreserveTransparencyField==b._PreserveTransparencyField&&_ReadModuleField==b._ReadModuleField&&_PageNumberField==b._PageNumberField&&_TimeoutField==b._TimeoutField;
}

/// <summary>
/// [ABCpdf Internal] Test whether the two read options are the same.
/// </summary>
[Description("Test whether the two read options are the same.")]
[Category("Settings")]
public override bool Equals(object b)
{
return Equals(b as XReadOptions);
}

/// <summary>
/// [ABCpdf Internal] A hash code for the read options.
/// </summary>
[Category("Settings")]
[Description("A hash code for the XReadOption.")]
public override int GetHashCode()
{
// Starts at 17 and mixes the same fields that Equals compares, using 0 for null references. A
// field added to one of the two methods has to be added to the other.
int hash=17;
Utils.CombineHash(ref hash,_PreserveLinksField.GetHashCode());
Utils.CombineHash(ref hash,_XpsExtendedField.GetHashCode());
Utils.CombineHash(ref hash,_OfficeModeField.GetHashCode());
Utils.CombineHash(ref hash,_OfficeQualityField.GetHashCode());
Utils.CombineHash(ref hash,_FontNameField==null?0:_FontNameField.GetHashCode());
Utils.CombineHash(ref hash,_PageRectField==null?0:_PageRectField.GetHashCode());
Utils.CombineHash(ref hash,_FrameNumberField.GetHashCode());
Utils.CombineHash(ref hash,_OpenReadOnlyField.GetHashCode());
Utils.CombineHash(ref hash,_ExtraPropertiesField==null?0:_ExtraPropertiesField.GetHashCode());
Utils.CombineHash(ref hash,_RenderModeField.GetHashCode());
Utils.CombineHash(ref hash,_RepairField.GetHashCode());
Utils.CombineHash(ref hash,_FileExtensionField==null?0:_FileExtensionField.GetHashCode());
Utils.CombineHash(ref hash,_ResultInfoField==null?0:_ResultInfoField.GetHashCode());
Utils.CombineHash(ref hash,_ConcurrentField.GetHashCode());
Utils.CombineHash(ref hash,_PropertiesField==null?0:_PropertiesField.GetHashCode());
Utils.CombineHash(ref hash,_OperationField==null?0:_OperationField.GetHashCode());
Utils.CombineHash(ref hash,_PasswordField==null?0:_PasswordField.GetHashCode());
Utils.CombineHash(ref hash,_PreserveTransparencyField.GetHashCode());
Utils.CombineHash(ref hash,_ReadModuleField.GetHashCode());
Utils.CombineHash(ref hash,_PageNumberField.GetHashCode());
Utils.CombineHash(ref hash,_TimeoutField.GetHashCode());
return hash;
}

/// <summary>
/// [ABCpdf Internal] Make a copy of the read options.
/// </summary>
[Category("Settings")]
public XReadOptions Clone()
{
// Starts from the constructor defaults and copies fields over. The page rect is cloned, and both
// property lists are rebuilt as new ListDictionary objects whose keys and values are shared with
// the original.
XReadOptions copy=new XReadOptions();
copy._PreserveLinksField=_PreserveLinksField;
copy._XpsExtendedField=_XpsExtendedField;
copy._OfficeModeField=_OfficeModeField;
copy._OfficeQualityField=_OfficeQualityField;
copy._FontNameField=_FontNameField;
copy._PageRectField=_PageRectField==null?null:_PageRectField.Clone();
copy._FrameNumberField=_FrameNumberField;
copy._OpenReadOnlyField=_OpenReadOnlyField;
copy._ExtraPropertiesField=null;
if(_ExtraPropertiesField!=null)
{
copy._ExtraPropertiesField=new ListDictionary();
foreach(DictionaryEntry entry in _ExtraPropertiesField)
{
copy._ExtraPropertiesField.Add(entry.Key,entry.Value);
}
}
copy._RenderModeField=_RenderModeField;
copy._RepairField=_RepairField;
copy._FileExtensionField=_FileExtensionField;
copy._ResultInfoField=_ResultInfoField;
copy._ConcurrentField=_ConcurrentField;
copy._PropertiesField=null;
if(_PropertiesField!=null)
{
copy._PropertiesField=new ListDictionary();
foreach(DictionaryEntry entry in _PropertiesField)
{
copy._PropertiesField.Add(entry.Key,entry.Value);
}
}
copy._PasswordField=_PasswordField;
copy._PreserveTransparencyField=_PreserveTransparencyField;
copy._ReadModuleField=_ReadModuleField;
copy._PageNumberField=_PageNumberField;
copy._TimeoutField=_TimeoutField;
return copy;
}

/// <summary>
/// [ABCpdf Internal] Read options as seen by the office proxy.
/// </summary>
private sealed class OptionsAdapter : IReadOptionsAdapter
{
/// <summary>
/// Gives the office proxy read-only views of these options. The enum casts rely on ProxyOfficeMode
/// and ProxyOfficeQuality sharing numeric values with OfficeMode and OfficeQuality.
/// </summary>
private XReadOptions _options;
public OptionsAdapter(XReadOptions b)
{
_options=b;
}
/// <summary>
/// Exposes the options object itself, so DocAdapter.ReadPdf can cast it back to XReadOptions.
/// </summary>
public IDisposable Options
{get{return _options;}}
public ProxyOfficeMode OfficeMode
{get{return (ProxyOfficeMode)_options.GetOfficeMode();}}
public ProxyOfficeQuality OfficeQuality
{get{return (ProxyOfficeQuality)_options.GetOfficeQuality();}}
public string Password
{get{return _options.GetPassword();}}
public int Timeout
{get{return _options.GetTimeout();}}
public bool OpenReadOnly
{get{return _options.GetOpenReadOnly();}}
public bool Concurrent
{get{return _options.GetConcurrent();}}
public long FrameNumber
{get{return _options.GetFrameNumber();}}
public bool PreserveLinks
{get{return _options.GetPreserveLinks();}}
}

/// <summary>
/// [ABCpdf Internal] Document as seen by the office proxy.
/// </summary>
internal sealed class DocAdapter : IDocAdapter
{
/// <summary>
/// Forwards each member to the wrapped Doc, so the office proxy can work on it through IDocAdapter.
/// </summary>
private Doc _doc;
public DocAdapter(Doc b)
{
_doc=b;
}
public int Page
{get{return _doc.GetPage();}
set{_doc.SetPage(value);}}
public int Root
{get{return _doc.GetRoot();}}
public int PageNumber
{get{return _doc.GetPageNumber();}
set{_doc.SetPageNumber(value);}}
public int PageCount
{get{return _doc.GetPageCount();}}
public ProxyTypes.Rect MediaBox
{get{return new ProxyTypes.Rect(_doc.GetMediaBox().Native);}}
public void Delete(int id)
{
_doc.Delete(id);
}
public string ReadPdf(string path,string password,bool flag,IReadOptionsAdapter options)
{
// The cast succeeds only for options whose Options value is an XReadOptions, as OptionsAdapter
// provides.
return _doc.ReadPdf(path,password,flag,(XReadOptions)options.Options);
}
public void Save(string path,IReadOptionsAdapter options)
{
_doc.Save(path,false);
}
public string GetInfo(int id,string key)
{
return _doc.GetInfo(id,key);
}
public int GetInfoInt(int id,string key)
{
return _doc.GetInfoInt(id,key);
}
public double GetInfoDouble(int id,string key)
{
return _doc.GetInfoDouble(id,key);
}
public void SetInfo(int id,string key,string value)
{
_doc.SetInfo(id,key,value);
}
public void SetInfo(int id,string key,int value)
{
_doc.SetInfo(id,key,value);
}
public void SetInfo(int id,string key,double value)
{
_doc.SetInfo(id,key,value);
}
public void SetInfo(int id,string key,DateTime value)
{
_doc.SetInfo(id,key,value);
}
public int AddFont(string name)
{
return _doc.AddFont(name);
}
public int AddFont(string name,WebAlvetor.ABCpdf11.LanguageType language,bool vertical,bool embed)
{
// LanguageType is converted by numeric value from the other namespace's enum.
return _doc.AddFont(name,(LanguageType)language,vertical,embed);
}
public int EmbedFont(string name)
{
return _doc.EmbedFont(name);
}
public int AddEmptyObject()
{
// An empty indirect object is added to the store and its new ID is returned.
IndirectObject obj=IndirectObject.CreateEmpty();
_doc.GetObjectStore().Add(obj);
return obj.GetID();
}
}

/// <summary>
/// [ABCpdf Internal] Holds an image loaded while detecting the format.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ImageHolder : IDisposable
{
/// <summary>
/// This is a mutable struct, so it is passed by ref through DetectModule and ReadImage; a copy
/// would not see later changes.
/// </summary>
private XImage _image;
public XImage GetImage()
{
return _image;
}
public void SetImage(XImage b)
{
// Setting the same image again does nothing; otherwise the old image is disposed before being
// replaced.
if(ReferenceEquals(_image,b))
{
return;
}
if(_image!=null)
{
_image.Dispose();
}
_image=b;
}
public void Dispose()
{
// Disposes and clears the image, so a second Dispose does nothing more.
if(GetImage()!=null)
{
GetImage().Dispose();
SetImage(null);
}
}
}
}
}
