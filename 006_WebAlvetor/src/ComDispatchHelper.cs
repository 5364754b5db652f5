/*
 * Routes native calls on a host context by command code, and defines several document-model types.
 * `ComDispatchHelper` validates a native call signature, finds the host either through a
 * dispatcher or directly, and then runs one numbered command. Each command either writes results
 * to an output buffer or reads text from it. `GroupElement5` is a dictionary-backed element that
 * walks a visitor through its two string keys and its child list. `LabelledWidthElement` keeps a
 * label and a width in a pending state that a later session step can override.
 * `KeyedAttributeWriter` writes one XML element whose attribute comes from resource-cache lookups.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal static class ComDispatchHelper
{
	/// <summary>
	/// Returned for every signature or argument mismatch. A result of 0 means the command ran.
	/// </summary>
	private const int InvalidArgument = -2147024809;

	/// <summary>
	/// Returned only when the dispatcher lookup does not yield a `HostContextBase`.
	/// </summary>
	private const int Failure = -2147467259;

	public static int InvokeOnObject(NativeCallDispatcher a, nint b, NativeArray[] e, nint g, NativeArray[] i)
	{
		if (!SignatureHelpers.HasSignature(b, e))
		{
			return InvalidArgument;
		}
		// The host is looked up by the pointer stored at the start of `b`. A missing object and an
		// object of the wrong type both lead to `Failure`.
		HostContextBase host = a.GetObject(NativeContext2.HostContext, NativeInterop.ReadIntPtrAt(b)) as HostContextBase;
		if (host == null)
		{
			return Failure;
		}
		return Dispatch(host, b, e, g, i);
	}

	/// <summary>
	/// Skips the dispatcher lookup because the caller already holds the host. The signature check
	/// still runs first.
	/// </summary>
	public static int InvokeOnInstance(HostContextBase a, nint b, NativeArray[] e, nint g, NativeArray[] i)
	{
		if (!SignatureHelpers.HasSignature(b, e))
		{
			return InvalidArgument;
		}
		return Dispatch(a, b, e, g, i);
	}

	/// <summary>
	/// Picks a command from the integer that `layout.ReadItemSize` reads at `b`. Any other code
	/// returns `InvalidArgument`. Every case validates `e` and `i` before touching `g` or `b`.
	/// </summary>
	private static int Dispatch(HostContextBase a, nint b, NativeArray[] e, nint g, NativeArray[] i)
	{
		nint record;
		// The layout is sized for the running process, using the pointer size and the int size.
		SignatureHelpers.ScanLayout layout = new SignatureHelpers.ScanLayout(Marshal.SizeOf(typeof(nint)), Marshal.SizeOf(typeof(int)));
		string first;
		string second;
		int command = layout.ReadItemSize(b);
		switch (command)
		{
		case 0:
			// Needs exactly four `Int64` output slots and a two-item input signature, because four
			// longs are written back to back.
			if (g == IntPtr.Zero || i == null || i.Length != 4 || i[0] != NativeArray.Int64 || i[1] != NativeArray.Int64 || i[2] != NativeArray.Int64 || i[3] != NativeArray.Int64 || e.Length != 2)
			{
				return InvalidArgument;
			}
			// On a 64-bit layout the offsets are 0, 8, 16 and 24 bytes. They hold the total size,
			// base offset, stream length and position, in that order.
			NativeInterop.WriteInt64At(g, a.GetTotalSize());
			NativeInterop.WriteInt64At(g, Marshal.SizeOf(typeof(long)), a.GetBaseOffset());
			NativeInterop.WriteInt64At(g, Marshal.SizeOf(typeof(long)) * 2, a.GetStreamLength());
			NativeInterop.WriteInt64At(g, Marshal.SizeOf(typeof(long)) * 3, a.GetPosition());
			break;
		case 1:
			// Commands 1 and 2 share one validation: the same header, plus the int pattern
			// 0,0,1,0,0 in `b`.
			if (!layout.MatchesHeader(e, i) || !layout.MatchesIntSequence(b, 0, 0, 1, 0, 0))
			{
				return InvalidArgument;
			}
			// The record holds a pointer to a Unicode string. A null record is rejected before it
			// is dereferenced.
			record = layout.GetRecordAt3(b);
			if (record == IntPtr.Zero)
			{
				return InvalidArgument;
			}
			a.OnWarning(NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(record)));
			break;
		case 2:
			if (!layout.MatchesHeader(e, i) || !layout.MatchesIntSequence(b, 0, 0, 1, 0, 0))
			{
				return InvalidArgument;
			}
			record = layout.GetRecordAt3(b);
			if (record == IntPtr.Zero)
			{
				return InvalidArgument;
			}
			a.OnInfo(NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(record)));
			break;
		case 3:
			// Needs two `String` output slots and a third input of type `Int32`. That input
			// carries the sub-command read below.
			if (g == IntPtr.Zero || i == null || i.Length != 2 || i[0] != NativeArray.String || i[1] != NativeArray.String || e.Length != 3 || e[2] != NativeArray.Int32)
			{
				return InvalidArgument;
			}
			// Only sub-commands 1 to 4 set `second`. For sub-command 0 it stays null when written
			// out.
			second = null;
			// The sub-command sits just past the first item, at `ItemSize` plus `ItemPadding` from
			// `b`.
			switch (NativeInterop.ReadInt32At(b, layout.ItemSize + layout.ItemPadding))
			{
			case 0:
				first = a.ReadNext();
				break;
			case 1:
				first = a.ReadToken(out second);
				break;
			case 2:
				first = a.ReadSection(out second);
				break;
			case 3:
				first = a.ReadKey(out second);
				break;
			case 4:
				first = a.ReadValue(out second);
				break;
			default:
				return InvalidArgument;
			}
			// The two results become BSTRs in the slots at offset 0 and `ItemSize`.
			NativeInterop.WriteIntPtrAt(g, 0, NativeInterop.StringToBstr(first));
			NativeInterop.WriteIntPtrAt(g, layout.ItemSize, NativeInterop.StringToBstr(second));
			break;
		default:
			return InvalidArgument;
		}
		return 0;
	}
}
internal sealed class AsciiEncodingProvider : Operation
{
	public AsciiEncodingProvider()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42062741);
	}

	[SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.MbAsciiToChar;
	}

	/// <summary>
	/// Evaluation is delegated to `AsciiCharOperator`, which reads the operand from the evaluator.
	/// </summary>
	public override Expression2 Accept(Evaluator2 a)
	{
		return AsciiCharOperator.ReadOperand(a);
	}
}
internal sealed partial class ForwardingProvider : SessionBase
{
	public ShapeElement2 CallbackSource;

	public ForwardingProvider(SequenceNode a, ShapeElement2 b)
	{
		Sequence = a;
		// Stored for callers to read. `CreateSession` uses only the sequence.
		CallbackSource = b;
	}

	[SpecialName]
	public override ScriptDocument CreateSession()
	{
		return Sequence.GetStyle();
	}
}
internal sealed class DefaultKindProvider2 : OpcodeBase
{
	public DefaultKindProvider2()
	{
	}

	[SpecialName]
	public override ElementKind2 Holder()
	{
		return ElementKind2.MbidPdfDocInfo;
	}
}
internal sealed partial class GroupElement5 : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Children;

	public GroupElement5()
		: base()
	{
	}

	public GroupElement5(Atom a, IndirectObject b)
		: this()
	{
		// The arguments must pass Initialize, which here also requires the atom to be a dictionary.
		if (!Initialize(a, b))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public GroupElement5(IndirectObject a)
		: this()
	{
		if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public GroupElement5(Element a, CreateMode b = CreateMode.Escape)
		: this()
	{
		// `All` marks the atom as owned and `Unicode` marks it as not owned. `Escape`, the
		// default, leaves ownership unchanged.
		if (b == CreateMode.All)
		{
			SetOwnsAtom(true);
		}
		if (b == CreateMode.Unicode)
		{
			SetOwnsAtom(false);
		}
		// Only the source element's document is taken over. None of its contents are copied.
		AttachDocument(a.GetDocument());
	}

	public override bool Initialize(Atom a, IndirectObject b)
	{
		return base.Initialize(a, b) && GetAtom() is DictAtom;
	}

	public override ElementFlags GetKeyKind(string a)
	{
		// The base class decides first. Only keys it reports as `Unknown` are checked against this
		// element's three keys.
		ElementFlags b; if ((b = base.GetKeyKind(a)) != ElementFlags.Unknown)
		{
			return b;
		}
		if (!(a == ManifestStrings.ResolveString(-42045466)))
		{
			if (!(a == ManifestStrings.ResolveString(-42021494)))
			{
				if (a == ManifestStrings.ResolveString(-42021479))
				{
					// Each of the three known keys maps to `ElementFlags.Element`. Any other key
					// stays `Unknown`.
					b = ElementFlags.Element;
				}
			}
			else
			{
				b = ElementFlags.Element;
			}
		}
		else
		{
			b = ElementFlags.Element;
		}
		return b;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			string b;
			// Even when the visitor declines, the finally block still runs, so EndElement is
			// always paired with the BeginElement call.
			if (!a.BeginElement(this))
			{
				return;
			}
			base.Accept(a);
			// The visitor is attached for the duration of the walk and cleared in the outer
			// finally.
			SetVisitor(a);
			a.BeginKey(ManifestStrings.ResolveString(-42045466));
			string name = GetName8();
			// The name is passed on only when it is non-null and differs from one excluded value.
			// The value below has three excluded values.
			if (name != ManifestStrings.ResolveString(-42022160) && name != null)
			{
				a.ProcessOperator(name);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42021494));
			b = GetValue();
			if (b != ManifestStrings.ResolveString(-42021393) && b != ManifestStrings.ResolveString(-42021386) && b != ManifestStrings.ResolveString(-42021410) && b != null)
			{
				a.ProcessOperator(b);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42021479));
			ArrayElement<Element> items = GetChildren();
			if (items != null)
			{
				int count = items.Count;
				try
				{
					Children.SetVisitor(GetVisitor());
					// The count is taken once before the loop, and null entries are skipped.
					for (int index = 0; index < count; index++)
					{
						Element item = items[index];
						if (item != null)
						{
							item.Accept(a);
						}
					}
				}
				finally
				{
					Children.SetVisitor(null);
				}
			}
		}
		catch (Exception ex)
		{
			// Exceptions are reported to the visitor rather than rethrown, so a failing child does
			// not abort the caller.
			a.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public string GetName8()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetName(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	public string GetValue()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42021494));
	}

	public void SetValue(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42021494), a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Drops the cached child list so that it is rebuilt on next access.
		Children = null;
	}

	private static class ElementCache
	{
		public static Element.ElementFactory CachedDefinition;
	}
}
internal sealed partial class LabelledWidthElement : ElementNode2
{
	public LabelledWidthElement(ElementNode2 a)
		: base(a, new LabelledWidthState())
	{
		// Attributes are read during construction, so `GetLabel` and `GetWidth` are usable right
		// away.
		Load();
	}

	public ColorParser GetLabel()
	{
		return ((LabelledWidthState)Pending).Label;
	}

	public double GetWidth()
	{
		return ((LabelledWidthState)Pending).Width;
	}

	public override void Load()
	{
		base.Load();
		LabelledWidthState state = (LabelledWidthState)Pending;
		string label = ResolveAttribute(ManifestStrings.ResolveString(-42218132), ColorSpace3.JSBool | ColorSpace3.FormatJS); if (label == null)
		{
			// A missing label attribute falls back to a fixed default string, so `Label` is never
			// built from null.
			label = ManifestStrings.ResolveString(-42218962);
		}
		state.Label = new ColorParser(this, null, label, ManifestStrings.ResolveString(-42218132));
		string width = ResolveAttribute(ManifestStrings.ResolveString(-42218126), ColorSpace3.JSBool | ColorSpace3.FormatInt); if (width != null)
		{
			// A missing width leaves the state's -1 sentinel in place.
			state.Width = ValueParser.ParsePercent(width);
		}
	}

	protected override void OnAdvance(SessionState a, ElementNode2.PendingState b)
	{
		base.OnAdvance(a, b);
		LabelledWidthState state = (LabelledWidthState)Pending;
		LabelledWidthState previous = (LabelledWidthState)b;
		string label;
		// A failed resolve inherits the previous state's value. A resolve that succeeds with null
		// still rebuilds the label using the default text.
		if (!a.TryResolve(ManifestStrings.ResolveString(-42218132), ColorSpace3.JSBool | ColorSpace3.FormatJS, out label))
		{
			state.Label = previous.Label;
		}
		else
		{
			state.Label = new ColorParser(this, a, label ?? ManifestStrings.ResolveString(-42218962), ManifestStrings.ResolveString(-42218132));
		}
		string width;
		if (!a.TryResolve(ManifestStrings.ResolveString(-42218126), ColorSpace3.JSBool | ColorSpace3.FormatInt, out width))
		{
			state.Width = previous.Width;
			return;
		}
		// A width that resolves to null resets to -1 instead of inheriting. For example, if the
		// previous width was 50 and a null is resolved, the result is -1.
		state.Width = (width == null) ? (-1d) : ValueParser.ParsePercent(width);
	}

	public sealed override void Write(ContentWriter a, ContextHolder b, ScopeStack e)
	{
	}

	public sealed class LabelledWidthState : ElementNode2.PendingState
	{
		public ColorParser Label;

		public double Width;

		public LabelledWidthState()
		{
			// -1 marks "no width given", since `ParsePercent` results replace it only when an
			// attribute exists.
			Width = -1d;
		}

		public override ElementNode2.PendingState CreateEmpty()
		{
			return new LabelledWidthState();
		}
	}
}
internal sealed class KeyedAttributeWriter : RectElementBase
{
	private string keyName;

	private string secondKeyName;

	public KeyedAttributeWriter(string a, Rect b, Rect e)
	{
		keyName = a;
		SetBounds(b);
		SetViewBox(e);
	}

	public KeyedAttributeWriter(string a, string b, string e)
	{
		keyName = a;
		SetBounds(InvariantConverter.ParseRect(b));
		SetViewBox(InvariantConverter.ParseRect(e));
	}

	private string BuildAttributeValue(XpsResourceCache a)
	{
		// The primary key must exist in the cache. If it does not, writing fails with
		// `InvalidOperationException`.
		string first; if ((first = a[keyName]) == null)
		{
			throw new InvalidOperationException(ManifestStrings.ResolveString(-42434430));
		}
		if (secondKeyName == null)
		{
			// With no second key, the attribute value is just the first lookup.
			return first;
		}
		string second; if ((second = a[secondKeyName]) == null)
		{
			throw new InvalidCastException(ManifestStrings.ResolveString(-42434336));
		}
		// Both lookups are wrapped in three fixed literal pieces, giving prefix + first +
		// separator + second + suffix.
		return ManifestStrings.ResolveString(-42434338) + first + ManifestStrings.ResolveString(-42056028) + second + ManifestStrings.ResolveString(-42011302);
	}

	public override void WriteElement(XpsResourceCache a, System.Xml.XmlWriter b)
	{
		// The base writes its bounds and view box inside this element, after the attribute. The
		// header is written only after the element closes.
		b.WriteStartElement(ManifestStrings.ResolveString(-42434245));
		b.WriteAttributeString(ManifestStrings.ResolveString(-42434296), BuildAttributeValue(a));
		base.WriteElement(a, b);
		b.WriteEndElement();
		XmlElement2.WriteHeader(b);
	}

	public string GetKeyName()
	{
		return keyName;
	}

	public string GetSecondKeyName()
	{
		return secondKeyName;
	}

	public void SetSecondKeyName(string a)
	{
		// Setting null returns `BuildAttributeValue` to the single-key form.
		secondKeyName = a;
	}
}
