/*
 * Wraps a metadata element whose keys hold numeric arrays, scalars, names, flags and a style
 * child. CollectKeys lists eleven keys after the base keys, and GetKeyKind marks a wider set of
 * keys Optional by switching first on key length. Accept visits the keys in a fixed order. It
 * signals BeginBlock for several keys when their value is absent, and checks the ratio array for
 * length 3 and values within 0 to 1. Most other values are read without being reported.
 * ResetElements drops every cached child field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

internal sealed partial class DataSeriesElement : MetadataElement {
	/// <summary>
	/// Each cached array child is set as the visitor's context only while its entries are being
	/// read in Accept, and is nulled by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> values;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> weights;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> offsets;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> minBounds;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> maxBounds;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ticks;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> intervals;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> sizes;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ratios;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TextElement6 styleBlock;

	public DataSeriesElement() { }
	/// <summary>
	/// These constructors throw ArgumentException when Initialize rejects the atom or object.
	/// </summary>
	public DataSeriesElement(Atom atom, IndirectObject obj) : this() {
		if (!Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	
	public DataSeriesElement(IndirectObject obj) : this() {
		if (!Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	
	/// <summary>
	/// Owned and Borrowed set ownership; other modes keep the default. The parent only supplies the
	/// document to attach to.
	/// </summary>
	public DataSeriesElement(Element parent, CreateMode mode = default) : this() {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Borrowed) {
			SetOwnsAtom(false);
		}
		AttachDocument(parent.GetDocument());
	}

	/// <summary>
	/// Base keys come first, then eleven keys are appended. AddRange does not remove duplicates, so
	/// a key the base already listed appears twice.
	/// </summary>
	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42070976), ManifestStrings.ResolveString(-42009505), ManifestStrings.ResolveString(-42009427), ManifestStrings.ResolveString(-42011921), ManifestStrings.ResolveString(-42011932), ManifestStrings.ResolveString(-42070712), ManifestStrings.ResolveString(-42009421), ManifestStrings.ResolveString(-42009464), ManifestStrings.ResolveString(-42073366), ManifestStrings.ResolveString(-42070981), });
	}

	/// <summary>
	/// A non-default base kind is returned unchanged. Otherwise only keys of length 1, 2, 4 or 7
	/// can become Optional, and any other length, or a null key, keeps the default.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		var kind = base.GetKeyKind(key);
		if (kind != default) {
			return kind;
		}
		if (key != null) {
			var length = key.Length;
			switch (length) {
				case 1: {
					// For example, "V" has length 1 and matches here, so it is Optional, while "X"
					// falls through and keeps the default.
					switch (key[0]) {
						case 'C':
						case 'P':
						case 'R':
						case 'S':
						case 'U':
						case 'V': {
							kind = ElementFlags.Optional;
							break;
						}
					}
					break;
				}
				case 2: {
					// Thirteen two-character candidates are compared by string equality; no other
					// check applies at this length.
					if (key == ManifestStrings.ResolveString(-42070976)
						|| key == ManifestStrings.ResolveString(-42070712)
						|| key == ManifestStrings.ResolveString(-42009505)
						|| key == ManifestStrings.ResolveString(-42009427)
						|| key == ManifestStrings.ResolveString(-42009442)
						|| key == ManifestStrings.ResolveString(-42011921)
						|| key == ManifestStrings.ResolveString(-42011932)
						|| key == ManifestStrings.ResolveString(-42009421)
						|| key == ManifestStrings.ResolveString(-42009464)
						|| key == ManifestStrings.ResolveString(-42011907)
						|| key == ManifestStrings.ResolveString(-42009449)
						|| key == ManifestStrings.ResolveString(-42009364)
						|| key == ManifestStrings.ResolveString(-42060123)) {
						kind = ElementFlags.Optional;
					}
					break;
				}
				case 4: {
					if (key == ManifestStrings.ResolveString(-42045466)) {
						kind = ElementFlags.Optional;
					}
					break;
				}
				case 7: {
					if (key == ManifestStrings.ResolveString(-42070989)) {
						kind = ElementFlags.Optional;
					}
					break;
				}
			}
		}
		return kind;
	}
	/// <summary>
	/// BeginElement returning false still reaches the finally block, so EndElement always pairs
	/// with BeginElement. Exceptions are handed to ReportError rather than rethrown.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string? caption;
			string? label;
			label = GetLabel();
			// The label is reported unless it is null or equals one fixed string.
			if (label != null && label != ManifestStrings.ResolveString(-42009358)) {
				visitor.ProcessOperator(label);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			caption = GetCaption();
			// An absent caption signals BeginBlock; a present one is reported unless it equals a
			// fixed string.
			if (caption == null) {
				visitor.BeginBlock();
			}
			if (caption != null && caption != ManifestStrings.ResolveString(-42011958)) {
				visitor.ProcessOperator(caption);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070976));
			IList<double>? valueList;
			valueList = GetValues();
			// The same pattern applies to values, weights, offsets, ticks and intervals:
			// BeginBlock when absent, otherwise each element is read without being reported.
			if (valueList == null) {
				visitor.BeginBlock();
			}
			if (valueList != null) {
				var count = valueList.Count;
				try {
					// The array's visitor is set for the duration of the reads and cleared in
					// finally, even if reading an element throws.
					values.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = valueList[i];
						_ = item;
					}
				} finally {
					values.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009505));
			IList<double>? weightList;
			weightList = GetWeights();
			if (weightList == null) {
				visitor.BeginBlock();
			}
			if (weightList != null) {
				var count = weightList.Count;
				try {
					weights.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = weightList[i];
						_ = item;
					}
				} finally {
					weights.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009427));
			IList<double>? offsetList;
			offsetList = GetOffsets();
			if (offsetList == null) {
				visitor.BeginBlock();
			}
			if (offsetList != null) {
				var count = offsetList.Count;
				try {
					offsets.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = offsetList[i];
						_ = item;
					}
				} finally {
					offsets.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009442));
			string? title;
			title = Title();
			// The title, like the later radius, angle, precision, tooltip and flags, is read under
			// its key without being reported.
			_ = title;
			visitor.BeginKey(ManifestStrings.ResolveString(-42011921));
			IList<double>? minList;
			minList = GetMinBounds();
			// Unlike the arrays above, a missing minimum or maximum bound array signals nothing.
			if (minList != null) {
				var count = minList.Count;
				try {
					minBounds.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = minList[i];
						_ = item;
					}
				} finally {
					minBounds.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42011932));
			IList<double>? maxList;
			maxList = GetMaxBounds();
			if (maxList != null) {
				var count = maxList.Count;
				try {
					maxBounds.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = maxList[i];
						_ = item;
					}
				} finally {
					maxBounds.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070712));
			IList<double>? tickList;
			tickList = GetTicks();
			if (tickList == null) {
				visitor.BeginBlock();
			}
			if (tickList != null) {
				var count = tickList.Count;
				try {
					ticks.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = tickList[i];
						_ = item;
					}
				} finally {
					ticks.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009421));
			IList<double>? intervalList;
			intervalList = GetIntervals();
			if (intervalList == null) {
				visitor.BeginBlock();
			}
			if (intervalList != null) {
				var count = intervalList.Count;
				try {
					intervals.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = intervalList[i];
						_ = item;
					}
				} finally {
					intervals.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009464));
			IList<double>? sizeList;
			sizeList = GetSizes();
			if (sizeList == null) {
				visitor.BeginBlock();
			}
			if (sizeList != null) {
				var count = sizeList.Count;
				try {
					sizes.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var item = sizeList[i];
						_ = item;
					}
				} finally {
					sizes.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42011907));
			double? radius;
			radius = Radius();
			_ = radius;
			visitor.BeginKey(ManifestStrings.ResolveString(-42009449));
			double? angle;
			angle = Angle();
			_ = angle;
			visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
			IList<double>? ratioList;
			ratioList = GetRatios();
			if (ratioList != null) {
				var count = ratioList.Count;
				// A ratio array whose length is not 3 reports the expected and actual sizes; for
				// example, 2 entries give SetSize(3, 2), and both entries are still checked.
				if (count != 3) {
					visitor.SetSize(3, count);
				}
				try {
					ratios.SetVisitor(GetVisitor());
					for (var i = 0; i < count; i++) {
						var ratio = ratioList[i];
						// Each ratio below 0 or above 1 is reported as its ToString text in the
						// current culture, for example 1.5. Exactly 0 and 1 pass, and NaN fails
						// both comparisons, so it is never reported.
						if (ratio < 0) {
							visitor.ProcessOperator(ratio.ToString());
						}
						if (ratio > 1) {
							visitor.ProcessOperator(ratio.ToString());
						}
					}
				} finally {
					ratios.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
			// An absent offset and an absent caption each signal BeginBlock; present values are
			// not reported.
			if (!Offset().HasValue) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070981));
			if (Caption() == null) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
			int? precision;
			precision = Precision();
			_ = precision;
			visitor.BeginKey(ManifestStrings.ResolveString(-42009364));
			string? tooltip;
			tooltip = Tooltip();
			_ = tooltip;
			visitor.BeginKey(ManifestStrings.ResolveString(-42060123));
			bool? visible;
			visible = Visible();
			_ = visible;
			visitor.BeginKey(ManifestStrings.ResolveString(-42055027));
			bool? enabled;
			enabled = Enabled();
			_ = enabled;
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			TextElement6? style;
			style = GetStyleBlock();
			if (style != null) {
				// When the style child has no reference, the stored visitor's EndBlock runs before
				// the child is visited.
				if (style.GetReference() == null && GetVisitor() != null) {
					GetVisitor()!.EndBlock();
				}
				style.Accept(visitor);
			}
			return;
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
			return;
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	/// <summary>
	/// Title, Caption, Tooltip and their setters go through name values. Radius, Angle, Offset,
	/// Precision, Visible and Enabled use typed nullable getters and setters on their own keys.
	/// </summary>
	public string? Title() {
		return GetNameValue(ManifestStrings.ResolveString(-42009442));
	}

	public void SetTitle(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42009442), value);
	}

	public double? Radius() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42011907));
	}

	public void SetRadius(double? value) {
		SetDoubleValue(ManifestStrings.ResolveString(-42011907), value);
	}

	public double? Angle() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42009449));
	}

	public void SetAngle(double? value) {
		SetDoubleValue(ManifestStrings.ResolveString(-42009449), value);
	}

	public double? Offset() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42073366));
	}

	public void SetOffset(double? value) {
		SetDoubleValue(ManifestStrings.ResolveString(-42073366), value);
	}

	/// <summary>
	/// Caption is declared non-nullable, yet Accept still tests its result against null.
	/// </summary>
	public string Caption() {
		return GetNameValue(ManifestStrings.ResolveString(-42070981));
	}

	public void SetCaption4(string value) {
		SetNameValue(ManifestStrings.ResolveString(-42070981), value);
	}

	public int? Precision() {
		return GetIntValue(ManifestStrings.ResolveString(-42071027));
	}

	public void SetPrecision(int? value) {
		SetIntValue(ManifestStrings.ResolveString(-42071027), value);
	}

	public string? Tooltip() {
		return GetNameValue(ManifestStrings.ResolveString(-42009364));
	}

	public void SetTooltip(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42009364), value);
	}

	public bool? Visible() {
		return GetBoolValue(ManifestStrings.ResolveString(-42060123));
	}

	public void SetVisible(bool? value) {
		SetBoolValue(ManifestStrings.ResolveString(-42060123), value);
	}

	public bool? Enabled() {
		return GetBoolValue(ManifestStrings.ResolveString(-42055027));
	}

	public void SetEnabled(bool? value) {
		SetBoolValue(ManifestStrings.ResolveString(-42055027), value);
	}

	/// <summary>
	/// After the base reset, all ten cached child fields are set to null despite their non-nullable
	/// declarations.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		values = null!;
		weights = null!;
		offsets = null!;
		minBounds = null!;
		maxBounds = null!;
		ticks = null!;
		intervals = null!;
		sizes = null!;
		ratios = null!;
		styleBlock = null!;
	}
}
