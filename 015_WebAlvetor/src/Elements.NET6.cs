/*
 * Defines document element types with keyed properties that serialize themselves, script operators
 * evaluated against an EvalContext, and helpers for path bounds and expression text.
 * AnnotationElement and IntArrayElement map StringTable keys to typed getters and setters. They
 * report per-key ElementFlags only after deferring to their base class. In Save, each walks its
 * keys in a fixed order, between a writer call on the element itself and a closing call in
 * finally. The operator classes take operands from EvalContext, return results through
 * context.urs, and route failures through context.ury or context.urx. PathTracker forwards drawing
 * commands to a PathWriter while growing a bounding Operand2 from its tracked current point, and
 * ExpressionList turns AtomSource items into an AtomList or bracketed text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class AnnotationElement : Element {
	/// <summary>
	/// Read through IsLocked and written only by SetLocked; when true, Save skips the
	/// __n939bf9a9f8b22deef6899a7c call for a missing header, Top, Width or Opacity. Reset cannot
	/// clear it, since it is private to this class and Reset nulls only the child slots.
	/// </summary>
	private bool locked;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement Header;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected IntegerGroupElement Border;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected IntegerGroupElement Background;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected IntegerGroupElement Foreground;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Content;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Hint;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ElementGroup6 Layout;
	public AnnotationElement()
	{
		// Every other constructor chains here first, so algc(true) has already run before any
		// compatibility check or copy.
		algc(true);
	}
	public AnnotationElement(Atom atom, ParseContext context) : this()
	{
		// A failed check throws ArgumentException, so the object never escapes half-built; the
		// message text comes from StringTable.
		if (!IsCompatible(atom, context)) {
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}
	public AnnotationElement(ParseContext context) : this()
	{
		if (!IsCompatible(context)) {
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}
	public AnnotationElement(Element source, InitMode mode = default) : this()
	{
		// Direct repeats the algc(true) already made by this(), Indirect overrides it with
		// algc(false), and any other mode keeps the true setting before copying from
		// source.algm().
		if (mode == InitMode.Direct) {
			algc(true);
		}
		if (mode == InitMode.Indirect) {
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}
	public override bool IsCompatible(Atom atom, ParseContext context)
	{
		// The base check runs first and short-circuits, so algo() is only inspected once the base
		// accepts; the result must also be an AtomDictionary.
		if (!base.IsCompatible(atom, context)) {
			return false;
		}
		if (!(algo() is AtomDictionary)) {
			return false;
		}
		return true;
	}
	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		// Base keys come first and these nine are appended after them, so callers see the base
		// class keys ahead of the annotation ones.
		keys.AddRange(new string[] { StringTable.adwg(1990524616), StringTable.adwg(1990480289), StringTable.adwg(1990480304), StringTable.adwg(1990480324), StringTable.adwg(1990480331), StringTable.adwg(1990504695), StringTable.adwg(1990480357), StringTable.adwg(1990480363), StringTable.adwg(1990480379) });
	}
	public override ElementFlags GetKeyFlags(string key)
	{
		// A nonzero base result wins outright, so a key known to the base class is never
		// reclassified here.
		ElementFlags flags = base.GetKeyFlags(key);
		if (flags != 0) {
			return flags;
		}
		if (key != null) {
			// Length and a single character only narrow the candidates; the full string comparison
			// decides. For example, a 9-character key ending in '2' is compared with exactly one
			// table string, and any key that fails its comparison, like a null key, returns 0.
			switch (key.Length) {
				case 4:
					switch (key[0]) {
						case 'T':
							if (key == StringTable.adwg(1990524616)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'L':
							if (key == StringTable.adwg(1990499666)) {
								flags = ElementFlags.Text;
							}
							break;
					}
					break;
				case 8:
					switch (key[4]) {
						case 'B':
							if (key == StringTable.adwg(1990480324)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'F':
							if (key == StringTable.adwg(1990479917)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'N':
							if (key == StringTable.adwg(1990480289)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'i':
							if (key == StringTable.adwg(1990479887)) {
								flags = ElementFlags.Value;
							}
							else if (key == StringTable.adwg(1990479902)) {
								flags = ElementFlags.Value;
							}
							break;
					}
					break;
				case 10:
					switch (key[4]) {
						case 'F':
							if (key == StringTable.adwg(1990479932)) {
								flags = ElementFlags.Text;
							}
							break;
						case 'W':
							if (key == StringTable.adwg(1990479949)) {
								flags = ElementFlags.Text;
							}
							break;
					}
					break;
				case 11:
					switch (key[0]) {
						case 'F':
							if (key == StringTable.adwg(1990479966)) {
								flags = ElementFlags.Text;
							}
							break;
						case 'I':
							if (key == StringTable.adwg(1990480331)) {
								flags = ElementFlags.Value;
							}
							break;
					}
					break;
				case 5:
					switch (key[4]) {
						case 'H':
							if (key == StringTable.adwg(1990479976)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'V':
							if (key == StringTable.adwg(1990480379)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'e':
							if (key == StringTable.adwg(1990487326)) {
								flags = ElementFlags.Value;
							}
							break;
						case 's':
							if (key == StringTable.adwg(1990480304)) {
								flags = ElementFlags.Value;
							}
							break;
					}
					break;
				case 6:
					switch (key[0]) {
						case 'A':
							if (key == StringTable.adwg(1990504695)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'C':
							if (key == StringTable.adwg(1990479996)) {
								// Two keys combine Inheritable with Value or with Reference; every
								// other match yields a single flag.
								flags = ElementFlags.Inheritable | ElementFlags.Value;
							}
							break;
					}
					break;
				case 7:
					switch (key[0]) {
						case 'C':
							if (key == StringTable.adwg(1990480037)) {
								flags = ElementFlags.Inheritable | ElementFlags.Reference;
							}
							break;
						case 'D':
							if (key == StringTable.adwg(1990480357)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'L':
							if (key == StringTable.adwg(1990480001)) {
								flags = ElementFlags.Value;
							}
							break;
						case 'X':
							if (key == StringTable.adwg(1990480023)) {
								flags = ElementFlags.Value;
							}
							break;
					}
					break;
				case 9:
					switch (key[8]) {
						case '2':
							if (key == StringTable.adwg(1990480043)) {
								flags = ElementFlags.Reference;
							}
							break;
						case '3':
							if (key == StringTable.adwg(1990480059)) {
								flags = ElementFlags.Stream;
							}
							break;
						case 't':
							if (key == StringTable.adwg(1990480363)) {
								flags = ElementFlags.Value;
							}
							break;
					}
					break;
				case 12:
					if (key == StringTable.adwg(1990480075)) {
						flags = ElementFlags.Value;
					}
					break;
				case 2:
					if (key == StringTable.adwg(1990480102)) {
						flags = ElementFlags.Value;
					}
					break;
			}
		}
		return flags;
	}
	internal bool IsLocked()
	{
		return locked;
	}
	internal void SetLocked(bool value)
	{
		locked = value;
	}
	public override void Save(ElementWriter writer)
	{
		try {
			// If the writer declines the element, Save returns at once, yet the finally block
			// still runs algk(null) and the closing writer call.
			if (!writer.__n44b977c5a62e178b77d1971d(this)) {
				return;
			}
			// Base keys are written before algk(writer) is set and before any annotation key, so
			// base output always precedes these keys.
			base.Save(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string alignment;
			string name = Name();
			// A null name triggers __n939bf9a9f8b22deef6899a7c. A non-null name is passed to
			// __nb37deacc37298ade0c624e89 unless it equals one specific table string, in which
			// case neither call is made.
			if (name == null) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (!(name == StringTable.adwg(1990496810)) && name != null) {
				writer.__nb37deacc37298ade0c624e89(name);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480289));
			if (Caption() == null) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479932));
			FontFamily();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479966));
			alignment = Alignment();
			if (alignment != null) {
				bool known;
				// Length picks which table strings to compare, and only an alignment matching none
				// of them reaches __nb37deacc37298ade0c624e89. For example, a 10-character value
				// hits the default case, is marked unknown and is written; a null alignment writes
				// nothing.
				switch (alignment.Length) {
					case 14:
						known = alignment == StringTable.adwg(1990480111) || alignment == StringTable.adwg(1990481668);
						break;
					case 13:
						known = alignment == StringTable.adwg(1990481697) || alignment == StringTable.adwg(1990481725) || alignment == StringTable.adwg(1990481737);
						break;
					case 9:
						known = alignment == StringTable.adwg(1990481681);
						break;
					case 6:
						known = alignment == StringTable.adwg(1990523952);
						break;
					case 12:
						known = alignment == StringTable.adwg(1990481765);
						break;
					case 8:
						known = alignment == StringTable.adwg(1990481776);
						break;
					default:
						known = false;
						break;
				}
				if (!known) {
					writer.__nb37deacc37298ade0c624e89(alignment);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479949));
			Rotation();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480304));
			if (PageNumber() == null) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480324));
			RectangleElement header = lqv();
			// A missing header is reported only when not locked; a present header writes itself
			// with WriteTo regardless of the lock.
			if (header == null && !IsLocked()) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (header != null) {
				header.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480331));
			if (Left() == null) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504695));
			if (Top() == null && !IsLocked()) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480357));
			if (Width() == null && !IsLocked()) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480001));
			Height();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480363));
			Right();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480023));
			Bottom();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480379));
			if (Opacity() == null && !IsLocked()) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479976));
			FontSize();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479887));
			LineSpacing();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479902));
			Padding();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480075));
			Margin();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479917));
			IntegerGroupElement border = lrt();
			if (border != null) {
				// Before a group child is written, a null algn() on the child triggers
				// algj().__ne3881a5bc3975940b2d1c5f9() when algj() exists. The same step repeats
				// for background, foreground and layout.
				if (border.algn() == null && algj() != null) {
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				border.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480043));
			IntegerGroupElement background = lrv();
			if (background != null) {
				if (background.algn() == null && algj() != null) {
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				background.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480059));
			IntegerGroupElement foreground = lrx();
			if (foreground != null) {
				if (foreground.algn() == null && algj() != null) {
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				foreground.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480037));
			Tooltip();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487326));
			ElementGroup6 layout;
			Element content = lsb();
			if (content != null) {
				// Content and hint are plain Elements and are written through their own Save,
				// unlike the group children that use WriteTo.
				content.Save(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499666));
			Url();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480102));
			Element hint = lsf();
			if (hint != null) {
				hint.Save(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479996));
			layout = lsh();
			if (layout != null) {
				if (layout.algn() == null && algj() != null) {
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				layout.WriteTo(writer);
			}
			return;
		}
		catch (Exception ex) {
			// Any exception inside the body is handed to the writer with this element instead of
			// propagating to the caller.
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		}
		finally {
			// Runs on every exit path, so algk is cleared and the writer call on this element is
			// made even after an error or early return.
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}
	public string Name()
	{
		// Each getter and setter pair shares one StringTable key. Strings go through alhb and
		// alhc, except FontFamily and Tooltip, which use alhh and alhi; int? goes through alhd and
		// alhe, and double? through alhf and alhg.
		return alhb(StringTable.adwg(1990524616));
	}
	public void SetName(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}
	public string Caption()
	{
		return alhb(StringTable.adwg(1990480289));
	}
	public void SetCaption(string value)
	{
		alhc(StringTable.adwg(1990480289), value);
	}
	public string FontFamily()
	{
		return alhh(StringTable.adwg(1990479932));
	}
	public void SetFontFamily(string value)
	{
		alhi(StringTable.adwg(1990479932), value);
	}
	public string Alignment()
	{
		return alhb(StringTable.adwg(1990479966));
	}
	public void SetAlignment(string value)
	{
		alhc(StringTable.adwg(1990479966), value);
	}
	public int? Rotation()
	{
		return alhd(StringTable.adwg(1990479949));
	}
	public void SetRotation(int? value)
	{
		alhe(StringTable.adwg(1990479949), value);
	}
	public int? PageNumber()
	{
		return alhd(StringTable.adwg(1990480304));
	}
	public void SetPageNumber(int? value)
	{
		alhe(StringTable.adwg(1990480304), value);
	}
	public double? Left()
	{
		return alhf(StringTable.adwg(1990480331));
	}
	public void SetLeft(double? value)
	{
		alhg(StringTable.adwg(1990480331), value);
	}
	public double? Top()
	{
		return alhf(StringTable.adwg(1990504695));
	}
	public void SetTop(double? value)
	{
		alhg(StringTable.adwg(1990504695), value);
	}
	public double? Width()
	{
		return alhf(StringTable.adwg(1990480357));
	}
	public void SetWidth(double? value)
	{
		alhg(StringTable.adwg(1990480357), value);
	}
	public double? Height()
	{
		return alhf(StringTable.adwg(1990480001));
	}
	public void SetHeight(double? value)
	{
		alhg(StringTable.adwg(1990480001), value);
	}
	public double? Right()
	{
		return alhf(StringTable.adwg(1990480363));
	}
	public void SetRight(double? value)
	{
		alhg(StringTable.adwg(1990480363), value);
	}
	public double? Bottom()
	{
		return alhf(StringTable.adwg(1990480023));
	}
	public void SetBottom(double? value)
	{
		alhg(StringTable.adwg(1990480023), value);
	}
	public double? Opacity()
	{
		return alhf(StringTable.adwg(1990480379));
	}
	public void SetOpacity(double? value)
	{
		alhg(StringTable.adwg(1990480379), value);
	}
	public double? FontSize()
	{
		return alhf(StringTable.adwg(1990479976));
	}
	public void SetFontSize(double? value)
	{
		alhg(StringTable.adwg(1990479976), value);
	}
	public double? LineSpacing()
	{
		return alhf(StringTable.adwg(1990479887));
	}
	public void SetLineSpacing(double? value)
	{
		alhg(StringTable.adwg(1990479887), value);
	}
	public double? Padding()
	{
		return alhf(StringTable.adwg(1990479902));
	}
	public void SetPadding(double? value)
	{
		alhg(StringTable.adwg(1990479902), value);
	}
	public double? Margin()
	{
		return alhf(StringTable.adwg(1990480075));
	}
	public void SetMargin(double? value)
	{
		alhg(StringTable.adwg(1990480075), value);
	}
	public string Tooltip()
	{
		return alhh(StringTable.adwg(1990480037));
	}
	public void SetTooltip(string value)
	{
		alhi(StringTable.adwg(1990480037), value);
	}
	public string Url()
	{
		return alhb(StringTable.adwg(1990499666));
	}
	public void SetUrl(string value)
	{
		alhc(StringTable.adwg(1990499666), value);
	}
	public override void Reset()
	{
		// Base state is reset first, then all seven child slots are dropped; the locked flag is
		// left as it was.
		base.Reset();
		Header = null;
		Border = null;
		Background = null;
		Foreground = null;
		Content = null;
		Hint = null;
		Layout = null;
	}
}
internal sealed partial class IntArrayElement : ArrayBase {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> Indices;
	public IntArrayElement()
	{
		algc(true);
	}
	public IntArrayElement(Atom atom, ParseContext context) : this()
	{
		if (!IsCompatible(atom, context)) {
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}
	public IntArrayElement(ParseContext context) : this()
	{
		if (!IsCompatible(context)) {
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}
	public IntArrayElement(Element source, InitMode mode = default) : this()
	{
		if (mode == InitMode.Direct) {
			algc(true);
		}
		if (mode == InitMode.Indirect) {
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}
	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[] { StringTable.adwg(1990499439) });
	}
	public override ElementFlags GetKeyFlags(string key)
	{
		// As in the annotation class, a nonzero base result is returned unchanged. The count key
		// then maps to Value and the array key to Array, and any other key gives 0.
		ElementFlags flags = base.GetKeyFlags(key);
		if (flags != 0) {
			return flags;
		}
		if (key == StringTable.adwg(1990495209)) {
			flags = ElementFlags.Value;
		}
		else if (key == StringTable.adwg(1990499439)) {
			flags = ElementFlags.Array;
		}
		return flags;
	}
	public override void Save(ElementWriter writer)
	{
		try {
			// Mirrors AnnotationElement.Save: a declined element returns early, and errors are
			// handed to the writer rather than thrown.
			if (!writer.__n44b977c5a62e178b77d1971d(this)) {
				return;
			}
			base.Save(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990495209));
			Count();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499439));
			IList<int> values = lsm();
			// When lsm() returns null, the array key is emitted with no element work and
			// Indices.algk is never touched.
			if (values != null) {
				int count = values.Count;
				try {
					Indices.algk(algj());
					for (int index = 0; index < count; index++) {
						_ = values[index];
					}
				}
				finally {
					// Runs even if indexing throws, so Indices is never left holding the algj()
					// value after Save.
					Indices.algk(null);
				}
			}
			return;
		}
		catch (Exception ex) {
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		}
		finally {
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}
	public int? Count()
	{
		return alhd(StringTable.adwg(1990495209));
	}
	public void SetCount(int? value)
	{
		alhe(StringTable.adwg(1990495209), value);
	}
	public override void Reset()
	{
		base.Reset();
		Indices = null;
	}
}
internal sealed class GetMemberOperator : OperatorBase {
	public GetMemberOperator()
	{
	}
	public override string ToString()
	{
		return StringTable.adwg(1990506694);
	}
	[SpecialName]
	public override OperatorKind GetKind()
	{
		return OperatorKind.GetMember;
	}
	public override ScriptValue Evaluate(EvalContext context)
	{
		ScriptValue error;
		ScriptValue.JsObject obj;
		ScriptValue target;
		string memberName;
		ScriptValue member;
		// context.ush supplies both operands at once; an error from it is returned through
		// context.ury before any conversion is tried.
		error = context.ush(out target, out member);
		if (error != null) {
			return context.ury(error);
		}
		// The member operand must convert to a string name; the conversion error is returned as
		// is.
		error = member.__n3a3c548661d9cb4e323a01d9(context, out memberName);
		if (error != null) {
			return context.ury(error);
		}
		error = target.__n0d7697d25aabd070c1d83e42(context.upw(), out obj);
		ScriptValue value;
		string text;
		if (error != null) {
			// When the target is not an object, it is converted to text and wrapped in a
			// StringValue2 so that members of strings can still be looked up. If even that
			// conversion fails, the original object-conversion error is returned.
			if (target.__n3a3c548661d9cb4e323a01d9(context, out text) != null) {
				return context.ury(error);
			}
			obj = new ScriptValue.StringValue2(context.upw(), text);
			// An absent qzt table or an unknown member falls back to context.urx() only for the
			// ValueConstants and NullValue instances; any other target returns the conversion
			// error.
			if (obj.qzt == null || obj.qzt.rag(memberName) == null) {
				if (target == ScriptValue.ValueConstants.Instance || target == ScriptValue.NullValue.Instance) {
					return context.urx();
				}
				return context.ury(error);
			}
		}
		ScriptValue.JsObject owner;
		error = obj.ram(context, obj, memberName, out value, out owner);
		if (error == null) {
			return context.urs(value);
		}
		// A lookup that fails with a Label error yields context.urx(), while every other error
		// goes through context.ury.
		if (error is ScriptValue.Label) {
			return context.urx();
		}
		return context.ury(error);
	}
}
internal sealed class OrOperator : OperatorBase {
	public OrOperator()
	{
	}
	public override string ToString()
	{
		return StringTable.adwg(1990507589);
	}
	[SpecialName]
	public override OperatorKind GetKind()
	{
		return OperatorKind.Or;
	}
	public override ScriptValue Evaluate(EvalContext context)
	{
		bool left;
		bool right;
		// Both operands arrive already converted to bool, so there is no short-circuit. The
		// non-short-circuit | gives true | false = true and false | false = false.
		ScriptValue error = context.usk(out left, out right);
		if (error != null) {
			return context.ury(error);
		}
		return context.urs(left | right);
	}
}
internal sealed class PathTracker {
	private double currentX;
	private double currentY;
	/// <summary>
	/// Stays null until the first Include, so GetPath returns null for a tracker that has not drawn
	/// a segment, appended a rectangle or called Finish.
	/// </summary>
	private Operand2 bounds;
	private PathWriter writer;
	public PathTracker(Canvas2 canvas, Options options)
	{
		writer = new PathWriter(canvas, options);
	}
	public PathWriter GetWriter()
	{
		return writer;
	}
	public Operand2 GetPath()
	{
		return bounds;
	}
	/// <summary>
	/// Zeroes the current point and drops the bounds, then resets the writer with wek so that
	/// tracker and writer start over together.
	/// </summary>
	public void Reset()
	{
		currentX = 0.0;
		currentY = 0.0;
		bounds = null;
		writer.wek();
	}
	/// <summary>
	/// Adds the current point: the first time as a zero-size Operand2 at that point, later through
	/// fcm with the point.
	/// </summary>
	private void Include()
	{
		if (bounds == null) {
			bounds = new Operand2(currentX, currentY, 0.0, 0.0);
			return;
		}
		bounds.fcm(currentX, currentY);
	}
	private void Include(Operand2 rect)
	{
		// A null rectangle is ignored, leaving the bounds unchanged.
		if (rect == null) {
			return;
		}
		if (bounds == null) {
			bounds = new Operand2(rect);
			return;
		}
		bounds.fcm(rect);
	}
	private void Include(double x, double y, double width, double height)
	{
		if (bounds == null) {
			bounds = new Operand2(x, y, width, height);
			return;
		}
		bounds.fcm(x, y, width, height);
	}
	public void Finish()
	{
		// Including the current point here means a path made only of MoveTo calls still gets
		// non-null bounds, covering its final point.
		Include();
		writer.wer();
	}
	public void MoveTo(IntPair point)
	{
		MoveTo(point.X, point.Y);
	}
	public void MoveTo(Point2D point)
	{
		MoveTo(point.yqy, point.yqz);
	}
	/// <summary>
	/// A move only updates the current point and does not extend the bounds; it is counted later by
	/// the next segment or by Finish.
	/// </summary>
	public void MoveTo(double x, double y)
	{
		writer.wes(x, y);
		currentX = x;
		currentY = y;
	}
	public void LineTo(IntPair point)
	{
		LineTo(point.X, point.Y);
	}
	public void LineTo(Point2D point)
	{
		LineTo(point.yqy, point.yqz);
	}
	public void LineTo(double x, double y)
	{
		writer.wet(x, y);
		// The segment extent comes from the old current point and the new end, so the current
		// point must be updated only after this. For example, after MoveTo(10, 20), LineTo(30, 5)
		// passes 10, 20, 30, 5 to fco and then sets the current point to (30, 5).
		Operand2.fco(currentX, currentY, x, y, out double boundsX, out double boundsY, out double boundsWidth, out double boundsHeight);
		Include(boundsX, boundsY, boundsWidth, boundsHeight);
		currentX = x;
		currentY = y;
	}
	public void CurveTo(IntPair control1, IntPair control2, IntPair end)
	{
		CurveTo(control1.X, control1.Y, control2.X, control2.Y, end.X, end.Y);
	}
	public void CurveTo(Point2D control1, Point2D control2, Point2D end)
	{
		CurveTo(control1.yqy, control1.yqz, control2.yqy, control2.yqz, end.yqy, end.yqz);
	}
	public void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
	{
		writer.weu(x1, y1, x2, y2, x3, y3);
		// Each axis is bounded from the start coordinate, both control coordinates and the end
		// coordinate through fcp, so the control points also count toward the bounds.
		Operand2.fcp(currentX, x1, x2, x3, out double boundsX, out double boundsWidth);
		Operand2.fcp(currentY, y1, y2, y3, out double boundsY, out double boundsHeight);
		Include(boundsX, boundsY, boundsWidth, boundsHeight);
		currentX = x3;
		currentY = y3;
	}
	public void Append(Operand2 rect)
	{
		writer.wev(rect);
		Include(rect);
		// After the rectangle, the current point becomes fcg plus fci and fch plus fcj of the
		// rectangle, so later segments start from there.
		currentX = rect.fcg + rect.fci;
		currentY = rect.fch + rect.fcj;
	}
}
internal abstract class ShortOperandBase : BaseOperand {
	/// <summary>
	/// Holds an unsigned 16-bit value, so it ranges from 0 to 65535.
	/// </summary>
	public ushort Code;
	protected ShortOperandBase()
	{
	}
}
internal sealed class IncrementOperator : OperatorBase {
	public IncrementOperator()
	{
	}
	public override string ToString()
	{
		return StringTable.adwg(1990508239);
	}
	[SpecialName]
	public override OperatorKind GetKind()
	{
		return OperatorKind.Increment;
	}
	public override ScriptValue Evaluate(EvalContext context)
	{
		double number;
		ScriptValue error;
		// context.use yields the operand as a double, and the result is that value plus 1.0; for
		// example, 41 gives 42.
		error = context.use(out number);
		if (error != null) {
			return context.ury(error);
		}
		return context.urs(number + 1.0);
	}
}
internal sealed class IndexedTree<T> : NameOrNumberTree<int, T> where T : Element, new() {
	public IndexedTree(TypedElementList2<T> list)
	{
		// Keys are ints, and the given list is handed to alih as the tree's contents.
		alih(list);
	}
}
internal abstract class CallableBase : GeometryHitTester {
	public BoundingBox Source;
	public List<Argument> Arguments;
	protected CallableBase()
	{
	}
	/// <summary>
	/// All three hit-test overrides ignore the context and index and delegate to the overload that
	/// takes Source.
	/// </summary>
	public override Operand2 CreateHitShape(EvalContext context, ushort index, Matrix2 matrix)
	{
		return CreateHitShape(Source, matrix);
	}
	public override bool Contains(EvalContext context, ushort index, double x, double y)
	{
		return Contains(Source, x, y);
	}
	public override bool Contains(EvalContext context, ushort index, Operand2 rect)
	{
		return Contains(Source, rect);
	}
}
internal sealed class ExpressionList : AtomSource {
	private List<AtomSource> items;
	public ExpressionList(List<AtomSource> items)
	{
		this.items = items;
	}
	public override Atom GetAtom()
	{
		AtomList list = new AtomList();
		// Items are converted in list order, and each atom is added to the new AtomList through
		// jym.
		for (int index = 0; index < items.Count; index++) {
			list.jym(items[index].GetAtom());
		}
		return list;
	}
	public override string ToString()
	{
		// Items per line start at 10. A NumberTerm with a fractional part after rounding to six
		// places lowers this to 5, and a PointAtomSource lowers it to 4. Any other item kind
		// forces 1 and stops the scan.
		int perLine = 10;
		for (int index = 0; index < items.Count; index++) {
			AtomSource item = items[index];
			if (item is NumberTerm number) {
				// Numbers are checked only while the limit is above 5, so a point seen earlier
				// keeps it at 4 and no later item can raise it.
				if (perLine > 5) {
					// Rounding to six places makes 2.0000001 count as whole, while 2.5 keeps a
					// fraction and lowers the limit to 5.
					double rounded = Math.Round(number.phe(), 6);
					if (rounded != Math.Truncate(rounded)) {
						perLine = 5;
					}
				}
			}
			else if (item is PointAtomSource) {
				if (perLine > 4) {
					perLine = 4;
				}
			}
			else {
				perLine = 1;
				break;
			}
		}
		StringBuilder builder = new StringBuilder();
		builder.Append('[');
		int column = 0;
		for (int index = 0; index < items.Count; index++) {
			// A space goes before each item until the line holds perLine items; the next item gets
			// the table separator and starts a new count at 1. For example, with 12 whole numbers,
			// items 1 to 10 get spaces, item 11 gets the separator and item 12 a space. An empty
			// list yields only the opening bracket and the closing string.
			if (column < perLine) {
				column++;
				builder.Append(' ');
			}
			else {
				column = 1;
				builder.Append(StringTable.adwg(1990524837));
			}
			builder.Append(items[index].ToString());
		}
		builder.Append(StringTable.adwg(1990524846));
		return builder.ToString();
	}
}
internal sealed class ConstantOperator : ShapeBase {
	public ConstantOperator()
	{
	}
	[SpecialName]
	public override AtomKind GetKindCode()
	{
		return AtomKind.Constant;
	}
}
