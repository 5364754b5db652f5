/*
 * Wraps a parsed atom as a link-target element that holds nine double arrays, plus string, double,
 * integer and boolean properties stored under string-table keys. The constructors either load from
 * an atom or parse context, throwing ArgumentException when loading fails, or copy another
 * element's atom. GetFlagFor marks this element's keys as known after first deferring to the base
 * class, and AddKeys publishes ten of them. Serialize walks the properties in a fixed order,
 * naming each with writer.Visit before checking it. It reports missing, miscounted or out-of-range
 * values to the writer instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class DoubleArrayElement3 : LinkTarget {
	/// <summary>
	/// Cached array elements, hidden from the debugger's variable view. ResetFields clears every
	/// one of them, and Serialize attaches the writer to each one only while its list is being
	/// read.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray3;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray4;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray5;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray6;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray7;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray8;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ValueArray9;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TextElement8 GetFirstValues;

	public DoubleArrayElement3() {
	}

	/// <summary>
	/// A false result from TryLoad becomes an ArgumentException, so a constructed instance has
	/// always loaded successfully.
	/// </summary>
	public DoubleArrayElement3(Atom atom, ParseContext context)
		: this() {
		if (!TryLoad(atom, context)) {
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	/// <summary>
	/// Same rule as the atom constructor, but TryLoad reads from the context alone.
	/// </summary>
	public DoubleArrayElement3(ParseContext context)
		: this() {
		if (!TryLoad(context)) {
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// Inline and Reference force the inline setting before copying, and Default leaves it as it
	/// is. A null source throws NullReferenceException at GetAtom.
	/// </summary>
	public DoubleArrayElement3(Element source, InitMode mode = InitMode.Default)
		: this() {
		if (mode == InitMode.Inline) {
			SetInline(true);
		}
		if (mode == InitMode.Reference) {
			SetInline(false);
		}
		InitFrom(source.GetAtom());
	}

	/// <summary>
	/// The base keys are added first, so the inherited keys come ahead of these ten.
	/// </summary>
	internal override void AddKeys(List<string> keys) {
		base.AddKeys(keys);
		keys.AddRange(new string[10] {
			StringTable.Get(1990499613), StringTable.Get(1990499694), StringTable.Get(1990487409), StringTable.Get(1990487418), StringTable.Get(1990487427), StringTable.Get(1990487444), StringTable.Get(1990499430), StringTable.Get(1990487453), StringTable.Get(1990487462), StringTable.Get(1990497220)
		});
	}

	/// <summary>
	/// A nonzero base flag wins outright. Only a zero base result is refined here, and a null key
	/// returns that zero unchanged.
	/// </summary>
	public override ElementFlags GetFlagFor(string key) {
		ElementFlags result = base.GetFlagFor(key);
		if (result != 0) {
			return result;
		}
		if (key != null) {
			// Checking the length first lets most keys be rejected by a cheap length and character
			// test before any string comparison. Keys of any length other than 1, 2, 4 or 7 keep
			// the base result.
			switch (key.Length) {
			case 2:
				// Two-character keys branch on their second character, then compare against the
				// candidate table strings. For example, a key whose second character is 'Q'
				// matches no case and stays 0.
				switch (key[1]) {
				case '1':
					if (key == StringTable.Get(1990487409) || key == StringTable.Get(1990487418) || key == StringTable.Get(1990487471)) {
						result = ElementFlags.Known;
					}
					break;
				case '2':
					if (key == StringTable.Get(1990487427) || key == StringTable.Get(1990487444) || key == StringTable.Get(1990487472)) {
						result = ElementFlags.Known;
					}
					break;
				case 'P':
					if (key == StringTable.Get(1990499694) || key == StringTable.Get(1990499430)) {
						result = ElementFlags.Known;
					}
					break;
				case 'X':
					if (key == StringTable.Get(1990487453)) {
						result = ElementFlags.Known;
					}
					break;
				case 'Y':
					if (key == StringTable.Get(1990487462)) {
						result = ElementFlags.Known;
					}
					break;
				case 'S':
					if (key == StringTable.Get(1990487481)) {
						result = ElementFlags.Known;
					}
					break;
				case 'T':
					if (key == StringTable.Get(1990487490)) {
						result = ElementFlags.Known;
					}
					break;
				case 'R':
					if (key == StringTable.Get(1990487499)) {
						result = ElementFlags.Known;
					}
					break;
				}
				break;
			case 1:
				// Any one-character key 'C', 'P', 'S' or 'V' is known with no table lookup at all.
				switch (key[0]) {
				case 'C':
				case 'P':
				case 'S':
				case 'V':
					result = ElementFlags.Known;
					break;
				}
				break;
			case 4:
				if (key == StringTable.Get(1990524616)) {
					result = ElementFlags.Known;
				}
				break;
			case 7:
				if (key == StringTable.Get(1990499613)) {
					result = ElementFlags.Known;
				}
				break;
			}
		}
		return result;
	}

	public override void Serialize(ElementWriter writer) {
		try {
			// If Visit declines, the early return still runs the finally block, so SetWriter(null)
			// and Leave are called on every path.
			if (!writer.Visit(this)) {
				return;
			}
			base.Serialize(writer);
			SetWriter(writer);
			// Each Visit call names the key whose value is checked next, so the writer can
			// attribute the reports that follow to it.
			writer.Visit(StringTable.Get(1990524616));
			string text = GetName();
			// The name is optional, but when present it must equal one fixed table string.
			if (text != StringTable.Get(1990487516) && text != null) {
				writer.ReportInvalidValue(text);
			}
			writer.Visit(StringTable.Get(1990499613));
			string text2 = GetTarget();
			// The target is required: null is reported as missing, and any non-null value other
			// than the fixed table string is reported as invalid.
			if (text2 == null) {
				writer.ReportMissing();
			}
			if (text2 != StringTable.Get(1990487532) && text2 != null) {
				writer.ReportInvalidValue(text2);
			}
			writer.Visit(StringTable.Get(1990499694));
			IList<double> list = Values1();
			if (list == null) {
				writer.ReportMissing();
			}
			if (list != null) {
				int count = list.Count;
				try {
					// The array element holds the writer only while the list is read, and the
					// finally block detaches it even if reading throws.
					ValueArray1.SetWriter(GetWriter());
					for (int i = 0; i < count; i++) {
						_ = list[i];
					}
				}
				finally {
					ValueArray1.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487409));
			IList<double> list2 = Values2();
			if (list2 == null) {
				writer.ReportMissing();
			}
			if (list2 != null) {
				int count2 = list2.Count;
				try {
					ValueArray2.SetWriter(GetWriter());
					for (int j = 0; j < count2; j++) {
						_ = list2[j];
					}
				}
				finally {
					ValueArray2.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487418));
			IList<double> list3 = Values3();
			if (list3 == null) {
				writer.ReportMissing();
			}
			if (list3 != null) {
				int count3 = list3.Count;
				try {
					ValueArray3.SetWriter(GetWriter());
					for (int k = 0; k < count3; k++) {
						_ = list3[k];
					}
				}
				finally {
					ValueArray3.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487471));
			Label();
			writer.Visit(StringTable.Get(1990487427));
			IList<double> list4 = Values4();
			if (list4 == null) {
				writer.ReportMissing();
			}
			if (list4 != null) {
				int count4 = list4.Count;
				try {
					ValueArray4.SetWriter(GetWriter());
					for (int l = 0; l < count4; l++) {
						_ = list4[l];
					}
				}
				finally {
					ValueArray4.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487444));
			IList<double> list5 = Values5();
			if (list5 == null) {
				writer.ReportMissing();
			}
			if (list5 != null) {
				int count5 = list5.Count;
				try {
					ValueArray5.SetWriter(GetWriter());
					for (int m = 0; m < count5; m++) {
						_ = list5[m];
					}
				}
				finally {
					ValueArray5.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487472));
			Tooltip();
			writer.Visit(StringTable.Get(1990499430));
			IList<double> list6 = Values6();
			if (list6 == null) {
				writer.ReportMissing();
			}
			if (list6 != null) {
				int count6 = list6.Count;
				try {
					ValueArray6.SetWriter(GetWriter());
					for (int n = 0; n < count6; n++) {
						_ = list6[n];
					}
				}
				finally {
					ValueArray6.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487453));
			IList<double> list7 = Values7();
			if (list7 == null) {
				writer.ReportMissing();
			}
			if (list7 != null) {
				int count7 = list7.Count;
				try {
					ValueArray7.SetWriter(GetWriter());
					for (int num = 0; num < count7; num++) {
						_ = list7[num];
					}
				}
				finally {
					ValueArray7.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487462));
			IList<double> list8 = Values8();
			if (list8 == null) {
				writer.ReportMissing();
			}
			if (list8 != null) {
				int count8 = list8.Count;
				try {
					ValueArray8.SetWriter(GetWriter());
					for (int num2 = 0; num2 < count8; num2++) {
						_ = list8[num2];
					}
				}
				finally {
					ValueArray8.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990487481));
			LowerBound();
			writer.Visit(StringTable.Get(1990499804));
			IList<double> list9 = Values9();
			// Unlike the earlier arrays, a null list here is not reported as missing.
			if (list9 != null) {
				int count9 = list9.Count;
				// A count mismatch is reported but does not stop the per-element checks. For
				// example, a list of 2 gives ReportWrongCount(3, 2), and both values are still
				// checked.
				if (count9 != 3) {
					writer.ReportWrongCount(3, count9);
				}
				try {
					ValueArray9.SetWriter(GetWriter());
					for (int num3 = 0; num3 < count9; num3++) {
						double num4 = list9[num3];
						// Each value must lie in the inclusive range 0 to 1. So 0.0 and 1.0 pass,
						// while -0.2 or 1.5 is reported with its ToString text.
						if (num4 < 0.0) {
							writer.ReportInvalidValue(num4.ToString());
						}
						if (num4 > 1.0) {
							writer.ReportInvalidValue(num4.ToString());
						}
					}
				}
				finally {
					ValueArray9.SetWriter(null);
				}
			}
			writer.Visit(StringTable.Get(1990497220));
			// UpperBound is required here, while LowerBound only gets visited.
			if (!UpperBound().HasValue) {
				writer.ReportMissing();
			}
			writer.Visit(StringTable.Get(1990499619));
			Order();
			writer.Visit(StringTable.Get(1990487490));
			Caption();
			writer.Visit(StringTable.Get(1990487499));
			Visible();
			writer.Visit(StringTable.Get(1990524646));
			TextElement8 content = Content();
			if (content != null) {
				// BeginChild is called only for content without a parent, and only when a writer
				// is attached to this element.
				if (content.GetParent() == null && GetWriter() != null) {
					GetWriter().BeginChild();
				}
				content.Serialize(writer);
			}
		} catch (Exception ex) {
			writer.ReportException(this, ex);
		} finally {
			SetWriter(null);
			writer.Leave(this);
		}
	}

	/// <summary>
	/// Each getter and setter pair shares one table key with the matching Visit step in Serialize.
	/// </summary>
	public string Label() {
		return GetString(StringTable.Get(1990487471));
	}

	public void SetLabel(string value) {
		SetString(StringTable.Get(1990487471), value);
	}

	public string Tooltip() {
		return GetString(StringTable.Get(1990487472));
	}

	public void SetTooltip(string value) {
		SetString(StringTable.Get(1990487472), value);
	}

	/// <summary>
	/// The nullable result tells a missing value apart from a stored one. Serialize relies on this
	/// for UpperBound.
	/// </summary>
	public double? LowerBound() {
		return GetDouble(StringTable.Get(1990487481));
	}

	public void SetLowerBound(double? value) {
		SetDouble(StringTable.Get(1990487481), value);
	}

	public double? UpperBound() {
		return GetDouble(StringTable.Get(1990497220));
	}

	public void SetUpperBound(double? value) {
		SetDouble(StringTable.Get(1990497220), value);
	}

	public int? Order() {
		return GetInt(StringTable.Get(1990499619));
	}

	public void SetOrder(int? value) {
		SetInt(StringTable.Get(1990499619), value);
	}

	public string Caption() {
		return GetString(StringTable.Get(1990487490));
	}

	public void SetCaption(string value) {
		SetString(StringTable.Get(1990487490), value);
	}

	public bool? Visible() {
		return GetBool(StringTable.Get(1990487499));
	}

	public void SetVisible(bool? value) {
		SetBool(StringTable.Get(1990487499), value);
	}

	/// <summary>
	/// Clears the cached array elements and the content field after the base reset.
	/// </summary>
	public override void ResetFields() {
		base.ResetFields();
		ValueArray1 = null;
		ValueArray2 = null;
		ValueArray3 = null;
		ValueArray4 = null;
		ValueArray5 = null;
		ValueArray6 = null;
		ValueArray7 = null;
		ValueArray8 = null;
		ValueArray9 = null;
		GetFirstValues = null;
	}
}
