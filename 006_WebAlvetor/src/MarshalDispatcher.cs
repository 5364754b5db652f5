#pragma warning disable
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
internal sealed class RegionElement: RectElementBase
{
	private XmlElement2 owner;
	public RegionElement(XmlElement2 owner, System.Windows.Rect bounds, System.Windows.Rect viewBox)
	{
		this.owner = owner;
		this.SetBounds(bounds);
		this.SetViewBox(viewBox);
	}
	public RegionElement(XmlElement2 owner, string bounds, string viewBox)
	{
		this.owner = owner;
		this.SetBounds(InvariantConverter.ParseRect(bounds));
		this.SetViewBox(InvariantConverter.ParseRect(viewBox));
	}
	/// <summary>
	/// Writes the outer element, then the base rectangle data, then the owner inside a nested child
	/// element. The header is written only after both elements are closed.
	/// </summary>
	public override void WriteElement(XpsResourceCache cache, global::System.Xml.XmlWriter writer)
	{
		writer.WriteStartElement(ManifestStrings.ResolveString(-42433281));
		base.WriteElement(cache, writer);
		writer.WriteStartElement(ManifestStrings.ResolveString(-42433331));
		this.GetOwner().WriteElement(cache, writer);
		writer.WriteEndElement();
		writer.WriteEndElement();
		XmlElement2.WriteHeader(writer);
	}
	public XmlElement2 GetOwner()
	{
		return this.owner;
	}
}
internal sealed class EqualsOperator: Operation
{
	public EqualsOperator()
	{
	}
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42063654);
	}
	public override OperatorKind Kind()
	{
		return OperatorKind.Equals;
	}
	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 left, right;
		// Both operands are popped before either is converted. Any pop or conversion error is
		// returned as undefined and pushes no result.
		Expression2 error = evaluator.PopTwo(out left, out right);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		error = left.ToNumber(evaluator, out double leftValue);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		error = right.ToNumber(evaluator, out double rightValue);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		// The comparison is numeric on doubles, so NaN never equals anything, not even itself.
		return evaluator.PushBool(leftValue == rightValue);
	}
}
internal struct RenderFlags2
{
	private RenderFlags2.RenderFlag flags;
	private void SetFlag(RenderFlags2.RenderFlag flag, bool value)
	{
		if (value)
		{
			this.flags |= flag;
		}
		else
		{
			// Clearing works on the byte value so that the complement stays within the enum's byte
			// range.
			this.flags = (RenderFlags2.RenderFlag) ((byte) this.flags & ~(byte) flag);
		}
	}
	public override string ToString()
	{
		return this.flags.ToString();
	}
	public byte ToByte()
	{
		return (byte) this.flags;
	}
	/// <summary>
	/// The raw byte is stored as it is. Bits outside PreserveAlpha and Clamp are kept and show up
	/// in ToByte and ToString.
	/// </summary>
	public void SetRawValue(byte value)
	{
		this.flags = (RenderFlags2.RenderFlag) value;
	}
	public bool GetPreserveAlpha()
	{
		return (this.flags & RenderFlags2.RenderFlag.PreserveAlpha) != 0;
	}
	public void SetPreserveAlpha(bool value)
	{
		this.SetFlag(RenderFlags2.RenderFlag.PreserveAlpha, value);
	}
	public bool GetClamp()
	{
		return (this.flags & RenderFlags2.RenderFlag.Clamp) != 0;
	}
	public void SetClamp(bool value)
	{
		this.SetFlag(RenderFlags2.RenderFlag.Clamp, value);
	}
	[global::System.Flags]
	private enum RenderFlag: byte
	{
		PreserveAlpha = 0x1,
		Clamp = 0x2
	}
}
internal sealed class AddOperator: Operation
{
	public AddOperator()
	{
	}
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42048515);
	}
	public override OperatorKind Kind()
	{
		return OperatorKind.Add2;
	}
	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2.PrimitiveValue left, right;
		Expression2 error = evaluator.PopTwoFields(out left, out right, ManifestStrings.ResolveString(-42048568));
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		// If either operand is a string, both are joined as text. For example, "1" and 2 give
		// "12", while 1 and 2 give 3.
		if (left is Expression2.StringValue || right is Expression2.StringValue)
		{
			return evaluator.PushString(left.GetText(evaluator.GetEnvironment()) + right.GetText(evaluator.GetEnvironment()));
		}
		return evaluator.PushNumber(left.GetNumber(evaluator.GetEnvironment()) + right.GetNumber(evaluator.GetEnvironment()));
	}
}
internal sealed class GlyphPaintSource: ItemAccessBase
{
	public ElementPair glyphTable;
	public GlyphPaintSource()
	{
	}
	public override PaintKind GetPaintKind()
	{
		return PaintKind.Solid;
	}
	public override IHierarchyNode GetChild(ushort index)
	{
		// A new wrapper is made on every call, so two calls with the same index give different
		// objects that hold the same glyph data.
		return new GlyphPaintSource.GlyphPaint(this, index);
	}
	private sealed class GlyphPaint: ColorSpaceBase, IRenderableItem, IHierarchyNode, IPaintable
	{
		private GlyphPaintSource parent;
		private ushort index;
		public Color32 glyphData;
		public GlyphPaint(GlyphPaintSource parent, ushort index)
		{
			this.parent = parent;
			this.index = index;
			// The colour is taken from the table once, at construction. Later changes to
			// glyphTable are not seen by a paint that already exists.
			this.glyphData = parent.glyphTable.Select(index);
		}
		public override PaintKind GetPaintKind()
		{
			return PaintKind.Solid;
		}
		public override IPaintable GetParent()
		{
			return this.parent;
		}
		public override ushort GetIndex()
		{
			return this.index;
		}
		Color32 IRenderableItem.GetBrush()
		{
			return this.glyphData;
		}
	}
}
internal static class MarshalDispatcher
{
	/// <summary>
	/// Resolves the lexer from the first pointer in the header through the dispatcher's object
	/// table, then routes the call. Returns 0 on success or a failing HRESULT.
	/// </summary>
	public static int Dispatch(NativeCallDispatcher dispatcher, IntPtr header, NativeArray[] headerTypes, IntPtr output, NativeArray[] outputTypes)
	{
		if (!SignatureHelpers.HasSignature(header, headerTypes))
		{
			// The code -2147024809 is the standard HRESULT E_INVALIDARG. It is returned whenever
			// the header or output layout does not match what a callback kind expects, so the
			// native side gets an error instead of a read through a bad pointer.
			return -2147024809;
		}
		PdfLexerBase lexer = dispatcher.GetObject(NativeContext2.Lexer, NativeInterop.ReadIntPtrAt(header)) as PdfLexerBase;
		if (lexer == null)
		{
			// The code -2147467259 is E_FAIL. It is returned when the handle in the header does
			// not resolve to a live lexer, which differs from a malformed call.
			return -2147467259;
		}
		return MarshalDispatcher.DispatchCore(lexer, header, headerTypes, output, outputTypes);
	}
	/// <summary>
	/// Overload for callers that already hold the lexer. The header signature is still checked
	/// before any field is read.
	/// </summary>
	public static int Dispatch(PdfLexerBase lexer, IntPtr header, NativeArray[] headerTypes, IntPtr output, NativeArray[] outputTypes)
	{
		if (!SignatureHelpers.HasSignature(header, headerTypes))
		{
			return -2147024809;
		}
		return MarshalDispatcher.DispatchCore(lexer, header, headerTypes, output, outputTypes);
	}
	/// <summary>
	/// Reads the callback kind from the header and checks that kind's exact record layout before
	/// touching any value. The checks must come first because every read below dereferences native
	/// memory at fixed offsets. Any kind not listed here is rejected as invalid.
	/// </summary>
	private static int DispatchCore(PdfLexerBase lexer, IntPtr header, NativeArray[] headerTypes, IntPtr output, NativeArray[] outputTypes)
	{
		IntPtr values, pointers;
		// Value records are read as 64-bit slots, so field i sits at i * longSize. For example,
		// the third value is at offset 16.
		int longSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(long));
		IntPtr texts;
		SignatureHelpers.ScanLayout layout = new SignatureHelpers.ScanLayout(System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)), System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)));
		int kind = layout.ReadItemSize(header);
		IntPtr doubles;
		switch (kind)
		{
		case 63:
			// Kind 63 is a query rather than a notification. The lexer position is written back
			// into the single Int64 output slot.
			if (!layout.MatchesSingleValue(output, outputTypes, NativeArray.Int64) || headerTypes.Length != 2)
			{
				return -2147024809;
			}
			NativeInterop.WriteInt64At(output, lexer.GetPosition());
			break;
		case 64:
			// Kind 64 requires exactly three Int32 output slots. The current object is written as
			// first, second and kind at offsets 0, ItemPadding and 2 * ItemPadding.
			if (output == IntPtr.Zero || outputTypes == null || outputTypes.Length != 3 || outputTypes[0] != NativeArray.Int32 || outputTypes[1] != NativeArray.Int32 || outputTypes[2] != NativeArray.Int32 || headerTypes.Length != 2)
			{
				return -2147024809;
			}
			PdfLexerBase.ObjectKind objectKind;
			if (!lexer.TryReadObject(out int first, out int second, out objectKind))
			{
				// The code -2147418113 is E_UNEXPECTED. It reports that the lexer has no current
				// object, as opposed to a bad argument.
				return -2147418113;
			}
			NativeInterop.WriteInt32At(output, first);
			NativeInterop.WriteInt32At(output, layout.ItemPadding, second);
			NativeInterop.WriteInt32At(output, 2 * layout.ItemPadding, (int) objectKind);
			break;
		case 0:
			// Each MatchesIntSequence pattern gives the record counts the header must declare for
			// this kind. Kinds that share a pattern have the same layout.
			if (!layout.MatchesHeader(headerTypes, outputTypes) || !layout.MatchesIntSequence(header, 4, 0, 0, 0, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			// The header can pass its count checks and still carry a null record pointer, so each
			// record is null-checked again before it is read.
			if (values == IntPtr.Zero)
			{
				return -2147024809;
			}
			// The fourth 64-bit value is treated as a flag, where any non-zero value means true.
			lexer.OnSampleData((ulong) NativeInterop.ReadInt64At(values), (int) NativeInterop.ReadInt64At(values, longSize), (int) NativeInterop.ReadInt64At(values, 2 * longSize), NativeInterop.ReadInt64At(values, 3 * longSize) != 0);
			break;
		case 1:
			if (!layout.TryGetRecords(headerTypes, outputTypes, header, out values, out pointers))
			{
				return -2147024809;
			}
			lexer.OnStreamObject(NativeInterop.ReadIntPtrAt(pointers), (ulong) NativeInterop.ReadInt64At(values));
			break;
		case 2:
			if (!layout.TryGetRecords(headerTypes, outputTypes, header, out values, out pointers))
			{
				return -2147024809;
			}
			lexer.OnStreamEnd(NativeInterop.ReadIntPtrAt(pointers), (ulong) NativeInterop.ReadInt64At(values));
			break;
		case 3:
			if (!layout.MatchesHeader(headerTypes, outputTypes) || !layout.MatchesIntSequence(header, 0, 0, 0, 1, 0))
			{
				return -2147024809;
			}
			pointers = layout.GetRecordAt4(header);
			if (pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnResourceRef(NativeInterop.ReadIntPtrAt(pointers));
			break;
		case 4:
			// Kinds whose header match takes the output and NativeArray.Int64 read a resource or
			// atom through the output slot. The trailing 1 passed to ReadAtom and ReadResource is
			// used with that slot.
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 2, 0, 0, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnDictionaryBegin((ulong) NativeInterop.ReadInt64At(values), (DictAtom) layout.ReadAtom(pointers, output, 1), NativeInterop.ReadInt64At(values, longSize) != 0);
			break;
		case 5:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 2, 0, 0, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnFontBegin((ulong) NativeInterop.ReadInt64At(values), (StreamObject) layout.ReadResource(pointers, lexer.GetContext(), output, 1), NativeInterop.ReadInt64At(values, longSize) != 0);
			break;
		case 6:
			if (!layout.MatchesHeader(headerTypes, outputTypes) || !layout.MatchesIntSequence(header, 0, 0, 0, 2, 0))
			{
				return -2147024809;
			}
			pointers = layout.GetRecordAt4(header);
			if (pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			// The second pointer is read one ItemSize after the first, so pointer records are
			// packed at pointer width.
			lexer.OnPairRef(NativeInterop.ReadIntPtrAt(pointers), NativeInterop.ReadIntPtrAt(pointers, layout.ItemSize));
			break;
		case 7:
			if (!layout.MatchesHeader(headerTypes, outputTypes) || !layout.MatchesIntSequence(header, 3, 0, 0, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnStreamData(NativeInterop.ReadIntPtrAt(pointers), (ulong) NativeInterop.ReadInt64At(values), (int) NativeInterop.ReadInt64At(values, longSize), (int) NativeInterop.ReadInt64At(values, longSize * 2));
			break;
		case 8:
			if (!layout.MatchesHeader(headerTypes, outputTypes) || !layout.MatchesIntSequence(header, 3, 0, 0, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnNumbers((int) NativeInterop.ReadInt64At(values), (int) NativeInterop.ReadInt64At(values, longSize), NativeInterop.ReadIntPtrAt(pointers), (ulong) NativeInterop.ReadInt64At(values, longSize * 2));
			break;
		case 9:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 3, 0, 0, 2, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnIndexedDictionary((int) NativeInterop.ReadInt64At(values), (int) NativeInterop.ReadInt64At(values, longSize), (DictAtom) layout.ReadAtom(pointers, output, 1), NativeInterop.ReadIntPtrAt(pointers, layout.ItemSize), (ulong) NativeInterop.ReadInt64At(values, longSize * 2));
			break;
		case 10:
			if (!layout.MatchesHeader(headerTypes, outputTypes) || !layout.MatchesIntSequence(header, 6, 0, 0, 0, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			if (values == IntPtr.Zero)
			{
				return -2147024809;
			}
			// Six 64-bit values are read in the order error kind, two ints, object kind, position
			// and a raw long. This order must match pattern 6 checked above.
			lexer.OnParseError((PdfLexerBase.ParseErrorKind) NativeInterop.ReadInt64At(values), (int) NativeInterop.ReadInt64At(values, longSize), (int) NativeInterop.ReadInt64At(values, longSize * 2), (PdfLexerBase.ObjectKind) NativeInterop.ReadInt64At(values, longSize * 3), (ulong) NativeInterop.ReadInt64At(values, longSize * 4), NativeInterop.ReadInt64At(values, longSize * 5));
			break;
		case 11:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 2, 0, 0, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnObjectRange(layout.ReadResource(pointers, lexer.GetContext(), output, 1), (ulong) NativeInterop.ReadInt64At(values), (ulong) NativeInterop.ReadInt64At(values, longSize));
			break;
		case 12:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 1, 0, 1, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			texts = layout.GetRecordAt3(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero || texts == IntPtr.Zero)
			{
				return -2147024809;
			}
			// Kinds 12 to 15 all call the OnOperator overloads. They differ only in the extra
			// argument: nothing, a second string, an int, or a double.
			lexer.OnOperator(layout.ReadResource(pointers, lexer.GetContext(), output, 1), (PdfObjectKind) NativeInterop.ReadInt64At(values), NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(texts)));
			break;
		case 13:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 1, 0, 2, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			texts = layout.GetRecordAt3(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero || texts == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnOperator(layout.ReadResource(pointers, lexer.GetContext(), output, 1), (PdfObjectKind) NativeInterop.ReadInt64At(values), NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(texts)), NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(texts, layout.ItemSize)));
			break;
		case 14:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 2, 0, 1, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			texts = layout.GetRecordAt3(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero || texts == IntPtr.Zero)
			{
				return -2147024809;
			}
			lexer.OnOperator(layout.ReadResource(pointers, lexer.GetContext(), output, 1), (PdfObjectKind) NativeInterop.ReadInt64At(values), NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(texts)), (int) NativeInterop.ReadInt64At(values, longSize));
			break;
		case 15:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 1, 1, 1, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			texts = layout.GetRecordAt3(header);
			doubles = layout.GetRecordAt2(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero || texts == IntPtr.Zero || doubles == IntPtr.Zero)
			{
				return -2147024809;
			}
			// The double travels as raw 64-bit bits and is reinterpreted here, not converted
			// numerically.
			lexer.OnOperator(layout.ReadResource(pointers, lexer.GetContext(), output, 1), (PdfObjectKind) NativeInterop.ReadInt64At(values), NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(texts)), BitConverter.Int64BitsToDouble(NativeInterop.ReadInt64At(doubles)));
			break;
		case 16:
			if (!layout.MatchesHeader(headerTypes, output, outputTypes, NativeArray.Int64) || !layout.MatchesIntSequence(header, 3, 0, 1, 1, 0))
			{
				return -2147024809;
			}
			values = layout.GetRecordAt1(header);
			pointers = layout.GetRecordAt4(header);
			texts = layout.GetRecordAt3(header);
			if (values == IntPtr.Zero || pointers == IntPtr.Zero || texts == IntPtr.Zero)
			{
				return -2147024809;
			}
			// Kind 16 carries three values: the object kind, and the two ints taken from slots 1
			// and 2.
			lexer.OnOperatorInvoked(layout.ReadResource(pointers, lexer.GetContext(), output, 1), (PdfObjectKind) NativeInterop.ReadInt64At(values), NativeInterop.ReadUnicodeString(NativeInterop.ReadIntPtrAt(texts)), (int) NativeInterop.ReadInt64At(values, longSize), (int) NativeInterop.ReadInt64At(values, longSize * 2));
			break;
		default:
			return -2147024809;
		}
		return 0;
	}
}
internal sealed class CharComparer: PrimitiveComparer<char>
{
	public CharComparer()
	{
	}
	public override int Compare(char left, char right)
	{
		// Subtracting chars cannot overflow int, because both values lie between 0 and 65535.
		return left - right;
	}
	public override int Difference(char left, char right)
	{
		return left - right;
	}
	public override int CompareValues(char left, char right)
	{
		return left - right;
	}
	public override char Offset(char value, int offset)
	{
		return (char) (value + offset);
	}
}
[StructLayout(LayoutKind.Auto)]
internal struct NativeHandle6: IStateCommittable, IValidatable
{
	private NativeThingHandle handle;
	internal NativeHandle6(NativeThingHandle handle)
	{
		this.handle = handle;
	}
	public bool IsSatisfied()
	{
		return this.handle.IsSatisfied();
	}
	public NativeThingHandle GetHandle()
	{
		return this.handle;
	}
	public override bool Equals(object obj)
	{
		// Two values are equal only when they wrap the same handle. Hash codes come from the
		// handle to match.
		return obj is NativeHandle6 && this == (NativeHandle6) obj;
	}
	public override int GetHashCode()
	{
		return this.handle.GetHashCode();
	}
	public static bool operator ==(NativeHandle6 left, NativeHandle6 right)
	{
		return left.handle == right.handle;
	}
	public static bool operator !=(NativeHandle6 left, NativeHandle6 right)
	{
		return left.handle != right.handle;
	}
	public void Commit()
	{
		this.handle.Commit();
	}
	public int GetCursorPosition()
	{
		return this.handle.GetId();
	}
	public int GetLength()
	{
		return this.handle.GetGeneration();
	}
	internal int GetIntAt(int key, int index)
	{
		return this.handle.GetPropInt32(key, index);
	}
	internal void SetIntAt(int key, int index, int value)
	{
		this.handle.SetPropInt32(key, index, value);
	}
	internal bool GetBoolAt(int key, int index)
	{
		return this.handle.HasProp(key, index);
	}
	internal void SetBoolAt(int key, int index, bool value)
	{
		this.handle.SetPropBool(key, index, value);
	}
	internal string GetStringAt(int key, int index)
	{
		return this.handle.GetPropString(key, index);
	}
	internal void SetStringAt(int key, int index, string value)
	{
		this.handle.SetPropString(key, index, value);
	}
	public int GetIntSetting()
	{
		return this.handle.GetPropInt32(LookupKeys3.LookupKey061, 0);
	}
	public bool GetBoolSetting()
	{
		return this.handle.HasProp(LookupKeys3.LookupKey062, 0);
	}
	public int GetIntOption()
	{
		return this.handle.GetPropInt32(LookupKeys3.LookupKey076, 0);
	}
	public byte[] GetBytesSetting()
	{
		return ImageGlueHelpers2.ReadNativeBytes(this.handle, LookupKeys3.LookupKey077, 0, null, 0, null);
	}
	public byte[] GetBytesValue()
	{
		return ImageGlueHelpers2.ReadNativeBytes(this.handle, LookupKeys3.LookupKey063, 0, null, 0, null);
	}
	public void CopyFrom(NativeHandle6 other)
	{
		this.handle.CopyFrom(other.handle);
	}
	public void SetBytes(byte[] data)
	{
		// A null array is passed on with a count of 0 rather than throwing here.
		this.SetBytes(data, 0, data == null ? 0 : data.Length);
	}
	public void SetBytes(byte[] data, int offset, int count)
	{
		ImageGlueHelpers2.WriteBufferSegment(this.handle, LookupKeys3.LookupKey063, 0, data, offset, count);
	}
	public void SetBytes(IntPtr data, int length)
	{
		ImageGlueHelpers2.WriteBufferPointer(this.handle, LookupKeys3.LookupKey063, 0, data, length);
	}
	public void SetSecondaryBytes(byte[] data)
	{
		this.SetSecondaryBytes(data, 0, data == null ? 0 : data.Length);
	}
	public void SetSecondaryBytes(byte[] data, int offset, int count)
	{
		ImageGlueHelpers2.WriteBufferSegment(this.handle, LookupKeys3.LookupKey064, 0, data, offset, count);
	}
	public void SetSecondaryBytes(IntPtr data, int length)
	{
		ImageGlueHelpers2.WriteBufferPointer(this.handle, LookupKeys3.LookupKey064, 0, data, length);
	}
	/// <summary>
	/// Buffer layout: first an int holding the number of lengths, then one pair per entry of entry
	/// value and length, then the name bytes. For example, 2 entries on a 4-byte int give a 20-byte
	/// header before the names.
	/// </summary>
	public void SetStringList(ref byte[] buffer, global::System.Collections.Generic.IList<string> names, global::System.Collections.Generic.IList<int> lengths, global::System.Collections.Generic.IList<int> entries)
	{
		int entryIndex, totalLength;
		IntPtr address;
		int intSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(int));
		int position, countIndex, nameIndex, charIndex, nextName, nextLength;
		int nameCount = names == null ? 0 : names.Count;
		string name;
		int lengthCount = lengths == null ? 0 : lengths.Count;
		// The header size depends only on entries.Count, so entries must not be null.
		position = (1 + entries.Count * 2) * intSize;
		totalLength = position;
		for (countIndex = 0; countIndex < nameCount; countIndex++)
		{
			// Each name is given one byte per char. Chars above 255 lose their high byte in the
			// narrowing cast below.
			totalLength += names[countIndex].Length;
		}
		// A caller buffer that is already large enough is reused, and only a shorter or missing
		// one is replaced.
		if (buffer == null || buffer.Length < totalLength)
		{
			buffer = new byte[totalLength];
		}
		for (nameIndex = 0; nameIndex < nameCount; nameIndex++)
		{
			name = names[nameIndex];
			for (charIndex = 0; charIndex < name.Length; charIndex++)
			{
				buffer[position] = (byte) name[charIndex];
				position++;
			}
		}
		string current;
		System.Runtime.InteropServices.GCHandle pinned;
		pinned = default(System.Runtime.InteropServices.GCHandle);
		try
		{
			// The buffer is pinned so its address stays fixed while native code reads it. The
			// finally block frees the handle even if a write throws.
			pinned = NativeInterop.AllocGCHandle(buffer, System.Runtime.InteropServices.GCHandleType.Pinned);
			address = NativeInterop.GetPinnedObjectAddress(ref pinned);
			NativeInterop.WriteInt32At(address, lengthCount);
			nextName = 0;
			nextLength = 0;
			for (entryIndex = 0; entryIndex < entries.Count; entryIndex++)
			{
				NativeInterop.WriteInt32At(address, (1 + entryIndex * 2) * intSize, entries[entryIndex]);
				// An entry value of 0 or more takes its length from the next name. A negative
				// value takes the next item from lengths instead. The counts of names and lengths
				// must cover every entry of each sign.
				if (entries[entryIndex] >= 0)
				{
					current = names[nextName];
					NativeInterop.WriteInt32At(address, (1 + entryIndex * 2 + 1) * intSize, current.Length);
					nextName++;
				}
				else
				{
					NativeInterop.WriteInt32At(address, (1 + entryIndex * 2 + 1) * intSize, lengths[nextLength]);
					nextLength++;
				}
			}
			ImageGlueHelpers2.WriteBufferPointer(this.handle, LookupKeys3.LookupKey065, entries.Count, address, totalLength);
		}
		finally
		{
			if (pinned.IsAllocated)
			{
				NativeInterop.FreeGCHandle(ref pinned);
			}
		}
	}
	public void SetLowerBound(int value)
	{
		// Negative values are clamped to 0.
		this.handle.SetPropInt32(LookupKeys3.LookupKey066, 0, Math.Max(0, value));
	}
	public void SetBytesAt(int index, byte[] data)
	{
		this.SetBytesAt(index, data, 0, data == null ? 0 : data.Length);
	}
	public void SetBytesAt(int index, byte[] data, int offset, int count)
	{
		ImageGlueHelpers2.WriteBufferSegment(this.handle, LookupKeys3.LookupKey067, index, data, offset, count);
	}
	public void SetBytesAt(int index, IntPtr data, int length)
	{
		ImageGlueHelpers2.WriteBufferPointer(this.handle, LookupKeys3.LookupKey067, index, data, length);
	}
	public void GetBytesRange(int index, byte[] data, int offset, int count)
	{
		ImageGlueHelpers2.ReadNativeBytes(this.handle, LookupKeys3.LookupKey063, 0, data, offset, count);
	}
	public string GetString()
	{
		return this.handle.GetPropString(LookupKeys3.LookupKey063, 0);
	}
	public void Reset()
	{
		// The call reads the property and discards the result, so any effect of this method comes
		// from the read itself.
		this.handle.GetPropInt32(LookupKeys3.LookupKey068, 0);
	}
	public bool TrySetFlag(bool value, int flag)
	{
		return this.handle.TrySetFlag(value, flag);
	}
	public bool SetFirstFlag(bool value)
	{
		// The flag value chooses index 1 or 0 under the key. The result is whether that property
		// exists.
		return this.handle.HasProp(LookupKeys3.LookupKey071, value ? 1 : 0);
	}
	public bool SetSecondFlag(bool value)
	{
		return this.handle.HasProp(LookupKeys3.LookupKey072, value ? 1 : 0);
	}
	public bool SetThirdFlag(bool value)
	{
		return this.handle.HasProp(LookupKeys3.LookupKey073, value ? 1 : 0);
	}
	public bool GetFlag()
	{
		return this.handle.HasProp(LookupKeys3.LookupKey074, 0);
	}
	public void ClearState()
	{
		this.handle.GetPropInt32(LookupKeys3.LookupKey075, 0);
	}
	public void SetString(string value)
	{
		this.handle.SetPropString(LookupKeys3.LookupKey063, 0, value);
	}
}
[StructLayout(LayoutKind.Auto)]
internal partial struct ResourceEntry
{
	public FontResource font;
	public OperationQueue resource;
	public int firstChild;
	public global::System.Collections.Generic.List<int> childIndices;
	public int objectNumber;
	public string label;
	public DictAtom resources;
	public FontFlags contentSource;
	public ResourceEntry(FontResource font, OperationQueue resource, int firstChild, int objectNumber, string label, DictAtom resources, FontFlags contentSource): this()
	{
		this.font = font;
		this.resource = resource;
		this.firstChild = firstChild;
		this.childIndices = null;
		this.objectNumber = objectNumber;
		this.label = label;
		this.resources = resources;
		this.contentSource = contentSource;
	}
	public ContentStreamParserBase OpenContent(ActionResolver resolver, global::System.Func<bool?, IndirectObject, NativeBuffer, NativeBuffer> load)
	{
		// A null buffer means no content. The resolver is told about the source, and null is
		// returned instead of a parser.
		NativeBuffer buffer = load(false, this.resource.Source, null);
		if (buffer == null)
		{
			resolver.OnBeginContent(this.resource.Source);
			return null;
		}
		ResourceEntry.ResourceStream stream = new ResourceEntry.ResourceStream(this.resource, buffer.Address, buffer.Length);
		stream.SetListener(resolver);
		return stream;
	}
	public ResolverBase CreateRenderer(ResolverBase.AtomResolveDelegate resolve)
	{
		ChainedResolver chained = null;
		switch (this.font.ValueType)
		{
		case PdfObjectKind.ContentStream:
		case PdfObjectKind.FormXObject:
		case PdfObjectKind.Type3GlyphDescription:
		case PdfObjectKind.AlphaTransparencyGroupXObject:
		case PdfObjectKind.LuminosityTransparencyGroupXObject:
			// A chained resolver is built only when there are resources. A plain content stream
			// returns it directly and never goes through CreateResolver.
			if (this.resources != null && this.resources.Count > 0)
			{
				chained = new ChainedResolver(resolve, this.resources, this.objectNumber, this.label, null);
				if (this.font.ValueType == PdfObjectKind.ContentStream)
				{
					return chained;
				}
			}
			// Other stream kinds build a resolver over the source, chained to the resources if
			// there are any. If none can be built, a NullGlyphCache is used instead.
			ResolverBase renderer = this.font.ValueType == PdfObjectKind.ContentStream ? null : ResolverBase.CreateResolver(resolve, this.resource.Source, chained);
			if (renderer == null)
			{
				renderer = new NullGlyphCache(resolve, this.resource.Source.ObjectId);
			}
			return renderer;
		case PdfObjectKind.TilingPattern:
			return ResolverBase.CreateResolver(resolve, this.resource.Source, null) ?? new NullGlyphCache(resolve, this.resource.Source.ObjectId);
		default:
			// An object number of 0 is taken to mean unset, and the source's object id is used in
			// its place.
			return new NullGlyphCache(resolve, this.objectNumber != 0 ? this.objectNumber : this.resource.Source.ObjectId);
		}
	}
	public bool TryAddChild(int index)
	{
		// The first child is stored inline. childIndices is used only as the list of extra
		// children, and starts as null.
		return ColorEntry.AddId(ref this.firstChild, ref this.childIndices, index);
	}
	internal sealed class ItemMatcher
	{
		private ResourceEntry entry;
		public ItemMatcher(ref ResourceEntry entry)
		{
			// The entry is a struct copied in here. Later changes to the caller's entry are not
			// seen.
			this.entry = entry;
		}
		public bool IsSameAs(ResourceEntry other)
		{
			// Matching is by font identity, by the same source, and by equal resource atoms.
			// IsSameTarget below drops the resource check.
			return object.ReferenceEquals(this.entry.font, other.font) && IndirectObject.AreSame(this.entry.resource.Source, other.resource.Source) && global::WebAlvetor.IG.Atoms.Atom.AreEqual(this.entry.resources, other.resources);
		}
		public bool IsSameTarget(ResourceEntry other)
		{
			return object.ReferenceEquals(this.entry.font, other.font) && IndirectObject.AreSame(this.entry.resource.Source, other.resource.Source);
		}
	}
	internal sealed class ResourceStream: PdfContentParser, IOptionsProvider
	{
		private OperationQueue queue;
		public ResourceStream(OperationQueue queue, IntPtr data, uint length): base(queue.Source, data, length)
		{
			this.queue = queue;
		}
		public OperationQueue GetOptions()
		{
			return this.queue;
		}
	}
}
