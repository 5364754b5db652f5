/*
 * FontElement subclass holding a required kind, four required bounds, a stroke style, a pair of
 * modes, a list of components, a label element, a list of phases and several scalar settings.
 * Serialize writes each of these under its key. For most values it calls PropAtom only when the
 * value falls outside a checked range or set, and it reports wrong array sizes through ArraySize.
 * GetPropertyCode maps keys to flags by length and one chosen character, and one of its codes
 * depends on the current modes.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics;

#region Classes

internal sealed partial class LineStyleElement : FontElement
{
	#region Private fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> bounds;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CompositeElement3 strokeStyle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> modes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> components;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TextElement5 labelElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> phases;

	#endregion

	#region Constructors
	#region Public constructors

	/// <summary>
	/// Unlike the plain base constructor, every instance starts deep. The copy constructor's
	/// Default mode therefore keeps it deep, and only Shallow turns it off.
	/// </summary>
	public LineStyleElement() { SetDeep(true); }
	public LineStyleElement(WebAlvetor.IG.Atoms.Atom atom,ParseContext context) : this() { if (!IsSupported(atom,context)) throw new System.ArgumentException(StringTable.Get(1990498551)); }
	public LineStyleElement(ParseContext context) : this() { if (!IsSupported(context)) throw new System.ArgumentException(StringTable.Get(1990500139)); }
	public LineStyleElement(WebAlvetor.IG.Elements.Element copy,InitMode depth = InitMode.Default) : this()
	{
		if (depth == InitMode.Deep) SetDeep(true);
		if (depth == InitMode.Shallow) SetDeep(false);
		MustKeepKids(copy.GetSource());
	}
	#endregion

	#endregion

	#region Public methods

	/// <summary>
	/// The three names are appended after the base class's names.
	/// </summary>
	internal override void CollectPropertyNames(System.Collections.Generic.List<string> names) { 
		base.CollectPropertyNames(names);
		names.AddRange(new[] {
			StringTable.Get(1990499613),
			StringTable.Get(1990515611),
			StringTable.Get(1990478263),
		});
	}
	 
	public override ElementFlags GetPropertyCode(string name)
	{
		ElementFlags info = base.GetPropertyCode(name);
		if (info != 0) return info;
		// Null names skip matching and yield 0.
		if (name != null)
			{
			// Seven-character names are split by their first character, two-character names by
			// their second and three-character names by their third, so each candidate needs at
			// most one string comparison.
			switch (name.Length)
			{
				case 7:
					switch (name[0])
					{
						case 'M':
							if (name == StringTable.Get(1990481838)) info = ElementFlags.Optional;
							break;
						case 'S':
							if (name == StringTable.Get(1990499613)) info = ElementFlags.Standard;
							break;
					}
					break;
				case 2:
					switch (name[1])
					{
						case 'C':
							if (name == StringTable.Get(1990497674)) info = ElementFlags.Color;
							break;
						case 'E':
							// This key's flags are not fixed: they merge the Color flag with
							// whatever the current modes array holds, so the code changes when the
							// modes change.
							if (name == StringTable.Get(1990481904)) info = Annotation.MergeFlags(GetModes(), ElementFlags.Color);
							break;
						case 'L':
							if (name == StringTable.Get(1990478263)) info = ElementFlags.Graphic;
							break;
						case 'S':
							if (name == StringTable.Get(1990497665)) info = ElementFlags.Standard;
							break;
						case 'T':
							if (name == StringTable.Get(1990496586)) info = ElementFlags.Graphic;
							break;
						case 'P':
							if (name == StringTable.Get(1990478264)) info = ElementFlags.Optional;
							break;
						case 'O':
							if (name == StringTable.Get(1990484670)) info = ElementFlags.Optional;
							break;
					}
					break;
				case 3:
					switch (name[2])
					{
						case 'E':
							if (name == StringTable.Get(1990478273)) info = ElementFlags.Graphic;
							break;
						case 'p':
							if (name == StringTable.Get(1990478283)) info = ElementFlags.Graphic;
							break;
						case 'O':
							if (name == StringTable.Get(1990478301)) info = ElementFlags.Optional;
							break;
					}
					break;
				case 1:
					if (name == StringTable.Get(1990515611)) info = ElementFlags.Standard;
					break;
			}
			}
		return info;
	}

	public override void Serialize(ElementWriter output)
	{
		try
		{
			// Returning here still runs finally, so FinishWrite is called even when Begin declined
			// the element.
			if(output.Begin((WebAlvetor.IG.Elements.Element)this) == false) return;
			base.Serialize(output);
			Lock(output);
			output.Begin(StringTable.Get(1990499613));
			string temp;
			int inner;
			string type = GetKind();
			// A null kind is a rule error and, through the null check on the next line, writes no
			// value.
			if (type == null) output.RuleError();
			if (type != StringTable.Get(1990482166) && type != null) output.PropAtom(type);
			output.Begin(StringTable.Get(1990515611));
			System.Collections.Generic.IList<double> array = GetBounds();
			// A null bounds list is a rule error; the type test below then fails for null, so the
			// loop is skipped.
			if (array == null) output.RuleError();
			if (array is System.Collections.Generic.IList<double> typedArray)
			{
				int length = typedArray.Count;
				// Any count other than 4 is reported with the expected and actual sizes, for
				// example ArraySize(4,3) for three entries, and the loop still visits every entry
				// present.
				if (length != 4) output.ArraySize(4,length);
				try
				{
					 bounds.Lock(GetLocker());
					for (inner = 0; inner < length; inner++) {
						_ = typedArray[inner];
					}
				}
				finally
				{
					 bounds.Lock(null);
				}
			}
			output.Begin(StringTable.Get(1990497665));
			int length0;
			CompositeElement3 element = GetStrokeStyle();
			if (element != null) element.Serialize(output);
			output.Begin(StringTable.Get(1990481904));
			System.Collections.Generic.IList<string> array0 = GetModes();
			if (array0 != null)
			{
				length0 = array0.Count;
				// Exactly two modes are expected. A list of three gives ArraySize(2,3), yet all
				// three entries are still checked.
				if (length0 != 2) output.ArraySize(2,length0);
				try
				{
					 modes.Lock(GetLocker());
					for (inner = 0; inner < length0; inner++) {
						temp = array0[inner];
						bool known = false;
						if (temp != null)
							{
							// Length, and for lengths 6 and 4 also the first character, picks the
							// single table string an entry may equal. A matching entry is
							// recognised and nothing is written for it.
							switch (temp.Length)
							{
								case 6:
									switch (temp[0])
									{
										case 'S':
											known = temp == StringTable.Get(1990483895);
											break;
										case 'C':
											known = temp == StringTable.Get(1990497700);
											break;
									}
									break;
								case 4:
									switch (temp[0])
									{
										case 'N':
											known = temp == StringTable.Get(1990523923);
											break;
										case 'B':
											known = temp == StringTable.Get(1990499725);
											break;
									}
									break;
								case 7:
									known = temp == StringTable.Get(1990481448);
									break;
								case 9:
									known = temp == StringTable.Get(1990481470);
									break;
								case 11:
									known = temp == StringTable.Get(1990481486);
									break;
								case 10:
									known = temp == StringTable.Get(1990499728);
									break;
								case 12:
									known = temp == StringTable.Get(1990499745);
									break;
								case 5:
									known = temp == StringTable.Get(1990499772);
									break;
							}
						}
						if (known) continue;
						// Only unrecognised, non-null modes are passed to PropAtom; null entries
						// are skipped silently.
						if (temp != null)
						output.PropAtom(temp);
					}
				}
				finally
				{
					 modes.Lock(null);
				}
			}
			output.Begin(StringTable.Get(1990497674));
			System.Collections.Generic.IList<double> array1 = GetComponents();
			if (array1 != null)
			{
				int length1 = array1.Count;
				try
				{
					 components.Lock(GetLocker());
					for (inner = 0; inner < length1; inner++) {
						double anyValue = array1[inner];
						// Components must lie in [0,1]. A value of 1.5 fails the second test and
						// -0.2 fails the first, each emitted once as text, while 0 and 1
						// themselves pass.
						if (anyValue < 0.0) output.PropAtom(anyValue.ToString());
						if (anyValue > 1.0) output.PropAtom(anyValue.ToString());
					}
				}
				finally
				{
					 components.Lock(null);
				}
			}
			output.Begin(StringTable.Get(1990478263));
			double? temp0 = GetStrokeWidth();
			// With a nullable value the lifted comparison is false for null, so an unset width
			// emits nothing. A width of 0 or any negative width is emitted, while 0.5 is not.
			if (temp0 <= 0.0) output.PropAtom(temp0.ToString());
			output.Begin(StringTable.Get(1990478273));
			double? temp1 = GetDashOffset();
			// The dash offset and, further down, the miter limit allow zero: only strictly
			// negative values are emitted.
			if (temp1 < 0.0) output.PropAtom(temp1.ToString());
			output.Begin(StringTable.Get(1990478283));
			bool? temp2 = GetIsClosed();
			output.Begin(StringTable.Get(1990496586));
			string temp3 = GetText();
			// The text is emitted only when it is set and equals neither of two table strings.
			if (temp3 != StringTable.Get(1990478311) && temp3 != StringTable.Get(1990478327) && temp3 != null) output.PropAtom(temp3);
			output.Begin(StringTable.Get(1990478301));
			double? temp4 = GetMiterLimit();
			if (temp4 < 0.0) output.PropAtom(temp4.ToString());
			output.Begin(StringTable.Get(1990478264));
			string temp5 = GetCaption2();
			// Same rule as the text, checked against two other table strings.
			if (temp5 != StringTable.Get(1990497045) && temp5 != StringTable.Get(1990477827) && temp5 != null) output.PropAtom(temp5);
			output.Begin(StringTable.Get(1990481838));
			var child1 = GetLabelElement();
			// The label element writes itself through WriteTo, unlike the stroke style, which uses
			// Serialize.
			if (child1 != null) child1.WriteTo(output);
			output.Begin(StringTable.Get(1990484670));
			System.Collections.Generic.IList<double> array2 = GetPhases();
			if (array2 != null)
			{
				int length2 = array2.Count;
				try
				{
					 phases.Lock(GetLocker());
					for (inner = 0; inner < length2; inner++) {
						double inner0 = array2[inner];
						// Phases must be positive: a phase of 0 or below is emitted as text, so 0
						// itself is flagged, unlike the dash offset.
						if (inner0 <= 0.0) output.PropAtom(inner0.ToString());
					}
				}
				finally
				{
					 phases.Lock(null);
				}
			}
		}
		catch (Exception invalidWriteTest)
		{
			// Any exception stops the remaining keys and is reported through InvalidWrite.
			output.InvalidWrite(this,invalidWriteTest);
		}
		finally
		{
			Lock(null);
			output.FinishWrite(this);
		}
	}
	public double? GetStrokeWidth() { return GetDouble(StringTable.Get(1990478263)); }
	public void SetStrokeWidth(double? value) { SetDouble(StringTable.Get(1990478263),value); }
	public double? GetDashOffset() { return GetDouble(StringTable.Get(1990478273)); }
	public void SetDashOffset(double? value) { SetDouble(StringTable.Get(1990478273),value); }
	public bool? GetIsClosed() { return GetBoolean(StringTable.Get(1990478283)); }
	public void SetIsClosed(bool? value) { SetBoolean(StringTable.Get(1990478283),value); }
	public override string GetText() { return GetString(StringTable.Get(1990496586)); }
	public override void SetText(string value) { SetString(StringTable.Get(1990496586),value); }
	public double? GetMiterLimit() { return GetDouble(StringTable.Get(1990478301)); }
	public void SetMiterLimit(double? value) { SetDouble(StringTable.Get(1990478301),value); }
	public string GetCaption2() { return GetString(StringTable.Get(1990478264)); }
	public void SetCaption2(string value) { SetString(StringTable.Get(1990478264),value); }
	/// <summary>
	/// Clears the six cached child fields after the base reset. Scalar values read through
	/// GetDouble, GetString and GetBoolean are not cleared here.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		bounds = null;
		strokeStyle = null;
		modes = null;
		components = null;
		labelElement = null;
		phases = null;
	}
	#endregion

	private static class SharedDefaults
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault DefaultSettings;
	}
}
#endregion
