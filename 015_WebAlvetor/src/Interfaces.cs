/*
 * Declares the shared internal contracts, delegates, enums and plain data structs used for
 * document streaming, rendering, HTML conversion settings and PDF-style object description.
 * Nothing here carries behavior: the interfaces fix call signatures, the enums fix numeric codes
 * and the structs fix field sets. Several interfaces form hierarchies. In the fill and part-node
 * family, IFillSource hands out IPartNode children and each IPartNode points back to an
 * IFillSource parent. The metrics family stacks IDescriptor, IFontMetrics, IBoundedShape and
 * IGlyphLayout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.IG.Atoms;

#nullable disable
/// <summary>
/// GetPosition and GetPageCount return int, so a position past int.MaxValue (about 2 GB) cannot be
/// reported through this contract.
/// </summary>
internal interface IDocumentStreams : IDisposable
{
  StreamWriter OpenWriter();

  StreamReader OpenReader();

  StreamReader OpenBufferedReader();

  int GetPageCount();

  bool IsOpen();

  IntPtr GetHandle();

  int GetPosition();

  void Flush();

  void Rewind();

  void Reset();
}

/// <summary>
/// Write takes a slice of buffer starting at offset and running count bytes, in the same argument
/// order as Stream.Write; Flush is a separate call.
/// </summary>
internal interface IByteSink
{
  void Flush();

  void Write(byte[] buffer, int offset, int count);
}

internal interface IValueSlot
{
  bool HasValue();

  object GetValue();

  void Clear();
}

/// <summary>
/// A struct without a StructLayout attribute gets sequential layout, so these fields keep their
/// declared order: a uint, four ushort edges limited to 0..65535, and a pointer-sized Handle that
/// is 4 bytes in a 32-bit process and 8 in a 64-bit one, which changes the struct's total size.
/// </summary>
[ComConversionLoss]
internal struct ClipRegion
{
  public uint Length;
  public ushort Left;
  public ushort Top;
  public ushort Right;
  public ushort Bottom;
  [ComConversionLoss]
  public nint Handle;
}

/// <summary>
/// GetClip and SetClip use the same ColorValue3 type, so a clip read from one can be passed
/// straight back to the other.
/// </summary>
internal interface IRenderContext2 : IDisposable
{
  Canvas4 GetCanvas();

  Pen GetPen();

  double GetLineWidth();

  double GetMiterLimit();

  double GetDashOffset();

  double GetFlatness();

  double GetSmoothness();

  double GetAlpha();

  double GetStrokeAlpha();

  BoundingRect GetTransform();

  ColorValue3 GetClip();

  void SetClip(ColorValue3 clip);

  int GetPenIndex(Pen pen);

  void SetPen(Pen pen, int index);

  void SetPenOrder(Pen pen, int order);
}

/// <summary>
/// With IFillSource this forms a tree: children are fetched by ushort index, so one node can
/// address at most 65,536 children (indexes 0 to 65,535), and GetDepth is a ushort as well.
/// </summary>
internal interface IPartNode : IFillSource
{
  IFillSource GetParent();

  ushort GetDepth();
}

internal interface IIndexedLookup
{
  IMeasuredItem GetItem(ushort index);
}

[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
internal delegate void HtmlRenderHandler(string name, object value);

internal interface ITextSource : IDisposable
{
  string ReadText();

  string ReadTitle();

  bool HasMore();
}

internal interface ITypedCollection<T> : IPageSource
{
  Cursor<T> GetEnumerator();
}

/// <summary>
/// IIndexSelector, ISequenceSelector and IListProjector share the SelectSequence(IList&lt;T&gt;,
/// int) signature and differ only in return type, so a class implementing more than one of them
/// must implement all but one explicitly.
/// </summary>
internal interface IIndexSelector<T>
{
  PointD2 SelectSequence(IList<T> items, int index);
}

internal delegate Provider ProviderFactory();

internal interface ITransformMatrix
{
  double ScaleX();

  double ScaleY();

  double SkewX();

  double SkewY();

  double OffsetX();

  double OffsetY();

  bool IsIdentity();

  bool IsInvertible();

  bool IsRotated();

  bool IsFlipped();

  BoundingRect Apply(BoundingRect rect);

  /// <summary>
  /// Both TransformPoint overloads hand results back through out parameters rather than a return
  /// value.
  /// </summary>
  void TransformPoint(double x, double y, out double resultX, out double resultY);

  void TransformPoint(PointD2 point, out PointD2 result);

  BoundingRect Multiply(BoundingRect rect);
}

internal interface IFileAccessPolicy
{
  bool IsAllowed(string path);
}

/// <summary>
/// T must be a struct that implements IBoundsSettings, so the settings passed to GetProperty and
/// Resolve arrive as copies. Changes made through the IBoundsSettings setters stay in that copy,
/// and only the T that Resolve returns carries them back to the caller.
/// </summary>
internal interface IRenderOptions<T> where T : struct, IBoundsSettings
{
  bool IsAnimated();

  TimeSpan GetDuration();

  bool IsVisible();

  ScriptValue.UnitKind GetUnit();

  bool IsInherited();

  ScriptValue.ValueKind GetKind();

  ColorValue2? GetOpacity();

  bool TryGetBounds(out double left, out double top, out double right, out double bottom);

  object GetProperty(ParseContext context, T settings);

  void SetProperty(ParseContext context, bool inherit, object value);

  T Resolve(OperationSource source, T settings);
}

[Category("Settings")]
[Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
internal delegate void OperationEventHandler(object sender, FrameResult e);

/// <summary>
/// Both type parameters must be value types, so Convert receives and returns copies.
/// </summary>
internal interface IValueConverter<T0, T1> : IEndPointProvider<T0>
  where T0 : struct
  where T1 : struct
{
  T1 Convert(T0 value);

  Point2D Transform(ushort index, T0 value);
}

internal interface ISyncTarget : IHandleReleaser
{
  void Synchronize();
}

/// <summary>
/// Unknown is 0 and therefore default(OperationSource), so an unset field or a zero-initialized
/// struct reads as Unknown.
/// </summary>
[Category("Settings")]
[Description("The source type of operations.")]
internal enum OperationSource
{
  [Category("Settings")]
  [Description("No information was set.")]
  Unknown = 0,
  [Category("Settings")]
  [Description("A document.")]
  Document = 1,
  [Category("Settings")]
  [Description("A document page.")]
  Page = 2,
  [Category("Settings")]
  [Description("A page content.")]
  PageContent = 3,
  [Category("Settings")]
  [Description("A standard image (single-frame).")]
  Image = 4,
  [Category("Settings")]
  [Description("An image used as a mask.")]
  ImageMask = 5,
  [Category("Settings")]
  [Description("A multi-frame image.")]
  MultiFrameImage = 6,
  [Category("Settings")]
  [Description("A frame in a multi-frame image.")]
  ImageFrame = 7,
  [Category("Settings")]
  [Description("A stream in a PDF document.")]
  Stream = 8,
  [Category("Settings")]
  [Description("A path element in a PDF stream.")]
  Path = 9,
  [Category("Settings")]
  [Description("A text element in a PDF stream.")]
  Text = 10,
  [Category("Settings")]
  [Description("A form XObject in a PDF stream.")]
  FormXObject = 11,
  [Category("Settings")]
  [Description("A shading operator in a PDF stream.")]
  Shading = 12,
  [Category("Settings")]
  [Description("A font in a PDF.")]
  Font = 13,
}

/// <summary>
/// The codes are explicit, gapped and stored as a byte. Any byte still casts to FillType without
/// error, so a switch over a value read from elsewhere can meet unnamed codes. Default is 255, the
/// largest byte, whereas default(FillType) is 0, which is Solid.
/// </summary>
internal enum FillType : byte
{
  Solid = 0,
  LinearGradient = 16,
  RadialGradient = 18,
  FocalGradient = 19,
  AntiAliasedBitmapTile = 64,
  AntiAliasedBitmap = 65,
  AliasedBitmapTile = 66,
  AliasedBitmap = 67,
  Default = 255,
}

/// <summary>
/// LayoutKind.Auto lets the runtime reorder the fields, so this struct cannot be marshaled to
/// native code.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct LineRange
{
  public int Index;
  public long Start;
  public long End;
}

internal interface IScalableNode : IContentNode, IPartNode, IFillSource
{
  double GetScale();
}

internal interface IBoundedShape : IFontMetrics, IDescriptor
{
  double GetWidth();

  double GetHeight();
}

internal interface ISequenceSelector<T>
{
  IndexRange SelectSequence(IList<T> items, int index);
}

/// <summary>
/// IComparer&lt;T&gt;.Compare is inherited as well, so an implementer supplies three comparison
/// methods in total.
/// </summary>
internal interface IOrderedComparer<T> : IComparer<T>
{
  int CompareAscending(T x, T y);

  int CompareDescending(T x, T y);

  T ElementAt(T item, int offset);
}

internal interface IFontMetrics : IDescriptor
{
  double GetAscent();

  double GetDescent();

  double GetLeading();

  int GetGlyphCount();

  bool IsFixedPitch();
}

[Category("Component")]
internal interface IHtmlRenderSettings
{
  [Category("Settings")]
  [Description("The width of the virtual browser in pixels.")]
  int ViewportWidth { get; set; }

  [Category("Settings")]
  [Description("Whether hyperlinks should be live.")]
  bool LiveHyperlinks { get; set; }

  [Category("Settings")]
  [Description("The CSS media to use.")]
  MediaType MediaType { get; set; }

  [Category("Settings")]
  [Description("Whether to enable JavaScript and VBScript.")]
  bool EnableScripts { get; set; }

  [Category("Settings")]
  [Description("Whether to hide background graphics on a page.")]
  bool HideBackgrounds { get; set; }

  /// <summary>
  /// PageTimeout and RepaintWaitLimit are int milliseconds, so the longest expressible wait is
  /// int.MaxValue ms, about 24.8 days.
  /// </summary>
  [Category("Settings")]
  [Description("The maximum amount of time allowed for obtaining a page (ms).")]
  int PageTimeout { get; set; }

  [Category("Settings")]
  [Description("The number of times a page should be retried if unavailable or invalid.")]
  int PageRetries { get; set; }

  [Category("Settings")]
  [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
  int RepaintWaitLimit { get; set; }

  [Category("Settings")]
  [Description("A script to be run after the page is loaded.")]
  string PostLoadScript { get; set; }

  [Category("Operation")]
  void ResetState();

  [Category("Operation")]
  int ProcessRequest(int id);

  [Category("Settings")]
  [Description("The options for new worker processes.")]
  WorkerSettings WorkerSettings { get; }

  [Category("Operation")]
  int ExecuteRequest(ConvertRequest request);

  [Category("Settings")]
  [Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
  FireShield FireShieldSettings { get; }
}

internal interface IControlPointMapper<T0, T1> : IValueConverter<T0, T1>, IEndPointProvider<T0>
  where T0 : struct
  where T1 : struct
{
  T0 ControlPoint { get; set; }

  Point2D Convert(ushort index);
}

internal interface ISessionFactory : IDisposable
{
  Session OpenSession(string name, SessionOptions options);
}

/// <summary>
/// One added overload takes a ref bool through which the implementation can set the caller's
/// variable. The other takes a native address as nint plus a byte count instead of a managed array.
/// </summary>
internal interface IBufferWriter : IByteSink, IReadable
{
  void Write(byte[] buffer, int offset, int count, ref bool done);

  void Write(nint data, int count);
}

/// <summary>
/// Auto layout means the field order is up to the runtime, and because T0 and T1 are reference
/// types, default(StyleSet) holds three nulls.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct StyleSet<T0, T1>
  where T0 : class
  where T1 : class
{
  public T0 Primary;
  public T0 Secondary;
  public T1 Tag;
}

internal interface IReadable
{
  bool CanRead();
}

internal interface IRefreshable
{
  void Refresh();
}

internal interface IListProjector<T>
{
  BoundingRect SelectSequence(IList<T> items, int index);
}

internal interface INumericGuard
{
  bool IsPositive(double value);

  bool IsNegligible(double value);

  double Normalize(double value);

  double Clamp(double value);
}

internal interface IDocumentWriter : IDisposable
{
  ParseMode GetWriterState();

  void WriteToStream(Document3 document, Stream stream);

  void AddSection(CounterEvent section);

  void AddResource(ScanSettings resource);

  void Commit();

  bool HasEntry(CurveData entry);

  void WriteHeader(NativeInvoker2 header);

  void WriteFooter(CachedResource footer);

  void ApplyFilter(ChunkEntry filter);

  void Finish();

  void ResetWriter();

  bool TryWriteEntry(Candidate entry);

  void WriteBookmark(GlyphRun bookmark);

  void WriteItem(ContentItem item);

  void WriteLink(Annotation2 link);

  void WriteAnnotation(BoundsInfo annotation);
}

internal interface IAtomTable
{
  BoundValue CreateRecord(KnownNames name);

  Atom Canonicalize(Atom atom);

  Atom Intern(string text);
}

/// <summary>
/// Each bound setter takes double?, so null is an accepted argument alongside a number.
/// </summary>
internal interface IBoundsSettings
{
  bool IsDefined();

  void SetLowerBound(double? value);

  void SetUpperBound(double? value);

  void SetMinimum(double? value);

  void SetMaximum(double? value);

  void SetLabel(string label);
}

/// <summary>
/// Invoke returns the call's result as object and reports a separate int status through an out
/// parameter. GetMaxDepth and SetMaxDepth use int?, so null is a valid depth value.
/// </summary>
internal interface IScriptInvoker : IDisposable
{
  void Initialize();

  object Invoke(Invocation invocation, object target, object proxy, MethodBase method, object[] arguments, object[] genericArguments, out int status);

  int? GetMaxDepth();

  void SetMaxDepth(int? depth);
}

internal interface IFillSource
{
  FillType GetFillType();

  IPartNode GetChild(ushort index);
}

internal interface IIndexedSequence<T> : IIndexable<T>
{
  T GetElement(int index);

  T GetRange(char first, char last);

  int IndexOf(T item);
}

/// <summary>
/// Values run without gaps from 0 to 11, and default(CompressionKind) is None.
/// </summary>
[Category("Settings")]
[Description("CompressionType Enumeration.")]
internal enum CompressionKind
{
  [Category("Settings")]
  [Description("Not compressed.")]
  None = 0,
  [Category("Settings")]
  [Description("Compressed in an undefined or complex way.")]
  Unknown = 1,
  [Category("Settings")]
  [Description("Flate compressed.")]
  Flate = 2,
  [Category("Settings")]
  [Description("LZW compressed.")]
  Lzw = 3,
  [Category("Settings")]
  [Description("CCITT compressed.")]
  Ccitt = 4,
  [Category("Settings")]
  [Description("JPEG compressed.")]
  Jpeg = 5,
  [Category("Settings")]
  [Description("JPEG 2000 compressed.")]
  Jpx = 6,
  [Category("Settings")]
  [Description("ASCII Hex encoded.")]
  AsciiHex = 7,
  [Category("Settings")]
  [Description("ASCII 85 encoded.")]
  Ascii85 = 8,
  [Category("Settings")]
  [Description("Run length compressed.")]
  RunLength = 9,
  [Category("Settings")]
  [Description("JBIG2 compressed.")]
  Jbig2 = 10,
  [Category("Settings")]
  [Description("Security handler encrypted.")]
  Crypt = 11,
}

internal interface IItemProvider<T>
{
  Item GetItem(IList<T> items, int index);
}

/// <summary>
/// No member has the value 2, so casting 2 to ColorSpaceKind yields an unnamed value; None is 0 and
/// the default.
/// </summary>
internal enum ColorSpaceKind
{
  None = 0,
  DeviceGray = 1,
  DeviceRGB = 3,
  DeviceCMYK = 4,
  CalGray = 5,
  CalRGB = 6,
  ICCBased = 7,
  Lab = 8,
  Indexed = 9,
  Pattern = 10,
  Separation = 11,
  DeviceN = 12,
}

/// <summary>
/// None and Identity differ: None is 0, the value an unset field holds, while Identity is 1.
/// </summary>
[Category("Settings")]
[Description("EncryptionMethodType Enumeration.")]
internal enum EncryptionMethod
{
  [Category("Settings")]
  [Description("(Not supported.)")]
  None = 0,
  [Category("Settings")]
  [Description("No encryption.")]
  Identity = 1,
  [Category("Settings")]
  [Description("Uses the RC4 algorithm.")]
  V2 = 2,
  [Category("Settings")]
  [Description("Uses the 128-bit AES algorithm.")]
  AESV2 = 3,
  [Category("Settings")]
  [Description("Uses the 256-bit AES algorithm.")]
  AESV3 = 4,
}

internal interface IPaintSource : IMeasuredItem, IIndexedLookup
{
  FontProgram GetPaint();

  float GetOpacity();

  IPartNode GetRoot();
}

internal interface IPathGeometry<T0, T1, T2, T3>
  where T0 : class
  where T1 : class
  where T2 : class
  where T3 : struct
{
  /// <summary>
  /// Style returns a StyleSet struct from a property getter, so the caller gets a copy, and
  /// assigning its fields does not change the geometry's own style.
  /// </summary>
  StyleSet<T0, T1> Style { get; }

  T3 StartPoint { get; }

  T3 GetOrigin();

  Point2D ResolveStart(ushort index);

  Point2D ResolveEnd(ushort index);

  List<T2> Edges { get; }
}

internal interface IOpacityNode : IPartNode, IFillSource
{
  ColorValue2 GetOpacity();
}

/// <summary>
/// No member has the value 2, so casting 2 yields an unnamed value; None is 0 and the default.
/// </summary>
internal enum DestinationKind
{
  None = 0,
  XYZ = 1,
  Fit = 3,
  FitH = 4,
  FitV = 5,
  FitR = 6,
  FitB = 7,
  FitBH = 8,
  FitBV = 9,
}

internal interface IColorNode : IPartNode, IFillSource
{
  BitmapSource GetBitmap();

  ILayout GetPattern();
}

internal interface IBytesDecoder
{
  OrderedBytes DecodeText(byte[] data, Encoding encoding);
}

internal delegate void ItemEventHandler(object sender, ItemEventArgs e);

internal interface IGlyphLayout : IBoundedShape, IFontMetrics, IDescriptor
{
  BlendMode GetGlyphRun();

  ColorValue2 GetFillColor();

  double GetAdvance();

  ColorValue2 GetStrokeColor();

  double GetSpacing();
}

internal interface IPointerHolder<T> where T : IHandleReleaser
{
  T NPtr { get; }
}

/// <summary>
/// Auto layout again keeps this struct out of native interop. Offset is long but Length is int, so
/// a referenced slice may start beyond 2 GB yet span at most int.MaxValue bytes.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct StreamRef
{
  public ResourceHandle2 Source;
  public long Offset;
  public int Length;
  public AtomDictionary Flags;
}
