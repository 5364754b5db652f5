/*
 * Builds an element from a parsed atom, a parse context or another element, and describes its
 * properties through string keys taken from StringTable. CollectPropertyNames and GetPropertyCode
 * ask the base class first and then add their own keys and ElementFlags. Serialize passes eight
 * keys to the writer's __n44b977c5a62e178b77d1971d in a fixed order, each followed by the handling
 * of that key's value. GetIsHidden and SetIsHidden use one of those keys through alhj and alhk.
 * Reset clears the six child fields declared here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class AnnotationEntry : Annotation
{
	public AnnotationEntry()
	{
		algc(true);
	}

	/// <summary>
	/// An atom refused by __nd9102399f31803ef01d79549 makes this constructor throw
	/// ArgumentException, so a constructed object has passed that check.
	/// </summary>
	public AnnotationEntry(Atom atom, ParseContext context) : this()
	{
		if (! __nd9102399f31803ef01d79549(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
	}

	public AnnotationEntry(ParseContext context) : this()
	{
		if (! __nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139));
	}

	/// <summary>
	/// Copies from source.algm(). CopyAttached repeats the default algc(true), NewObject switches
	/// to algc(false), and any other mode keeps the default from the parameterless constructor.
	/// </summary>
	public AnnotationEntry(Element source, InitMode mode = 0) : this()
	{
		if (mode == InitMode.CopyAttached) algc(true);
		if (mode == InitMode.NewObject) algc(false);
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	internal override void CollectPropertyNames(System.Collections.Generic.List<string> keys)
	{
		base.CollectPropertyNames(keys);
		keys.AddRange(new string [] { StringTable.adwg(1990499613), StringTable.adwg(1990487093) });
	}

	/// <summary>
	/// A nonzero base result always wins. Otherwise six keys map to 1, one maps to 4096 and one
	/// maps to 1024, and any other key returns 0. For example, the 1990487143 entry yields 1024
	/// when the base gives 0.
	/// </summary>
	public override ElementFlags GetPropertyCode(string key)
	{
		ElementFlags flags = base.GetPropertyCode(key);
		if (flags != 0) return flags;
		if (key == StringTable.adwg(1990487093)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990487103)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990487105)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990499613)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990487115)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990487133)) flags = (ElementFlags) 1;
		else if (key == StringTable.adwg(1990487145)) flags = (ElementFlags) 4096;
		else if (key == StringTable.adwg(1990487143)) flags = (ElementFlags) 1024;
		return flags;
	}

	public override void Serialize(ElementWriter writer)
	{
		try
		{
			// When the writer's check on this element returns false, nothing is written, but the
			// finally block still runs algk(null) and makes the closing writer call.
			if (! writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.Serialize(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string kind = GetKind();
			// A null kind and a non-null kind take different writer calls, and a kind equal to the
			// 1990487155 entry takes neither.
			if (kind == null) writer.__n939bf9a9f8b22deef6899a7c();
			if (kind != StringTable.adwg(1990487155) && kind != null) writer.__nb37deacc37298ade0c624e89(kind);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487093));
			Element first = fqn();
			if (first != null) first.Serialize(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487103));
			Element value = fqp();
			if (value != null && value.algo() is AtomValue)
			{
				_ = ((AtomValue) value.algo()).IntegerValue;
			}
			if (value != null && value.algo() is NameAtom)
			{
				string name = ((NameAtom) value.algo()).Text;
				// A name equal to any of three table entries, or a null name, is not passed on,
				// but the whole value is still serialized below when it is non-null.
				if (name != StringTable.adwg(1990499796) && name != StringTable.adwg(1990515611) && name != StringTable.adwg(1990499597) && name != null) writer.__nb37deacc37298ade0c624e89(name);
			}
			if (value != null && value.algo() is TextAtom)
			{
				_ = ((TextAtom) value.algo()).amxf;
			}
			if (value != null) value.Serialize(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487105));
			// The action, border and color children are written through Serialize, WriteTo and
			// Visit respectively, and each one is skipped when null.
			BorderStyleElement2 action = fqr();
			if (action != null) action.Serialize(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487115));
			GetIsHidden();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487133));
			RectangleElement border = fqv();
			if (border != null) border.WriteTo(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487143));
			BoxSpacingElement color = fqx();
			if (color != null) color.Visit(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487145));
			Element parent = fqz();
			if (parent != null) parent.Serialize(writer);
		}
		catch (System.Exception ex) { writer.__n5af374e949600c2c55db5594(this, ex); }
		finally
		{
			// This runs on success, on early return and after a caught exception, so algk never
			// keeps the writer and the writer always gets the closing call for this element.
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public System.Nullable<bool> GetIsHidden()
	{
		return alhj(StringTable.adwg(1990487115));
	}

	public void SetIsHidden(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990487115), value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element annotationA;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element annotationB;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected BorderStyleElement2 actionTarget;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement borderStyle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected BoxSpacingElement colorValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element parentEntry;

	public override void Reset()
	{
		base.Reset();
		annotationA = null;
		annotationB = null;
		actionTarget = null;
		borderStyle = null;
		colorValue = null;
		parentEntry = null;
	}

	private static class AnnotationDelegateCache
	{
		public static Element.ElementDefault Default;
	}
}
