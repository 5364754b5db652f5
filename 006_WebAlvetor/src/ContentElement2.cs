/*
 * Collects several independent helpers: a fail-fast enumerator over a Bookmark, a polyline segment
 * that writes itself as an XML element, a major/minor/build version value with ordering operators,
 * and a struct that drives native render calls into a file, a stream, a byte array or a Bitmap. It
 * also defines two dictionary-backed elements that report a kind for each key they know and walk
 * their entries with a ContentVisitor in a fixed key order. Native render calls return an error
 * string, which is raised as an IGException when it is not empty. During Accept each element
 * stores the visitor on itself and clears it in a finally block, so errors go to the visitor
 * instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue.Internal;
/// <summary>
/// Walks a Bookmark by index and fails if its Count changes while the walk is under way.
/// </summary>
internal sealed class IndexedEnumerator : System.Collections.Generic.IEnumerator<Bookmark>, System.Collections.IEnumerator, System.IDisposable
{
	public IndexedEnumerator(Bookmark list)
	{
		this.list = list;
		index = -1;
		// The count is captured once here, and MoveNext compares it with the live Count to detect
		// a list that changed after the enumerator was made.
		count = this.list.Count;
		current = null;
	}
	void System.IDisposable.Dispose()
	{
	}
	public Bookmark Current
	{
		get
		{
			// The enumerator uses null for "no current item". This covers access before the first
			// MoveNext, after the end, and after Reset, and all of these throw.
			if (current == null)
			{
				throw new System.InvalidOperationException();
			}
			return current;
		}
	}
	object System.Collections.IEnumerator.Current
	{
		get
		{
			return Current;
		}
	}
	public bool MoveNext()
	{
		// The index advances before the range check, so the first call moves from -1 to 0. Once
		// past the end the index keeps growing, and every later call returns false.
		index++;
		current = null;
		// The Count check runs on every call, including calls made after the end. A list that
		// shrinks or grows throws instead of silently skipping or repeating items.
		if (count != list.Count)
		{
			throw new System.InvalidOperationException();
		}
		if (index >= 0 && index < count)
		{
			current = list[index];
			return true;
		}
		return false;
	}
	public void Reset()
	{
		// Reset rewinds to before the first item but keeps the count captured in the constructor.
		// A list changed since construction therefore still throws on the next MoveNext.
		index = -1;
		current = null;
	}
	private readonly Bookmark list;
	private int index;
	private readonly int count;
	private Bookmark current;
}
/// <summary>
/// A run of points tagged as line, cubic Bezier or quadratic segments. The kind is fixed at
/// creation through the factory methods, because the constructor is private.
/// </summary>
internal sealed class PolySegment : ToggleBase
{
	public enum SegmentKind
	{
		Line = 0,
		Bezier = 1,
		Quad = 2
	}
	private PolySegment(SegmentKind kind)
	{
		this.kind = kind;
	}
	public static PolySegment CreateLine()
	{
		return new PolySegment(SegmentKind.Line);
	}
	public static PolySegment CreateBezier()
	{
		return new PolySegment(SegmentKind.Bezier);
	}
	public static PolySegment CreateQuad()
	{
		return new PolySegment(SegmentKind.Quad);
	}
	/// <summary>
	/// The overloads taking points and a flag set both in one step. The parameterless factories
	/// leave an empty point list and whatever enabled state ToggleBase starts with.
	/// </summary>
	public static PolySegment CreateLine(System.Collections.Generic.IEnumerable<System.Windows.Point> points, bool enabled)
	{
		PolySegment segment = new PolySegment(SegmentKind.Line);
		segment.SetPoints(points);
		segment.SetEnabled(enabled);
		return segment;
	}
	public static PolySegment CreateBezier(System.Collections.Generic.IEnumerable<System.Windows.Point> points, bool enabled)
	{
		PolySegment segment = new PolySegment(SegmentKind.Bezier);
		segment.SetPoints(points);
		segment.SetEnabled(enabled);
		return segment;
	}
	public static PolySegment CreateQuad(System.Collections.Generic.IEnumerable<System.Windows.Point> points, bool enabled)
	{
		PolySegment segment = new PolySegment(SegmentKind.Quad);
		segment.SetPoints(points);
		segment.SetEnabled(enabled);
		return segment;
	}
	public override void WriteElement(XpsResourceCache cache, System.Xml.XmlWriter w)
	{
		// The element name is chosen from the kind. The final branch throws only if the kind holds
		// a value outside the three enum members.
		if (GetKind() == SegmentKind.Line)
		{
			w.WriteStartElement(ManifestStrings.ResolveString(-42434274));
		}
		else if (GetKind() == SegmentKind.Bezier)
		{
			w.WriteStartElement(ManifestStrings.ResolveString(-42434208));
		}
		else
		{
			if (GetKind() != SegmentKind.Quad)
			{
				throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42434135));
			}
			w.WriteStartElement(ManifestStrings.ResolveString(-42434232));
		}
		// The enabled attribute is written only when the segment is disabled, so enabled segments
		// carry no such attribute.
		if (!IsEnabled())
		{
			w.WriteAttributeString(ManifestStrings.ResolveString(-42431224), InvariantConverter.BoolToString(IsEnabled()));
		}
		w.WriteAttributeString(ManifestStrings.ResolveString(-42434150), InvariantConverter.DoublesToString(GetPoints()));
		w.WriteEndElement();
		// WriteHeader is called on the writer after the segment element has been closed.
		XmlElement2.WriteHeader(w);
	}
	public System.Collections.Generic.IEnumerable<System.Windows.Point> GetPoints()
	{
		return points;
	}
	public void SetPoints(System.Collections.Generic.IEnumerable<System.Windows.Point> value)
	{
		// The enumerable is stored as given and not copied, so GetPoints returns the caller's own
		// sequence.
		points = value;
	}
	public SegmentKind GetKind()
	{
		return kind;
	}
	private SegmentKind kind;
	private System.Collections.Generic.IEnumerable<System.Windows.Point> points = new System.Collections.Generic.List<System.Windows.Point>();
}
[StructLayout(LayoutKind.Auto)]
internal partial struct VersionNumber
{
	/// <summary>
	/// A build of -1 is the default for versions given without a build number. When major and minor
	/// are equal, such a version sorts below any build of 0 or more.
	/// </summary>
	public VersionNumber(int major, int minor, int build = -1)
	{
		this.major = major;
		this.minor = minor;
		this.build = build;
	}
	/// <summary>
	/// Packs major and minor into one number. For example 2.3 gives 23, and FromCode(23) gives back
	/// 2 and 3. The round trip holds only while minor stays between 0 and 9, and the build number
	/// is never part of the code.
	/// </summary>
	public int ToCode()
	{
		return major * 10 + minor;
	}
	public void FromCode(int code)
	{
		major = code / 10;
		minor = code % 10;
	}
	/// <summary>
	/// Compares major first, then minor, then build. For example 1.2 (build -1) against 1.2.0
	/// compares -1 with 0 and returns true.
	/// </summary>
	public static bool operator <(VersionNumber a, VersionNumber b)
	{
		if (a.major != b.major)
		{
			return a.major < b.major;
		}
		if (a.minor != b.minor)
		{
			return a.minor < b.minor;
		}
		return a.build != b.build && a.build < b.build;
	}
	public static bool operator >(VersionNumber a, VersionNumber b)
	{
		if (a.major != b.major)
		{
			return a.major > b.major;
		}
		if (a.minor != b.minor)
		{
			return a.minor > b.minor;
		}
		return a.build != b.build && a.build > b.build;
	}
	/// <summary>
	/// When major and minor match, equal builds count as less-or-equal. So 1.2.5 &lt;= 1.2.5 is
	/// true while 1.2.5 &lt; 1.2.5 is false.
	/// </summary>
	public static bool operator <=(VersionNumber a, VersionNumber b)
	{
		if (a.major != b.major)
		{
			return a.major < b.major;
		}
		if (a.minor != b.minor)
		{
			return a.minor < b.minor;
		}
		return a.build == b.build || a.build < b.build;
	}
	public static bool operator >=(VersionNumber a, VersionNumber b)
	{
		if (a.major != b.major)
		{
			return a.major > b.major;
		}
		if (a.minor != b.minor)
		{
			return a.minor > b.minor;
		}
		return a.build == b.build || a.build > b.build;
	}
	public int major;
	public int minor;
	public int build;
}
[StructLayout(LayoutKind.Auto)]
internal struct ImageCodec
{
	/// <summary>
	/// Wraps the native handle that every command string embeds. Its formatted value is placed
	/// between two fixed separators after the caller's prefix.
	/// </summary>
	public ImageCodec(ArrayOpKind handle)
	{
		this.handle = handle;
	}
	public string GetHandleString()
	{
		return Utilities.FormatFunctionPointer(handle);
	}
	public string BuildCommand(string extra)
	{
		return extra + ManifestStrings.ResolveString(-42251320) + GetHandleString() + ManifestStrings.ResolveString(-42061233);
	}
	/// <summary>
	/// This overload also embeds the formatted callback pointer, so native code can call back into
	/// managed code while it saves.
	/// </summary>
	public string BuildCommand(string src_extension, NativeCallback callback)
	{
		return src_extension + ManifestStrings.ResolveString(-42251320) + GetHandleString() + ManifestStrings.ResolveString(-42251327) + Utilities.FormatFunctionPointer(callback) + ManifestStrings.ResolveString(-42061233);
	}
	public void KeepHandleAlive()
	{
		GC.KeepAlive(handle);
	}
	private void RunCommand(NativeThingHandle native, RenderOptionsHandle options, string path, NativeCallback callback)
	{
		// The path is canonicalized before it goes into the command text that native code parses.
		PathUtilities.CanonicalizePath(ref path);
		string source = BuildCommand(path, callback);
		string text = native.RenderSave(source, options);
		// The callback and the handle are kept reachable until after RenderSave returns. Otherwise
		// the collector could reclaim them while native code still holds their pointers.
		GC.KeepAlive(callback);
		KeepHandleAlive();
		if (!string.IsNullOrEmpty(text))
		{
			throw IGException.Create(text);
		}
	}
	public void ExecuteCommand(NativeThingHandle native, RenderOptionsHandle options, string path, bool useCallback)
	{
		// Passing false sends a null callback, so native code writes the file on its own. Passing
		// true uses the shared writer instance.
		RunCommand(native, options, path, (!useCallback) ? null : ImageGlueHelpers.StreamFileWriter.GetCallbackInstance());
	}
	public void TransferToStream(NativeThingHandle native, RenderOptionsHandle options, string path, Stream output, bool useCallback)
	{
		TempFile tempFile = null;
		try
		{
			// Native output always goes to a temporary file with the target's extension, which is
			// then copied into the caller's stream.
			tempFile = new TempFile(Path.GetExtension(path));
			ImageGlueHelpers.StreamFileWriter writer = (!useCallback) ? null : new ImageGlueHelpers.StreamFileWriter(output, tempFile.GetPath());
			RunCommand(native, options, tempFile.GetPath(), (writer == null) ? null : writer.GetCallback());
			using (FileStream fileStream = new FileStream(tempFile.GetPath(), FileMode.Open, FileAccess.Read))
			{
				// If the callback writer already pushed data into the output stream, the stream is
				// truncated to zero first. The copy from the temporary file then replaces that
				// data instead of being appended after it.
				if (writer != null && writer.HasWritten)
				{
					output.SetLength(0L);
				}
				FileIO.CopyStream(fileStream, output);
			}
		}
		catch (IGException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw IGException.Transcode(ex, true);
		}
		finally
		{
			if (tempFile != null)
			{
				tempFile.Dispose();
			}
		}
	}
	public byte[] GetBytes(NativeThingHandle native, RenderOptionsHandle options, string extension)
	{
		int capacity;
		IntPtr zero = IntPtr.Zero;
		capacity = 0;
		RenderRef reference = default(RenderRef);
		string dst_extension = BuildCommand(extension);
		try
		{
			// RenderData reports its result through out parameters: a byte count, a native buffer
			// pointer and a reference that is committed in the finally block whether or not the
			// call succeeded.
			string source = native.RenderData(dst_extension, options, out capacity, out zero, out reference);
			KeepHandleAlive();
			if (!string.IsNullOrEmpty(source))
			{
				throw IGException.Create(source);
			}
			// A zero or negative count yields an empty array. A null buffer pointer with a
			// positive count yields a zero-filled array of that length.
			if (capacity <= 0)
			{
				capacity = 0;
			}
			byte[] array = new byte[capacity];
			if (zero != IntPtr.Zero)
			{
				NativeInterop.CopyArray(zero, array, 0, capacity);
			}
			return array;
		}
		catch (IGException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw IGException.Transcode(ex, true);
		}
		finally
		{
			reference.Commit();
		}
	}
	public Bitmap GetBitmap(NativeThingHandle native, RenderOptionsHandle options)
	{
		int width = 0;
		int height = 0;
		int num = 0;
		// Asks native code for the pixel format and size first, so the managed Bitmap can be
		// allocated to match before any rendering happens.
		string text = native.GetRenderBitmapInfo(options, out num, out width, out height);
		if (!string.IsNullOrEmpty(text))
		{
			throw IGException.Create(text);
		}
		Bitmap bitmap = null;
		Bitmap result;
		try
		{
			bitmap = new Bitmap(width, height, (PixelFormat)num);
			string src_extension = BuildCommand(ManifestStrings.ResolveString(-42251298));
			BitmapData bitmapData = null;
			try
			{
				// The bits are locked write-only with the same format. Native code renders
				// straight into Scan0 using the stride and dimensions that the lock reports.
				bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, (PixelFormat)num);
				text = native.RenderBitmap(src_extension, options, (int)bitmapData.PixelFormat, bitmapData.Width, bitmapData.Height, bitmapData.Stride, bitmapData.Scan0);
			}
			finally
			{
				// Bits are unlocked before the error string is checked, so a failed render never
				// leaves the bitmap locked.
				if (bitmapData != null)
				{
					bitmap.UnlockBits(bitmapData);
				}
			}
			KeepHandleAlive();
			if (!string.IsNullOrEmpty(text))
			{
				throw IGException.Create(text);
			}
			// The gray palette is applied only after a successful render.
			ImageGlueHelpers.ApplyGrayPalette(bitmap);
			result = bitmap;
		}
		catch (Exception ex)
		{
			// On any failure the half-built bitmap is disposed before the exception leaves. The
			// caller receives a Bitmap only on success and owns it from then on.
			if (bitmap != null)
			{
				bitmap.Dispose();
			}
			if (ex is IGException)
			{
				throw;
			}
			throw IGException.Transcode(ex, true);
		}
		return result;
	}
	private readonly ArrayOpKind handle;
}
internal sealed partial class ContentElement2 : Element
{
	public ContentElement2()
	{
	}
	/// <summary>
	/// Throws when Initialize rejects the atom, for example when the atom is not a dictionary.
	/// </summary>
	public ContentElement2(Atom atom, IndirectObject document) : this()
	{
		if (!Initialize(atom, document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public ContentElement2(IndirectObject document) : this()
	{
		if (!Initialize(document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	/// <summary>
	/// Own and Share set atom ownership explicitly. Default leaves the ownership this class starts
	/// with. In every mode the element joins the parent's document.
	/// </summary>
	public ContentElement2(Element parent, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Own)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Share)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(parent.GetDocument());
	}
	public override bool Initialize(Atom atom, IndirectObject document)
	{
		// Base initialization must succeed and the atom must be a DictAtom, so every instance is
		// dictionary-backed.
		return base.Initialize(atom, document) && GetAtom() is DictAtom;
	}
	public override ElementFlags GetKeyKind(string key)
	{
		// Kinds that the base class declares take precedence. The lookups below run only when the
		// base returns None.
		ElementFlags flags = base.GetKeyKind(key);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (key != null)
		{
			// Branching on key length, and for six-character keys on the first letter, means at
			// most one string comparison per key. A null key or an unknown key falls through to
			// None.
			switch (key.Length)
			{
			case 6:
				switch (key[0])
				{
				case 'A':
					if (key == ManifestStrings.ResolveString(-42024203))
					{
						return ElementFlags.Optional;
					}
					break;
				case 'F':
					if (key == ManifestStrings.ResolveString(-42024209))
					{
						return ElementFlags.Required;
					}
					break;
				case 'S':
					if (key == ManifestStrings.ResolveString(-42024200))
					{
						return ElementFlags.Required;
					}
					break;
				case 'T':
					if (key == ManifestStrings.ResolveString(-42012664))
					{
						return ElementFlags.Inheritable;
					}
					break;
				}
				break;
			case 1:
				if (key == ManifestStrings.ResolveString(-42070790))
				{
					return ElementFlags.Required;
				}
				break;
			case 2:
				if (key == ManifestStrings.ResolveString(-42008893))
				{
					return ElementFlags.Required;
				}
				break;
			case 5:
				if (key == ManifestStrings.ResolveString(-42074039))
				{
					return ElementFlags.Optional;
				}
				break;
			case 8:
				if (key == ManifestStrings.ResolveString(-42022160))
				{
					return ElementFlags.Optional;
				}
				break;
			case 10:
				if (key == ManifestStrings.ResolveString(-42070255))
				{
					return ElementFlags.Inheritable;
				}
				break;
			case 11:
				if (key == ManifestStrings.ResolveString(-42021479))
				{
					return ElementFlags.Inheritable;
				}
				break;
			case 12:
				if (key == ManifestStrings.ResolveString(-42024250))
				{
					return ElementFlags.Inheritable;
				}
				break;
			}
		}
		return flags;
	}
	/// <summary>
	/// Visits the entries in a fixed key order, announcing each key with BeginKey before its value
	/// is visited. Exceptions are handed to visitor.ReportError rather than thrown, and EndElement
	/// always runs.
	/// </summary>
	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (visitor.BeginElement(this))
			{
				base.Accept(visitor);
				SetVisitor(visitor);
				visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
				SimpleElement3 caption = GetCaptionElement();
				if (caption != null)
				{
					caption.Accept(visitor);
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42008893));
				IList<string> stringCollection = GetKeywords();
				if (stringCollection != null)
				{
					int count = stringCollection.Count;
					// When the keyword array does not hold exactly two entries, the expected and
					// actual counts are reported to the visitor.
					if (count != 2)
					{
						visitor.SetSize(2, count);
					}
					try
					{
						// Each child array carries the visitor only while it is being walked. The
						// finally block clears it even if a child throws.
						Keywords.SetVisitor(GetVisitor());
						for (int i = 0; i < count; i++)
						{
							// Each keyword is read through the indexer while the visitor is
							// attached, and the value itself is discarded.
							_ = stringCollection[i];
						}
					}
					finally
					{
						Keywords.SetVisitor(null);
					}
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42024209));
				ArrayElement<PageContainer> arrayElement = GetSections();
				ElementGroup3 footer;
				if (arrayElement != null)
				{
					int count2 = arrayElement.Count;
					try
					{
						Sections.SetVisitor(GetVisitor());
						for (int j = 0; j < count2; j++)
						{
							PageContainer section = arrayElement[j];
							if (section != null)
							{
								section.Accept(visitor);
							}
						}
					}
					finally
					{
						Sections.SetVisitor(null);
					}
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42024200));
				// The caption value is read only while its key is announced, and nothing further
				// is passed to the visitor for it.
				GetCaption();
				visitor.BeginKey(ManifestStrings.ResolveString(-42074039));
				ArrayElement<ListElement> arrayElement2 = GetRows();
				if (arrayElement2 != null)
				{
					int count3 = arrayElement2.Count;
					try
					{
						Rows.SetVisitor(GetVisitor());
						for (int k = 0; k < count3; k++)
						{
							ListElement row = arrayElement2[k];
							if (row != null)
							{
								row.Accept(visitor);
							}
						}
					}
					finally
					{
						Rows.SetVisitor(null);
					}
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42022160));
				string text = GetTag();
				// A tag is passed to ProcessOperator only when it is non-null and differs from all
				// six fixed values.
				if (!(text == ManifestStrings.ResolveString(-42024235)) && !(text == ManifestStrings.ResolveString(-42024130)) && !(text == ManifestStrings.ResolveString(-42024182)) && !(text == ManifestStrings.ResolveString(-42024188)) && !(text == ManifestStrings.ResolveString(-42024174)) && !(text == ManifestStrings.ResolveString(-42024088)) && text != null)
				{
					visitor.ProcessOperator(text);
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42024203));
				ArrayElement<PageElement2> arrayElement3 = GetCells();
				if (arrayElement3 != null)
				{
					int count4 = arrayElement3.Count;
					try
					{
						Cells.SetVisitor(GetVisitor());
						for (int l = 0; l < count4; l++)
						{
							PageElement2 cell = arrayElement3[l];
							if (cell != null)
							{
								cell.Accept(visitor);
							}
						}
					}
					finally
					{
						Cells.SetVisitor(null);
					}
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42021479));
				TypedArrayElement options = GetOptions();
				if (options != null)
				{
					// An options array with no indirect reference makes the visitor end its
					// current block before the array is visited.
					if (options.GetReference() == null && GetVisitor() != null)
					{
						GetVisitor().EndBlock();
					}
					options.Accept(visitor);
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42012664));
				GetNote();
				visitor.BeginKey(ManifestStrings.ResolveString(-42024250));
				ArrayElement<SimpleElement3> arrayElement4 = GetChildren();
				if (arrayElement4 != null)
				{
					int count5 = arrayElement4.Count;
					try
					{
						Children.SetVisitor(GetVisitor());
						for (int m = 0; m < count5; m++)
						{
							SimpleElement3 child = arrayElement4[m];
							if (child != null)
							{
								child.Accept(visitor);
							}
						}
					}
					finally
					{
						Children.SetVisitor(null);
					}
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42070255));
				footer = GetFooter();
				if (footer != null)
				{
					footer.Accept(visitor);
				}
			}
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string GetCaption()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42024200));
	}
	public void SetCaption(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42024200), value);
	}
	public string GetTag()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42022160));
	}
	public void SetTag(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42022160), value);
	}
	public string GetNote()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42012664));
	}
	public void SetNote(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42012664), value);
	}
	/// <summary>
	/// Drops every cached child element after the base reset. Nothing here touches the underlying
	/// atom.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		Caption = null;
		Keywords = null;
		Sections = null;
		Rows = null;
		Cells = null;
		Options = null;
		Children = null;
		Footer = null;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement3 Caption;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> Keywords;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<PageContainer> Sections;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ListElement> Rows;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<PageElement2> Cells;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TypedArrayElement Options;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<SimpleElement3> Children;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ElementGroup3 Footer;
	/// <summary>
	/// Two factory delegates stored statically and shared across all instances.
	/// </summary>
	private static class ElementDelegateCache
	{
		public static Element.ElementFactory ReadHandler;
		public static Element.ElementFactory WriteHandler;
	}
}
internal sealed partial class PairElement : PageElement2
{
	public PairElement()
	{
		// Owning the atom is the starting state. The other constructors chain here, so
		// CreateMode.Default keeps ownership and only Share removes it.
		SetOwnsAtom(true);
	}
	public PairElement(Atom atom, IndirectObject document) : this()
	{
		if (!Initialize(atom, document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public PairElement(IndirectObject document) : this()
	{
		if (!Initialize(document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public PairElement(Element parent, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Own)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Share)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(parent.GetDocument());
	}
	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		// Adds two of this element's keys after the base class's keys.
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42022883)
		});
	}
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags flags = base.GetKeyKind(key);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		// All three of this element's own keys are reported as Private, and only after the base
		// class reports None.
		if (key == ManifestStrings.ResolveString(-42070989))
		{
			return ElementFlags.Private;
		}
		if (key == ManifestStrings.ResolveString(-42022061))
		{
			return ElementFlags.Private;
		}
		if (key == ManifestStrings.ResolveString(-42022883))
		{
			return ElementFlags.Private;
		}
		return flags;
	}
	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (visitor.BeginElement(this))
			{
				base.Accept(visitor);
				SetVisitor(visitor);
				visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
				string text = GetSource();
				// A missing source value opens a block on the visitor. A source equal to the one
				// fixed value is skipped, and any other value is passed to ProcessOperator.
				if (text == null)
				{
					visitor.BeginBlock();
				}
				if (!(text == ManifestStrings.ResolveString(-42021303)) && text != null)
				{
					visitor.ProcessOperator(text);
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42022061));
				HeaderFooterElement headerFooter = GetHeader();
				if (headerFooter != null)
				{
					headerFooter.Accept(visitor);
				}
				visitor.BeginKey(ManifestStrings.ResolveString(-42022883));
				ContainerElement11 container = GetTrailing();
				// A missing trailing container also opens a block. A present one is visited in its
				// place.
				if (container == null)
				{
					visitor.BeginBlock();
				}
				if (container != null)
				{
					container.Accept(visitor);
				}
			}
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	/// <summary>
	/// Clears both cached child elements after the base reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		leading = null;
		trailing = null;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected HeaderFooterElement leading;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement11 trailing;
}
