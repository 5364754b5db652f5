/*
 * Holds a text-based grid settings element whose scalar values live in keyed int and double slots
 * and whose three children sit in fields. It is valid only when the base accepts the context and
 * its stream is a ContentStream, and InitializeFrom wraps the source in a new ContentStream for
 * that check. LookupFlags consults the base, then the inner element group, then its own keys.
 * WriteTo emits base content, the inner group and eight keyed entries in a fixed order, and Reset
 * drops the child references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class GridSettingsElement : TextElement2 {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement Frame;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected BorderElement Legend;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Values;

	/// <summary>
	/// Starts sparse; the copying constructor keeps that under InitMode.Default, and only Dense
	/// turns it off.
	/// </summary>
	public GridSettingsElement() {
		SetSparse(true);
	}

	public GridSettingsElement(Atom owner, ParseContext data) : this() {
		if (!IsValidFor(owner, data)) {
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public GridSettingsElement(ParseContext data) : this() {
		if (!IsValidFor(data)) {
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public GridSettingsElement(Element element, InitMode mode = InitMode.Default) : this() {
		if (mode == InitMode.Sparse) {
			SetSparse(true);
		}
		if (mode == InitMode.Dense) {
			SetSparse(false);
		}
		InitializeFrom(element.GetContext());
	}

	/// <exclude/>
	protected override void InitializeFrom(ParseContext data) {
		// Validates a fresh ContentStream built over data.Source through the single-argument
		// IsValidFor.
		IsValidFor(new ContentStream(data.Source));
	}

	/// <exclude/>
	public override bool IsValidFor(Atom owner, ParseContext data) {
		// The && short-circuits, so the stream type is checked only after the base accepts owner
		// and data.
		return base.IsValidFor(owner, data) && GetStream() is ContentStream;
	}

	/// <exclude/>
	internal override void ListSerializedNames(List<string> names) {
		base.ListSerializedNames(names);
		names.AddRange(new string[] { StringTable.Get(1990483638), StringTable.Get(1990472786), StringTable.Get(1990472802), StringTable.Get(1990524546), StringTable.Get(1990506453), StringTable.Get(1990506457), StringTable.Get(1990524530) });
	}

	/// <exclude/>
	public override ElementFlags LookupFlags(string name) {
		// Order matters: a flag from the base or from the inner group returns first, so a name
		// known there is never tested against this class's keys.
		var result = base.LookupFlags(name);
		if (result != ElementFlags.None) return result;
		var inner = GetInnerElement();
		if (inner != null) {
			result = inner.GetFlagsForName(name);
			if (result != ElementFlags.None) return result;
		}
		if (name != null) {
			// Switching on length and then on first character limits each name to at most one
			// string comparison; a five-character name starting with 'Y', for example, is compared
			// with a single key, and a name of any unlisted length stays None.
			switch (name.Length) {
				case 9:
					switch (name[0]) {
						case 'P':
							if (name == StringTable.Get(1990472786)) {
								result = ElementFlags.Supported;
							}
							break;
						case 'R':
							if (name == StringTable.Get(1990524530)) {
								result = ElementFlags.Supported;
							}
							break;
					}
					break;
				case 5:
					switch (name[0]) {
						case 'X':
							if (name == StringTable.Get(1990506453)) {
								result = ElementFlags.Supported;
							}
							break;
						case 'Y':
							if (name == StringTable.Get(1990506457)) {
								result = ElementFlags.Supported;
							}
							break;
					}
					break;
				case 11:
					if (name == StringTable.Get(1990483638)) {
						result = ElementFlags.Supported;
					}
					break;
				case 10:
					if (name == StringTable.Get(1990472802)) {
						result = ElementFlags.Supported;
					}
					break;
				case 4:
					if (name == StringTable.Get(1990524546)) {
						result = ElementFlags.Supported;
					}
					break;
				case 6:
					if (name == StringTable.Get(1990517117)) {
						result = ElementFlags.Supported;
					}
					break;
			}
		}
		return result;
	}

	/// <exclude/>
	public override void WriteTo(ElementWriter w) {
		try {
			if (!w.BeginEntry(this)) {
				return;
			}
			base.WriteTo(w);
			SetWriter(w);
			var inner = GetInnerElement();
			if (inner != null) inner.WriteTo(w);
			// A missing inner group is written as an explicit null.
			if (inner == null) w.WriteNull();
			w.BeginEntry(StringTable.Get(1990483638));
			int? code = GetCode();
			if (!code.HasValue) w.WriteNull();
			// A null code writes null and a code of 1 writes nothing, so only other codes appear
			// as text; 3, for example, is written as "3".
			if (code.HasValue && code.GetValueOrDefault() != 1) w.WriteValue(code.ToString());
			w.BeginEntry(StringTable.Get(1990472786));
			if (!GetLevel().HasValue) w.WriteNull();
			w.BeginEntry(StringTable.Get(1990472802));
			if (!GetRank().HasValue) w.WriteNull();
			w.BeginEntry(StringTable.Get(1990524546));
			RectangleElement frame = GetFrame();
			if (frame == null) w.WriteNull();
			if (frame != null) frame.WriteTo(w);
			w.BeginEntry(StringTable.Get(1990506453));
			if (!GetWeight().HasValue) w.WriteNull();
			w.BeginEntry(StringTable.Get(1990506457));
			double? threshold = GetThreshold();
			if (!threshold.HasValue) w.WriteNull();
			// The comparison is lifted, so a null threshold makes it false, and only values at or
			// below zero are written here: -0.5 is written, 2.0 is not.
			if (threshold <= 0d) w.WriteValue(threshold.ToString());
			w.BeginEntry(StringTable.Get(1990524530));
			BorderElement legend = GetLegend();
			if (legend == null) w.WriteNull();
			if (legend != null) legend.WriteTo(w);
			w.BeginEntry(StringTable.Get(1990517117));
			IList<double> values = GetValues();
			if (values != null) {
				int count = values.Count;
				// A list whose length is not six is reported but still read in full; four items,
				// for example, report (6, 4) and then read indices 0 to 3.
				if (count != 6) w.ReportCountMismatch(6, count);
				try {
					// The Values element holds this writer only while its items are read, and
					// finally detaches it even if reading an item throws.
					Values.SetWriter(GetWriter());
					for (int i = 0; i < count; i++) {
						_ = values[i];
					}
				}
				finally {
					Values.SetWriter(null);
				}
			}
			return;
		}
		catch (Exception ex) {
			w.ReportError(this, ex);
			return;
		}
		finally {
			SetWriter(null);
			w.EndEntry(this);
		}
	}

	public ElementGroup6 GetInnerElement() {
		return GetElementGroup();
	}

	public int? GetCode() {
		return GetInt(StringTable.Get(1990483638));
	}

	public void SetCode(int? value) {
		SetInt(StringTable.Get(1990483638), value);
	}

	public int? GetLevel() {
		return GetInt(StringTable.Get(1990472786));
	}

	public void SetLevel(int? value) {
		SetInt(StringTable.Get(1990472786), value);
	}

	public int? GetRank() {
		return GetInt(StringTable.Get(1990472802));
	}

	public void SetRank(int? value) {
		SetInt(StringTable.Get(1990472802), value);
	}

	public double? GetWeight() {
		return GetDouble(StringTable.Get(1990506453));
	}

	public void SetWeight(double? value) {
		SetDouble(StringTable.Get(1990506453), value);
	}

	public double? GetThreshold() {
		return GetDouble(StringTable.Get(1990506457));
	}

	public void SetThreshold(double? value) {
		SetDouble(StringTable.Get(1990506457), value);
	}

	/// <exclude/>
	public override void Reset() {
		// The base reset runs first, then the three child references are dropped.
		base.Reset();
		Frame = null;
		Legend = null;
		Values = null;
	}
}
