/*
 * Holds an element whose values live under string keys, tells the base element machinery what kind
 * of value each of its keys carries, and walks those values for a ContentVisitor. Accept visits
 * the keys in a fixed order, announcing each with BeginKey before checking or descending into its
 * value. Array values get the current visitor attached to their backing field only for the length
 * of their loop. CollectKeys and GetKeyKind extend the base class results rather than replacing
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementNode3 : ElementBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Weights;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Items;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GroupElement16 Group;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Fractions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ShapeElement Style;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement2 Appearance;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Children;

	/// <summary>
	/// Every other constructor chains here, so ownership starts as true unless a later step changes
	/// it.
	/// </summary>
	public ElementNode3()
	{
		SetOwnsAtom(true);
	}

	public ElementNode3(Atom atom, IndirectObject encoding)
		: this()
	{
		if (!Initialize(atom, encoding))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ElementNode3(IndirectObject encoding)
		: this()
	{
		if (!Initialize(encoding))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Inherit keeps the true ownership set by this(), True sets it again and False clears it;
	/// source must be non-null because its document is attached.
	/// </summary>
	public ElementNode3(Element source, CreateMode mode = CreateMode.Inherit)
		: this()
	{
		if (mode == CreateMode.True)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.False)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		// These are the same two resolved keys that GetKeyKind marks Known in its length-7 'S'
		// branch and its length-8 branch.
		keys.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42019827)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A nonzero base classification wins; otherwise flags is still zero and stays zero when no
		// key below matches.
		ElementFlags flags = base.GetKeyKind(key);
		if (flags != 0)
		{
			return flags;
		}
		if (key != null)
		{
			// Narrows by length and then by one character before any resolved-string comparison;
			// length-2 keys switch on their second character, length-7 keys on their first.
			switch (key.Length)
			{
			case 7:
				switch (key[0])
				{
				case 'S':
					if (key == ManifestStrings.ResolveString(-42070989))
					{
						flags = ElementFlags.Known;
					}
					break;
				case 'M':
					if (key == ManifestStrings.ResolveString(-42023296))
					{
						flags = ElementFlags.Dictionary;
					}
					break;
				}
				break;
			case 2:
				switch (key[1])
				{
				case 'E':
					// Two different length-2 keys share the 'E' second character, so both are
					// tested here.
					if (key == ManifestStrings.ResolveString(-42023202))
					{
						flags = ElementFlags.Known;
					}
					else if (key == ManifestStrings.ResolveString(-42072899))
					{
						flags = ElementFlags.Known;
					}
					break;
				case 'S':
					if (key == ManifestStrings.ResolveString(-42072913))
					{
						flags = ElementFlags.Known;
					}
					break;
				case 'C':
					if (key == ManifestStrings.ResolveString(-42072924))
					{
						flags = ElementFlags.Number;
					}
					break;
				case 'T':
					if (key == ManifestStrings.ResolveString(-42074012))
					{
						flags = ElementFlags.Name;
					}
					break;
				}
				break;
			case 8:
				if (key == ManifestStrings.ResolveString(-42019827))
				{
					flags = ElementFlags.Known;
				}
				break;
			case 4:
				if (key == ManifestStrings.ResolveString(-42018137))
				{
					flags = ElementFlags.Array;
				}
				break;
			}
		}
		return flags;
	}

	public override void Accept(ContentVisitor obj)
	{
		// Any exception from the walk goes to ReportError and is not rethrown; the finally block
		// clears the visitor and calls EndElement even when BeginElement returned false.
		try
		{
			if (obj.BeginElement(this))
			{
				base.Accept(obj);
				SetVisitor(obj);
				obj.BeginKey(ManifestStrings.ResolveString(-42070989));
				string text = GetKindName();
				// A missing kind name starts an empty block, while a present name other than the
				// one excluded value goes to ProcessOperator.
				if (text == null)
				{
					obj.BeginBlock();
				}
				if (!(text == ManifestStrings.ResolveString(-42021343)) && text != null)
				{
					obj.ProcessOperator(text);
				}
				obj.BeginKey(ManifestStrings.ResolveString(-42019827));
				IList<double> list = GetWeights();
				if (list == null)
				{
					obj.BeginBlock();
				}
				if (list != null)
				{
					int count = list.Count;
					try
					{
						// The field Weights, not the local list, receives the visitor, and the
						// finally block clears it even if the loop throws.
						Weights.SetVisitor(GetVisitor());
						for (int i = 0; i < count; i++)
						{
							list[i].ToString();
						}
					}
					finally
					{
						Weights.SetVisitor(null);
					}
				}
				obj.BeginKey(ManifestStrings.ResolveString(-42023202));
				ArrayElement<Element> arrayElement = GetItems();
				if (arrayElement != null)
				{
					int count = arrayElement.Count;
					try
					{
						Items.SetVisitor(GetVisitor());
						// Null entries are skipped instead of visited.
						for (int j = 0; j < count; j++)
						{
							Element element = arrayElement[j];
							element?.Accept(obj);
						}
					}
					finally
					{
						Items.SetVisitor(null);
					}
				}
				obj.BeginKey(ManifestStrings.ResolveString(-42072913));
				GroupElement16 group = GetGroup();
				group?.Accept(obj);
				obj.BeginKey(ManifestStrings.ResolveString(-42072924));
				IList<double> list2 = GetFractions();
				if (list2 != null)
				{
					int count = list2.Count;
					try
					{
						Fractions.SetVisitor(GetVisitor());
						for (int k = 0; k < count; k++)
						{
							double num = list2[k];
							// Only values outside the range 0 to 1 are passed on, e.g. -0.5 or
							// 1.2; values inside it produce no call.
							if (num < 0.0)
							{
								obj.ProcessOperator(num.ToString());
							}
							if (num > 1.0)
							{
								obj.ProcessOperator(num.ToString());
							}
						}
					}
					finally
					{
						Fractions.SetVisitor(null);
					}
				}
				obj.BeginKey(ManifestStrings.ResolveString(-42072899));
				ShapeElement shape = GetStyle();
				shape?.Accept(obj);
				obj.BeginKey(ManifestStrings.ResolveString(-42074012));
				text = Text;
				// Three resolved values and null are left out; any other text is passed to
				// ProcessOperator.
				if (!(text == ManifestStrings.ResolveString(-42019812)) && !(text == ManifestStrings.ResolveString(-42019741)) && !(text == ManifestStrings.ResolveString(-42019765)) && text != null)
				{
					obj.ProcessOperator(text);
				}
				obj.BeginKey(ManifestStrings.ResolveString(-42023296));
				SimpleElement2 appearance = GetAppearance();
				appearance?.Accept(obj);
				obj.BeginKey(ManifestStrings.ResolveString(-42018137));
				ArrayElement<Element> arrayElement2 = GetChildren();
				if (arrayElement2 != null)
				{
					int count = arrayElement2.Count;
					try
					{
						Children.SetVisitor(GetVisitor());
						for (int l = 0; l < count; l++)
						{
							Element element2 = arrayElement2[l];
							element2?.Accept(obj);
						}
					}
					finally
					{
						Children.SetVisitor(null);
					}
				}
			}
		}
		catch (Exception e)
		{
			obj.ReportError(this, e);
		}
		finally
		{
			SetVisitor(null);
			obj.EndElement(this);
		}
	}

	/// <summary>
	/// Reads and writes the string stored under the same resolved key that Accept announces just
	/// before checking this value.
	/// </summary>
	public override string Text
	{
		get
		{
			return GetStringValue(ManifestStrings.ResolveString(-42074012));
		}
		set
		{
			SetStringValue(ManifestStrings.ResolveString(-42074012), value);
		}
	}

	/// <summary>
	/// Clears every reference held on this element after the base reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		Weights = null;
		Items = null;
		Group = null;
		Fractions = null;
		Style = null;
		Appearance = null;
		Children = null;
	}

	private static class FlagCache
	{
		public static Element.ElementFactory First;

		public static Element.ElementFactory Second;
	}
}
