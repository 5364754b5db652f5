/*
 * Declares internal contracts with no implementation: browser sessions and pages, an object table
 * with numbered entries, text runs, path and curve geometry, drawing and clipping, converter
 * settings and worker calls. INumberedObject extends IObjectTable, and INodeTree extends both, so
 * a node tree is both a numbered entry and a table of entries that can point back to a parent
 * table. Several interfaces are generic over struct types and pass them by ref or out, so
 * implementers work on the caller's value rather than on a copy. Because there are no method
 * bodies, all behaviour, call ordering and error handling come from the implementing types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Internal.Gecko;

/// <summary>
/// Extends IDisposable, so whoever creates a session should dispose it; pages come from OpenPage,
/// with LoadOptions supplied on each call.
/// </summary>
interface IBrowserSession : IDisposable {
	PageSession OpenPage (string url, LoadOptions options);
}

interface INodeTree : INumberedObject, IObjectTable {
	ITransformSource GetTransform ();
	ContentTree GetContent ();
	IList<ContentNode> GetNodes ();
}

interface IPageMetrics : IHandler {
	double GetWidth ();
	double GetHeight ();
	int GetPageIndex ();
}

interface IStatusSource2 {
	bool IsEnabled ();
}

interface IDataSink {
	bool IsOpen ();
	object GetData ();
	void Flush ();
}

interface IRequestContext {
	IDisposable CreateScope ();
	FileRef GetFileRef ();
	ResourceHandle GetResource ();
	string GetName ();
	int GetCount ();
	bool IsLoaded ();
	bool IsVisible ();
	long GetTimestamp ();
	bool IsActive ();
	Dictionary<string, string> GetHeaders ();
	bool IsCached ();
}

/// <summary>
/// The constraint refers back to the interface itself: TRun must implement ITextRun&lt;TRun,
/// TCore&gt;, so the overloads that take another run by ref receive the same concrete run type, for
/// example a struct run copying settings from another run of its own type.
/// </summary>
interface ITextRun<TRun, TCore> where TRun : ITextRun<TRun, TCore> {
	bool TryApply (string font, double size, FontStyles style);
	/// <summary>
	/// [In] ref passes the other run by reference while marking it input-only for interop
	/// marshaling.
	/// </summary>
	void Apply ([In] ref TRun other, FontStyles style);
	void Apply (string font, double size);
	void Apply (string font, double size, FontStyles style);
	void Apply (string font, double size, ParagraphStyle paragraph);
	void Apply (string font, double size, FontStyles style, ParagraphStyle paragraph);
	TCore Core { get; }
	string GetFontName ();
	string GetCharset ();
	ParagraphStyle GetAlignment ();
	double GetSize ();
	double GetSpacing ();
	FontStyles GetStyle ();
	bool IsBold ();
	bool IsItalic ();
	bool IsVisible ();
	bool IsLocked ();
	FontStyles GetEffectiveStyle ();
	void Reset ();
	bool TryGetRun ([In] ref TRun other);
	double GetScale ();
	double GetScale (double value);
	double GetScale (ValueHolder<TCore> holder);
}

interface ISizeSource : IStreamSource, IHandler {
	double GetAscent ();
	double GetDescent ();
}

/// <summary>
/// Both type arguments must be value types; control points and end points are indexed by ushort, so
/// valid indices fall in the range 0 to 65535.
/// </summary>
interface ICurveSegment<TPoint, TVector> : ISegmentBase<TPoint, TVector>, IEndPointed<TPoint> where TPoint : struct where TVector : struct {
	TPoint ControlPoint { get; set; }
	IPoint GetControlPointAt (ushort index);
}

interface IPathGeometry {
	double GetScaleX ();
	double GetScaleY ();
	double GetSkewX ();
	double GetSkewY ();
	double GetTranslateX ();
	double GetTranslateY ();
	bool IsIdentity ();
	bool IsInvertible ();
	bool IsFlipped ();
	bool IsRotated ();
	PointVector Multiply (PointVector points);
	void TransformPoint (double x, double y, out double resultX, out double resultY);
	void TransformMatrix (Transform transform, out Transform result);
	PointVector Invert (PointVector points);
}

interface IEndPointed<TPoint> where TPoint : struct {
	TPoint EndPoint { get; set; }
	IPoint GetEndPointAt (ushort index);
	bool IsClosed ();
}

interface IToggleFlags {
	bool IsEnabled ();
	void SetEnabled (bool value);
	bool IsVisible ();
	void SetVisible (bool value);
	bool IsLocked ();
	void SetLocked (bool value);
}

interface IAtomResolver {
	Descriptor OpenStream (Binding binding);
	Atom ResolveAtom (Atom atom);
	Atom LookupAtom (string name);
}

interface IRecordFactory<TRecord, TObject> where TObject : IObjectBase {
	TRecord Create (RecordSource.ResourceDescriptor descriptor);
}

interface IObjectResolver {
	ObjectData GetObject (ushort id);
}

/// <summary>
/// Entries are addressed by ushort index, matching the ushort ids of IObjectResolver.GetObject and
/// INumberedObject.GetIndex.
/// </summary>
interface IObjectTable {
	ObjectRegistry GetRegistry ();
	INumberedObject GetEntry (ushort index);
}

interface IGlyphInfo {
	ColorSpace GetColorSpace ();
	ContextSettings GetContext ();
	/// <summary>
	/// All twenty values come back as out parameters, which C# requires the implementer to assign
	/// before returning.
	/// </summary>
	void GetMatrix (out double value0, out double value1, out double value2, out double value3, out double value4, out double value5, out double value6, out double value7, out double value8, out double value9, out double value10, out double value11, out double value12, out double value13, out double value14, out double value15, out double value16, out double value17, out double value18, out double value19);
	Item Map (Item item);
	bool IsClipped ();
	bool IsStroked ();
	bool IsFilled ();
	bool IsDashed ();
	double GetLineWidth ();
}

/// <summary>
/// C# interfaces can inherit only from interfaces, so ObjectData is itself an interface here.
/// </summary>
interface IObjectReader : ObjectData, IObjectResolver {
	ImageFormat GetImageFormat ();
	float GetQuality ();
	INumberedObject GetCurrentEntry ();
}

interface ISequence<TItem> : ISequenceBase {
	Cursor<TItem> GetEnumerator ();
}

interface ITransformSource {
	FillStyle GetFill ();
	bool IsClipped ();
	bool IsVisible ();
	double GetScaleX ();
	double GetSkewX ();
	double GetSkewY ();
	double GetScaleY ();
	double GetTranslateX ();
	double GetTranslateY ();
	double GetWidth ();
	double GetHeight ();
	double GetOpacity ();
}

/// <summary>
/// An entry knows its owning table and its index within it; because it is also an IObjectTable, it
/// can hold entries of its own.
/// </summary>
interface INumberedObject : IObjectTable {
	IObjectTable GetParentTable ();
	ushort GetIndex ();
}

/// <summary>
/// The Category and Description attributes are component-model metadata read through reflection,
/// for example by a property grid; they do not change behaviour.
/// </summary>
[Category("Component")]
interface IConverterSettings {
	[Category("Settings")][Description("The width of the virtual browser in pixels.")]
	int VirtualWidth { get; set; }
	[Category("Settings")][Description("Whether hyperlinks should be live.")]
	bool LiveHyperlinks { get; set; }
	[Category("Settings")][Description("The CSS media to use.")]
	MediaType CssMedia { get; set; }
	[Category("Settings")][Description("Whether to enable JavaScript and VBScript.")]
	bool EnableScripts { get; set; }
	[Category("Settings")][Description("Whether to hide background graphics on a page.")]
	bool HideBackgrounds { get; set; }
	[Category("Settings")][Description("The maximum amount of time allowed for obtaining a page (ms).")]
	int PageTimeoutMs { get; set; }
	[Category("Settings")][Description("The number of times a page should be retried if unavailable or invalid.")]
	int RetryCount { get; set; }
	[Category("Settings")][Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
	int RepaintTimeoutMs { get; set; }
	[Category("Settings")][Description("A script to be run after the page is loaded.")]
	string PostLoadScript { get; set; }
	[Category("Operation")]
	void ResetDefaults ();
	[Category("Operation")]
	int ProcessPage (int page);
	/// <summary>
	/// Get-only, so the options object cannot be replaced through this interface; the same holds
	/// for FireShieldSettings.
	/// </summary>
	[Category("Settings")][Description("The options for new worker processes.")]
	WorkerConfig WorkerOptions { get; }
	[Category("Operation")]
	int ConvertPage (ProcessOptions options);
	[Category("Settings")][Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
	FireShieldOptions FireShieldSettings { get; }
}

/// <summary>
/// The target is passed by ref, so a struct target can be changed in place; the Try variants report
/// their outcome as a bool instead of returning nothing.
/// </summary>
interface IDrawOperations<TTarget> {
	void DrawPath (ref TTarget target, Transform transform);
	void FillPath (ref TTarget target, Transform transform);
	bool TryDrawPath (ref TTarget target, Transform transform);
	bool TryFillPath (ref TTarget target, Transform transform);
	bool TryApplyClip (ref TTarget target, ref RenderState state);
	bool TryApplyClipTo (ref TTarget target, ref RenderState state);
}

/// <summary>
/// THandle must be a struct that implements IHasHandle, and Evaluate and Resolve pass it by value.
/// </summary>
interface ITimedSource<THandle> where THandle : struct, IHasHandle {
	bool IsEmpty ();
	TimeSpan GetDuration ();
	bool IsRepeating ();
	PlacementInfo GetPlacement ();
	bool IsHidden ();
	BorderInfo GetBorder ();
	Item? GetItem ();
	/// <summary>
	/// The four edges come back as out values, which must be assigned even when the result is
	/// false.
	/// </summary>
	bool TryGetBox (out double left, out double top, out double right, out double bottom);
	object Evaluate (Context context, THandle handle);
	void Assign (Context context, bool replace, object value);
	THandle Resolve (Selector selector, THandle handle);
}

/// <summary>
/// The parameter types are nested in GeckoWorker, so these calls depend on that type's BaseOptions
/// and AddImageUrlOptions.
/// </summary>
interface IGeckoWorker {
	Version GetVersion (GeckoWorker.BaseOptions options);
	void AddImageUrl (string url, double width, double height, GeckoWorker.AddImageUrlOptions options, ProgressSink progress);
}

interface INumericChecks {
	bool IsFinite (double value);
	bool IsZero (double value);
	double Round (double value);
	double Floor (double value);
}

interface IRefreshable {
	void Refresh ();
}

interface IItemAccessor<TItem> {
	ItemResult GetItem (IList<TItem> items, int index);
}
