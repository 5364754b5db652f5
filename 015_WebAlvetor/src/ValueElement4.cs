/*
 * Models an element whose values are stored as attributes under string-table keys: a text value,
 * two optional numbers, a nullable flag, plus two child elements. Constructors fill it from a tag
 * and parse context, from a context alone, or from another element, and throw ArgumentException
 * when the initializer reports failure. CollectAttributeNames and ResolveAttribute declare the
 * keys the element recognises. WriteTo emits base content, then each key in a fixed order with its
 * value or child, and always runs its closing steps in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ValueElement4 : BaseElement {
	/// <summary>
	/// Reset sets this field and outerElement back to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element innerElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element outerElement;
	/// <summary>
	/// Each id is resolved through StringTable.adwg; IsStandardName checks a name against every
	/// resolved entry.
	/// </summary>
	private static readonly int[] StandardNameIds = {
		1990473021, 1990473037, 1990473053,
		1990473069, 1990473093,
		1990472499, 1990483895,
		1990473130, 1990473150, 1990473154, 1990473174,
		1990481448, 1990473178,
		1990473192, 1990473215, 1990472718, 1990472733,
		1990472748, 1990472763,
		1990473117,
		1990482166
	};
	public ValueElement4() {
	}
	/// <summary>
	/// Throws when the tag-and-context initializer returns false.
	/// </summary>
	public ValueElement4(Atom tag, ParseContext context) : this() {
		if (!this.__nd9102399f31803ef01d79549(tag, context))
			throw new ArgumentException(StringTable.adwg(1990498551));
	}
	public ValueElement4(ParseContext context) : this() {
		if (!this.__nd9102399f31803ef01d79549(context))
			throw new ArgumentException(StringTable.adwg(1990500139));
	}
	/// <summary>
	/// Enable passes true to algc, Disable passes false, and None calls neither; a null source
	/// throws NullReferenceException at source.algm().
	/// </summary>
	public ValueElement4(Element source, InitMode mode = InitMode.None) : this() {
		if (mode == InitMode.Enable) {
			this.algc(true);
		}
		if (mode == InitMode.Disable) {
			this.algc(false);
		}
		this.__ne206b58d82add01ce440cdd3(source.algm());
	}
	internal override void CollectAttributeNames(List<string> targetList) {
		base.CollectAttributeNames(targetList);
		// Exactly four names are added, after the base class's names.
		targetList.AddRange(new string[] { StringTable.adwg(1990483648), StringTable.adwg(1990473456), StringTable.adwg(1990472960), StringTable.adwg(1990472980) });
	}
	public override ElementFlags ResolveAttribute(string aid) {
		// Any non-None result from the base class wins unchanged, so base keys cannot be
		// reclassified here.
		ElementFlags returnvalue = base.ResolveAttribute(aid);
		if (returnvalue != ElementFlags.None) return returnvalue;
		// These eight keys become Attribute; any other key stays None.
		if (aid == StringTable.adwg(1990524616)
			|| aid == StringTable.adwg(1990483648)
			|| aid == StringTable.adwg(1990473387)
			|| aid == StringTable.adwg(1990473456)
			|| aid == StringTable.adwg(1990472960)
			|| aid == StringTable.adwg(1990472980)
			|| aid == StringTable.adwg(1990472999)
			|| aid == StringTable.adwg(1990473414)) {
			returnvalue = ElementFlags.Attribute;
		}
		return returnvalue;
	}
	private static bool IsStandardName(string name) {
		// Scans linearly and resolves every id again on each call.
		foreach (int id in StandardNameIds) {
			if (name == StringTable.adwg(id))
				return true;
		}
		return false;
	}
	public override void WriteTo(ElementWriter writer) {
		try {
			// An early return still runs the finally block, so algk(null) and the closing writer
			// call happen anyway.
			if (!writer.__n44b977c5a62e178b77d1971d((Element)this))
				return;
			base.WriteTo(writer);
			// Set here and cleared to null in finally.
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string name = vak();
			if (name != StringTable.adwg(1990481073) && name != null) {
				writer.__nb37deacc37298ade0c624e89(name);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483648));
			// A null count triggers a separate writer call; a count of 3 writes "3"; a count of 1
			// writes nothing.
			int? count = vam();
			if (!count.HasValue) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (count.HasValue && count.GetValueOrDefault() != 1) {
				writer.__nb37deacc37298ade0c624e89(count.ToString());
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473387));
			GetText();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473456));
			if (!GetFirstNumber().HasValue) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472960));
			if (!GetSecondNumber().HasValue) {
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472980));
			// The first child's name text is written before the child only when it is not one of
			// the standard names.
			Element first = ajsb();
			if (first != null) {
				object firstAtom = first.algo();
				if (firstAtom is NameAtom firstName) {
					string text = firstName.Text;
					if (text != null && !IsStandardName(text)) {
						writer.__nb37deacc37298ade0c624e89(text);
					}
				}
				first.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472999));
			GetFlag();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473414));
			// The second child's name is skipped only when it matches one specific string, not the
			// standard set.
			Element second = ajsf();
			if (second != null) {
				object secondAtom = second.algo();
				if (secondAtom is NameAtom secondName) {
					string text = secondName.Text;
					if (text != StringTable.adwg(1990496915) && text != null) {
						writer.__nb37deacc37298ade0c624e89(text);
					}
				}
				second.WriteTo(writer);
			}
		} catch (Exception e) {
			// Any exception goes to the writer together with this element.
			writer.__n5af374e949600c2c55db5594(this, e);
		} finally {
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}
	/// <summary>
	/// The getters and setters use the same keys that ResolveAttribute and WriteTo use.
	/// </summary>
	public string GetText() {
		return this.alhh(StringTable.adwg(1990473387));
	}
	public void SetText(string value) {
		this.alhi(StringTable.adwg(1990473387), value);
	}
	public double? GetFirstNumber() {
		return this.alhf(StringTable.adwg(1990473456));
	}
	public void SetFirstNumber(double? value) {
		this.alhg(StringTable.adwg(1990473456), value);
	}
	public double? GetSecondNumber() {
		return this.alhf(StringTable.adwg(1990472960));
	}
	public void SetSecondNumber(double? value) {
		this.alhg(StringTable.adwg(1990472960), value);
	}
	public bool? GetFlag() {
		return this.alhj(StringTable.adwg(1990472999));
	}
	public void SetFlag(bool? value) {
		this.alhk(StringTable.adwg(1990472999), value);
	}
	/// <summary>
	/// Clears base state first, then drops both element references.
	/// </summary>
	public override void Reset() {
		base.Reset();
		innerElement = null;
		outerElement = null;
	}
}
