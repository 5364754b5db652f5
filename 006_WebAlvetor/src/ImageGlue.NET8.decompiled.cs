using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading;
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement9 : MeasureElement
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement3 ChildRef;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> ChildElements;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ChildWeights;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement ChildStyle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element ChildItem;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> ChildOrder;
	private static class DefaultStyles
	{
		public static Element.ElementFactory DefaultStyleA;

		public static Element.ElementFactory DefaultStyleB;
	}

	public string GetName24()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42026106));
	}

	public void SetName(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42026106), value);
	}

	public bool? GetEnabled()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42026148));
	}

	public void SetEnabled(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42026148), value);
	}

	public int? GetLimit()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42026000));
	}

	public void SetLimit(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42026000), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Dropping the cached children makes the next getter call read them again.
		ChildRef = null;
		ChildElements = null;
		ChildWeights = null;
		ChildStyle = null;
		ChildItem = null;
		ChildOrder = null;
	}

	public ContainerElement9()
	{
	}

	public ContainerElement9(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this()
	{
		if (!Initialize(atom, document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ContainerElement9(IndirectObject document)
		: this()
	{
		if (!Initialize(document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ContainerElement9(Element source, CreateMode mode = CreateMode.Default)
		: this()
	{
		// Default mode leaves atom ownership as it was. Only Owned and Shared change it.
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42074043),
			ManifestStrings.ResolveString(-42070790)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A non-None answer from the base class wins. These keys only decide keys the base does
		// not know.
		ElementFlags flags = base.GetKeyKind(key);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42026236)
			|| key == ManifestStrings.ResolveString(-42072690)
			|| key == ManifestStrings.ResolveString(-42026101)
			|| key == ManifestStrings.ResolveString(-42026106)
			|| key == ManifestStrings.ResolveString(-42026148)
			|| key == ManifestStrings.ResolveString(-42074043)
			|| key == ManifestStrings.ResolveString(-42070790)
			|| key == ManifestStrings.ResolveString(-42026178)
			|| key == ManifestStrings.ResolveString(-42026090)
			|| key == ManifestStrings.ResolveString(-42026000))
		{
			return ElementFlags.Known;
		}
		return flags;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// When Visit declines the element, the finally block still runs EndElement. Begin and
			// end stay paired.
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			// The visitor is set after base.Accept and always cleared in finally, so a nested
			// visit cannot leave it set.
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = GetLabel();
			if (!(text == ManifestStrings.ResolveString(-42023221)) && text != null)
			{
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074043));
			// A missing size opens a block.
			if (!GetSize().HasValue)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3 childRef = GetChildRef();
			if (childRef == null)
			{
				visitor.BeginBlock();
			}
			childRef?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42026106));
			GetName24();
			visitor.BeginKey(ManifestStrings.ResolveString(-42026236));
			ArrayElement<Element> arrayElement = GetChildElements();
			if (arrayElement != null)
			{
				int count = arrayElement.Count;
				try
				{
					// The child array carries the visitor only while its items are visited. The
					// finally clears it even if one throws.
					ChildElements.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						Element element = arrayElement[i];
						element?.Accept(visitor);
					}
				}
				finally
				{
					ChildElements.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42072690));
			IList<double> list = GetChildWeights();
			if (list != null)
			{
				int count2 = list.Count;
				// Exactly 2 weights are expected. Any other count goes to SetSize with expected 2
				// and actual count.
				if (count2 != 2)
				{
					visitor.SetSize(2, count2);
				}
				try
				{
					ChildWeights.SetVisitor(GetVisitor());
					for (int j = 0; j < count2; j++)
					{
						// Each item is read only so the array reports through its visitor. The
						// value is discarded.
						double _ = list[j];
					}
				}
				finally
				{
					ChildWeights.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026178));
			RectangleElement childStyle = GetChildStyle();
			childStyle?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42026148));
			GetEnabled();
			visitor.BeginKey(ManifestStrings.ResolveString(-42026101));
			Element element2 = GetChildItem();
			if (element2 != null)
			{
				NameAtom nameAtom = element2.GetAtom() as NameAtom;
				_ = nameAtom?.Text;
			}
			// The child item is walked only when it is an ArrayElement<> of some type. Other
			// element types are just read.
			if (element2 != null && element2.GetType().IsGenericType && element2.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
			{
				IList<Element> list2 = (IList<Element>)element2;
				if (list2 != null)
				{
					int count3 = list2.Count;
					for (int k = 0; k < count3; k++)
					{
						Element element3 = list2[k];
						element3?.Accept(visitor);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026090));
			IList<int> list3 = GetChildOrder();
			if (list3 != null)
			{
				int count4 = list3.Count;
				// Exactly 2 order entries are expected, as with the weights.
				if (count4 != 2)
				{
					visitor.SetSize(2, count4);
				}
				try
				{
					ChildOrder.SetVisitor(GetVisitor());
					for (int l = 0; l < count4; l++)
					{
						int _2 = list3[l];
					}
				}
				finally
				{
					ChildOrder.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026000));
			int? num = GetLimit();
			// Limit values below 1 or above 3 are reported. Null is not checked.
			if (num < 1 && num.HasValue)
			{
				visitor.ProcessOperator(num.ToString());
			}
			int? num2 = num;
			if (num2 > 3 && num2.HasValue)
			{
				visitor.ProcessOperator(num.ToString());
			}
		}
		catch (Exception ex)
		{
			// Any exception while visiting is reported against this element, not thrown to the
			// caller.
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
}
internal sealed partial class TempFileCleaner
{
	private string path;

	private static int probeState;

	public TempFileCleaner(string path)
	{
		this.path = path;
	}

	/// <summary>
	/// Cleanup failures are ignored so an event handler never throws. The file may remain.
	/// </summary>
	public void DeleteFile(object sender, EventArgs e)
	{
		try
		{
			File.Delete(path);
		}
		catch
		{
		}
	}

	public void DeleteDirectory(object sender, EventArgs e)
	{
		try
		{
			// Deletes recursively. Errors such as locked entries are swallowed.
			Directory.Delete(path, true);
		}
		catch
		{
		}
	}

	public static void OpenWithDefault(string path)
	{
		NativeMethods.DeleteFile(path);
	}

	public static void RevealPath(string path, int delay)
	{
		string workingDirectory = null;
		string cmd;
		if (File.Exists(path))
		{
			cmd = string.Format(CultureInfo.InvariantCulture, ManifestStrings.ResolveString(-42357567), path);
		}
		else
		{
			if (!Directory.Exists(path))
			{
				// A path that is neither file nor directory fails here, before any process starts.
				throw new FileNotFoundException(path + ManifestStrings.ResolveString(-42357502));
			}
			string directoryName = Path.GetDirectoryName(path);
			int num = 0;
			string fileName;
			string candidate;
			// At most 5 random names are tried. After that the last candidate is used even if it
			// exists.
			do
			{
				fileName = Guid.NewGuid().ToString();
				candidate = Path.Combine(directoryName, fileName);
				num++;
			}
			while (num < 5 && (File.Exists(candidate) || Directory.Exists(candidate)));
			cmd = string.Format(CultureInfo.InvariantCulture, ManifestStrings.ResolveString(-42357548), path, fileName, candidate);
			path = IoHelpers.NormalizePath(path);
			string currentDirectory = Environment.CurrentDirectory;
			// If the current directory is the target folder or lies inside it, the command runs
			// from the parent instead. A process started inside the folder would be using it. The
			// separator check stops a sibling such as "C:\a2" from matching "C:\a".
			if (currentDirectory.StartsWith(path, StringComparison.OrdinalIgnoreCase) && (currentDirectory.Length <= path.Length || currentDirectory[path.Length] == Path.DirectorySeparatorChar))
			{
				workingDirectory = directoryName;
			}
		}
		string text = NativeInterop.GetEnvironmentVariableValue(ManifestStrings.ResolveString(-42357381));
		// probeState is 0 while untested, 1 once the probe exited with code 0 within 5 s, and 2
		// otherwise. Both writes are CompareExchange from 0, so the first result sticks. The later
		// write to 2 cannot overwrite a 1.
		if (probeState == 0)
		{
			Process process2 = null;
			try
			{
				process2 = new Process();
				process2.StartInfo.FileName = text;
				process2.StartInfo.Arguments = ManifestStrings.ResolveString(-42357387);
				process2.StartInfo.UseShellExecute = false;
				process2.StartInfo.CreateNoWindow = true;
				process2.Start();
				// A probe still running after 5000 ms counts as failed and is killed in finally.
				if (process2.WaitForExit(5000) && process2.ExitCode == 0)
				{
					Interlocked.CompareExchange(ref probeState, 1, 0);
				}
			}
			catch
			{
			}
			finally
			{
				if (process2 != null)
				{
					if (!process2.HasExited)
					{
						try
						{
							process2.Kill();
						}
						catch
						{
						}
					}
					process2.Close();
					process2.Dispose();
				}
				// This runs even after success, but the exchange from 0 leaves a 1 in place.
				Interlocked.CompareExchange(ref probeState, 2, 0);
			}
		}
		// The probe result selects which command template wraps delay and cmd.
		string arguments = string.Format(CultureInfo.InvariantCulture, (probeState != 1) ? ManifestStrings.ResolveString(-42357419) : ManifestStrings.ResolveString(-42357351), delay, cmd);
		using Process process3 = new Process();
		process3.StartInfo.FileName = text;
		process3.StartInfo.Arguments = arguments;
		if (workingDirectory != null)
		{
			process3.StartInfo.WorkingDirectory = workingDirectory;
		}
		process3.StartInfo.UseShellExecute = false;
		process3.StartInfo.CreateNoWindow = true;
		process3.Start();
		// The command is not awaited. Close only releases the handle, and any deletion happens
		// after delay.
		process3.Close();
	}
}
internal sealed partial class ToggleElement : GroupElement15
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected NamedElement3 ChildContent;

	public double? GetValue()
	{
		return GetDoubleValue(ManifestStrings.ResolveString(-42017091));
	}

	public void SetValue(double? value)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42017091), value);
	}

	public bool? GetShowLabel()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42017123));
	}

	public void SetShowLabel(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42017123), value);
	}

	public bool? GetAutoScale()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42017068));
	}

	public void SetAutoScale(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42017068), value);
	}

	public bool? GetReadOnly()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42029221));
	}

	public void SetReadOnly(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42029221), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		ChildContent = null;
	}

	public ToggleElement()
	{
	}

	public ToggleElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this()
	{
		if (!Initialize(atom, document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ToggleElement(IndirectObject document)
		: this()
	{
		if (!Initialize(document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ToggleElement(Element source, CreateMode mode = CreateMode.Default)
		: this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42045496),
			ManifestStrings.ResolveString(-42070382)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags flags = base.GetKeyKind(key);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (!(key == ManifestStrings.ResolveString(-42045496)))
		{
			if (!(key == ManifestStrings.ResolveString(-42070382)) && !(key == ManifestStrings.ResolveString(-42017091)) && !(key == ManifestStrings.ResolveString(-42017123)) && !(key == ManifestStrings.ResolveString(-42017068)) && !(key == ManifestStrings.ResolveString(-42029221)))
			{
				return flags;
			}
		}
		return ElementFlags.Known;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string text = GetKind();
			// A missing kind opens a block. A non-null kind other than the default key value is
			// reported.
			if (text == null)
			{
				visitor.BeginBlock();
			}
			if (!(text == ManifestStrings.ResolveString(-42070382)) && text != null)
			{
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070382));
			NamedElement3 childContent = GetChildContent();
			if (childContent == null)
			{
				visitor.BeginBlock();
			}
			if (childContent != null)
			{
				// A child with no reference closes the current block before the child is visited.
				if (childContent.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				childContent.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42017091));
			double? num = GetValue();
			double num2 = num.GetValueOrDefault();
			// Value is expected in 0..1. Out-of-range values are reported. NaN fails both
			// comparisons and passes unreported.
			if (num2 < 0.0 && num.HasValue)
			{
				visitor.ProcessOperator(num.ToString());
			}
			num2 = num.GetValueOrDefault();
			if (1.0 < num2 && num.HasValue)
			{
				visitor.ProcessOperator(num.ToString());
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42017123));
			GetShowLabel();
			visitor.BeginKey(ManifestStrings.ResolveString(-42017068));
			GetAutoScale();
			visitor.BeginKey(ManifestStrings.ResolveString(-42029221));
			GetReadOnly();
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
}
internal sealed partial class ListContainerElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<TypedArrayElement> ChildrenMain;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<TypedArrayElement> ChildrenSecondary;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<TypedArrayElement> ChildrenTertiary;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TypedArrayElement ChildRoot;

	public string GetCaption()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetCaption(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string GetFooter()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42011809));
	}

	public void SetFooter(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42011809), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		ChildrenMain = null;
		ChildrenSecondary = null;
		ChildrenTertiary = null;
		ChildRoot = null;
	}

	public ListContainerElement()
	{
	}

	public ListContainerElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this()
	{
		if (!Initialize(atom, document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ListContainerElement(IndirectObject document)
		: this()
	{
		if (!Initialize(document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ListContainerElement(Element source, CreateMode mode = CreateMode.Default)
		: this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
	{
		// Attaching succeeds only if the base attach succeeds and the atom is a dictionary.
		// Otherwise the constructors throw.
		return base.Initialize(atom, document) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42029284),
			ManifestStrings.ResolveString(-42029206)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags flags = base.GetKeyKind(key);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (!(key == ManifestStrings.ResolveString(-42045466)))
		{
			if (!(key == ManifestStrings.ResolveString(-42024013)) && !(key == ManifestStrings.ResolveString(-42029284)) && !(key == ManifestStrings.ResolveString(-42029206)) && !(key == ManifestStrings.ResolveString(-42011809)) && !(key == ManifestStrings.ResolveString(-42009449)))
			{
				return flags;
			}
		}
		// Keys this class recognises are reported as Inheritable, not Known.
		return ElementFlags.Inheritable;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = GetCaption();
			if (!(text == ManifestStrings.ResolveString(-42011525)) && text != null)
			{
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024013));
			ArrayElement<TypedArrayElement> arrayElement = GetChildrenMain();
			if (arrayElement != null)
			{
				int count = arrayElement.Count;
				try
				{
					ChildrenMain.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						TypedArrayElement item = arrayElement[i];
						item?.Accept(visitor);
					}
				}
				finally
				{
					ChildrenMain.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029284));
			ArrayElement<TypedArrayElement> arrayElement2 = GetChildrenSecondary();
			if (arrayElement2 != null)
			{
				int count2 = arrayElement2.Count;
				try
				{
					ChildrenSecondary.SetVisitor(GetVisitor());
					for (int j = 0; j < count2; j++)
					{
						TypedArrayElement item2 = arrayElement2[j];
						item2?.Accept(visitor);
					}
				}
				finally
				{
					ChildrenSecondary.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42029206));
			ArrayElement<TypedArrayElement> arrayElement3 = GetChildrenTertiary();
			if (arrayElement3 != null)
			{
				int count3 = arrayElement3.Count;
				try
				{
					ChildrenTertiary.SetVisitor(GetVisitor());
					for (int k = 0; k < count3; k++)
					{
						TypedArrayElement item3 = arrayElement3[k];
						item3?.Accept(visitor);
					}
				}
				finally
				{
					ChildrenTertiary.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42011809));
			GetFooter();
			visitor.BeginKey(ManifestStrings.ResolveString(-42009449));
			TypedArrayElement childRoot = GetChildRoot();
			if (childRoot != null)
			{
				// A root with no reference closes the current block before it is visited.
				if (childRoot.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				childRoot.Accept(visitor);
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
}
internal sealed class ZipEntryReader
{
	private GlyphRunInfo header;

	private ushort extraFlags;

	private bool hasDataDescriptor;

	private int dataOffset;

	private long entryPosition;

	public ZipEntryReader()
	{
	}

	public GlyphRunInfo GetHeader()
	{
		return header;
	}

	public ushort GetExtraFlags()
	{
		return extraFlags;
	}

	public bool HasDataDescriptor()
	{
		return hasDataDescriptor;
	}

	public int GetDataOffset()
	{
		return dataOffset;
	}

	public long GetEntryPosition()
	{
		return entryPosition;
	}

	/// <summary>
	/// The compressed path skips 10 bytes: the 8-byte uncompressed header plus a 2-byte stream
	/// header before the deflate data. Setting the counter to 8 makes the stream position match
	/// offsets in the uncompressed file. Reading dataOffset - 8 bytes then leaves it at the frame
	/// data. For example, with dataOffset 21, 13 bytes are consumed. A short read returns null
	/// rather than a misplaced stream.
	/// </summary>
	public Stream OpenDataStream(Stream stream)
	{
		if (!header.IsVisible)
		{
			stream.Seek(dataOffset, SeekOrigin.Begin);
			return stream;
		}
		stream.Seek(10L, SeekOrigin.Begin);
		CountingDeflateStream deflateStream = new CountingDeflateStream(stream, CompressionMode.Decompress, true);
		deflateStream.SetPosition(8L);
		byte[] buffer = new byte[dataOffset - 8];
		if (deflateStream.Read(buffer, 0, dataOffset - 8) != dataOffset - 8)
		{
			deflateStream.Dispose();
			return null;
		}
		return deflateStream;
	}

	public string ReadEntry(Stream stream)
	{
		RecordParser parser = new RecordParser(new BitStreamReader(stream));
		string text = parser.ReadHeader(ref header);
		if (text != null)
		{
			return text;
		}
		bool prepare = true;
		text = PdfDocumentReader.PrepareDecoding(ref header, parser, ref prepare);
		if (text != null)
		{
			return text;
		}
		// Frame data offsets start after the 8-byte header. ReadFrameInfo advances dataOffset
		// from there.
		dataOffset = 8;
		text = parser.ReadFrameInfo(ref header, ref dataOffset);
		if (text != null)
		{
			return text;
		}
		text = ScanRecords(parser, out int recordCount, out ElementKind2 lastKind);
		// The error is matched by reference, so only the exact instance ResolveString returned for
		// that id counts as "ran out of data". That case is then judged against the declared
		// length.
		if (text != null && ReferenceEquals(text, ManifestStrings.ResolveString(-42048684)))
		{
			long position = parser.GetReader().GetStream().Position;
			// Running out exactly at the declared length (header.Color) is accepted as a complete
			// file. Stopping anywhere else is reported with both positions.
			if (position != header.Color)
			{
				text = string.Format(ManifestStrings.ResolveString(-42058950), text, header.Color, position);
			}
			else
			{
				text = null;
				// If the last tag was neither a frame nor End, the trailing tags form one more
				// frame.
				if (lastKind != ElementKind2.ShowFrame && lastKind != ElementKind2.End)
				{
					recordCount++;
					hasDataDescriptor = true;
				}
				// Weight is only ever lowered to the frames actually found, never raised.
				if (recordCount < header.Weight)
				{
					header.Weight = (ushort)recordCount;
				}
			}
		}
		if (text == null)
		{
			// On success, entryPosition becomes relative to the start of the frame data, not the
			// file.
			entryPosition -= dataOffset;
		}
		return text;
	}

	private string ScanRecords(RecordParser parser, out int recordCount, out ElementKind2 kind)
	{
		// A Weight of 0 is treated as 1, so the scan stops at the first frame.
		if (header.Weight < 1)
		{
			header.Weight = 1;
		}
		ElementKind2[] definitionKinds = new ElementKind2[25]
		{
			ElementKind2.DefineShape,
			ElementKind2.DefineBits,
			ElementKind2.DefineButton,
			ElementKind2.DefineFont,
			ElementKind2.DefineText,
			ElementKind2.DefineSound,
			ElementKind2.DefineBitsLossless,
			ElementKind2.DefineBitsJpeg2,
			ElementKind2.DefineShape2,
			ElementKind2.DefineShape3,
			ElementKind2.DefineText2,
			ElementKind2.DefineButton2,
			ElementKind2.DefineBitsJpeg3,
			ElementKind2.DefineBitsLossless2,
			ElementKind2.DefineEditText,
			ElementKind2.DefineSprite,
			ElementKind2.DefineMorphShape,
			ElementKind2.DefineFont2,
			ElementKind2.DefineVideoStream,
			ElementKind2.DefineFont3,
			ElementKind2.DefineShape4,
			ElementKind2.DefineMorphShape2,
			ElementKind2.DefineBinaryData,
			ElementKind2.DefineBitsJpeg4,
			ElementKind2.DefineFont4
		};
		recordCount = 0;
		kind = ElementKind2.ShowFrame;
		ElementKind2 previousKind = ElementKind2.End;
		Stream stream = parser.GetReader().GetStream();
		uint length;
		do
		{
			entryPosition = stream.Position;
			ushort tagHeader = 0;
			if (!parser.ReadUInt16(ref tagHeader))
			{
				return ManifestStrings.ResolveString(-42048684);
			}
			// A tag header packs the tag code in the top 10 bits and the length in the low 6. For
			// example, 0x0043 gives kind 1 and length 3.
			kind = (ElementKind2)(tagHeader >> 6);
			length = tagHeader & 0x3Fu;
			// A short length of 63 means a 32-bit length follows. That tag then has a 6-byte
			// header, not 2.
			if (length == 63 && !parser.ReadUInt32(ref length))
			{
				return ManifestStrings.ResolveString(-42048684);
			}
			// BinarySearch only works if definitionKinds stays sorted ascending by enum value. A
			// kind added out of order can silently fail to match.
			if (Array.BinarySearch(definitionKinds, kind) >= 0)
			{
				// Every definition tag must hold at least its 2-byte id. Shorter tags are rejected
				// before any read.
				if (2 > length)
				{
					return ManifestStrings.ResolveString(-42048637);
				}
				ushort characterId = 0;
				if (!parser.ReadUInt16(ref characterId))
				{
					return ManifestStrings.ResolveString(-42048684);
				}
				// Only ids below 65530 can raise the running maximum in extraFlags. Larger values
				// are ignored.
				if (characterId > extraFlags && characterId < 65530)
				{
					extraFlags = characterId;
				}
				// The id has already been read, so only the rest of the body is left to skip.
				length -= 2;
			}
			else if (kind == ElementKind2.ShowFrame)
			{
				recordCount++;
				// Header.Weight is the frame count being sought, and ScanRecords sets it to at
				// least 1 first. Reaching it stops the scan at the end of this frame tag.
				if (recordCount >= header.Weight)
				{
					if (length > 0)
					{
						if (!parser.Skip(length))
						{
							hasDataDescriptor = true;
							return ManifestStrings.ResolveString(-42048684);
						}
						// entryPosition was taken at the tag start. It moves past the body here,
						// and past the 2-byte short header below. For example, a tag at 100 with
						// length 0 gives 102.
						entryPosition += length;
					}
					entryPosition += 2L;
					return null;
				}
			}
			else if (kind == ElementKind2.End)
			{
				// End with no frame tag just before it still counts as one more frame. It is
				// flagged through hasDataDescriptor.
				if (previousKind != ElementKind2.ShowFrame)
				{
					recordCount++;
					hasDataDescriptor = true;
				}
				if (length <= 0 || parser.Skip(length))
				{
					return null;
				}
				return ManifestStrings.ResolveString(-42048684);
			}
			previousKind = kind;
		}
		while (length <= 0 || parser.Skip(length));
		// Running out of data right after a frame tag is flagged the same way as an unterminated
		// final frame.
		if (kind == ElementKind2.ShowFrame)
		{
			hasDataDescriptor = true;
		}
		return ManifestStrings.ResolveString(-42048684);
	}
}
