/*
 * Models a dictionary-backed element whose named entries are read and written through getter and
 * setter pairs, each keyed by a StringTable entry, and writes them to an ElementWriter in a fixed
 * key order. GetFlagForName maps an entry name to the value type expected for it, but the base
 * class is asked first. CollectKeys adds four of those names to the base list. WriteTo announces
 * each key to the writer and then emits or visits the matching value, and it binds StringItems to
 * algj() only while that list is walked. ClearReferences sets the six protected child fields to
 * null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class AnnotationDictionary : ContentElement7
{
	/// <summary>
	/// StringItems is bound to the current algj() only while WriteTo walks the string list, and
	/// that method's finally block resets it to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> StringItems;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AppearanceElement Appearance;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CompositeElement Behavior;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TextFormField OptionsElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ActionsElement Actions;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SummaryElement Parent;
	/// <summary>
	/// Every instance starts with algc(true). Only the Element-copying constructor can switch it to
	/// algc(false).
	/// </summary>
	public AnnotationDictionary()
	{
		algc(true);
	}
	/// <summary>
	/// Throws ArgumentException when Validate rejects the atom in the given context. The default
	/// constructor has already run by then.
	/// </summary>
	public AnnotationDictionary(Atom h, ParseContext i): this()
	{
		if(Validate(h,i) == false)
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}
	public AnnotationDictionary(ParseContext h): this()
	{
		if(Validate(h) == false)
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}
	/// <summary>
	/// InitMode.Default keeps the algc(true) set by the default constructor, and only Protected and
	/// Unprotected change it. The state from h.algm() is taken over afterwards whatever the mode.
	/// </summary>
	public AnnotationDictionary(Element h, InitMode i = InitMode.Default): this()
	{
		if(i == InitMode.Protected)
		{
			algc(true);
		}
		if(i == InitMode.Unprotected)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(h.algm());
	}
	internal override void CollectKeys(List<string> h)
	{
		base.CollectKeys(h);
		// Appends four names after the base keys, so the base keys keep their positions in h.
		h.AddRange(new string[]{StringTable.adwg(1990499796),StringTable.adwg(1990483451),StringTable.adwg(1990481496),StringTable.adwg(1990481505)});
	}
	/// <summary>
	/// A non-zero base result always wins, so a name the base class knows is never remapped here. A
	/// result of 0 means neither class knows the name.
	/// </summary>
	public override ElementFlags GetFlagForName(string h)
	{
		ElementFlags i = base.GetFlagForName(h);
		if(i != 0)
		{
			return i;
		}
		// A null name skips every test and returns the base result, which is 0 at this point.
		if(h != null)
		{
			// One-character names are matched by length and character, so 'F' maps to String and
			// 'V' maps to Integer.
			if(h.Length == 1 && h[0] == 'F')
			{
				i = ElementFlags.String;
			}
			else if(h.Length == 1 && h[0] == 'V')
			{
				i = ElementFlags.Integer;
			}
			else if(h == StringTable.adwg(1990524616) || h == StringTable.adwg(1990480179) || h == StringTable.adwg(1990488045))
			{
				i = ElementFlags.String;
			}
			else if(h == StringTable.adwg(1990483451) || h == StringTable.adwg(1990480276))
			{
				i = ElementFlags.Array;
			}
			else if(h == StringTable.adwg(1990482956) || h == StringTable.adwg(1990483426) || h == StringTable.adwg(1990482966))
			{
				i = ElementFlags.TextString;
			}
			else if(h == StringTable.adwg(1990481496) || h == StringTable.adwg(1990481514))
			{
				i = ElementFlags.Dictionary;
			}
			else if(h == StringTable.adwg(1990497437))
			{
				i = ElementFlags.Date;
			}
			else if(h == StringTable.adwg(1990480285))
			{
				i = ElementFlags.Stream;
			}
			else if(h == StringTable.adwg(1990481505) || h == StringTable.adwg(1990481523))
			{
				i = ElementFlags.Reference;
			}
		}
		return i;
	}
	public override void WriteTo(ElementWriter s)
	{
		// Any exception thrown while writing is handed to the writer along with this element
		// instead of propagating. The finally block also runs after the early return, so
		// algk(null) and the closing writer call happen on every exit path.
		try
		{
			// When the writer declines this element, none of its entries are written.
			if(s.__n44b977c5a62e178b77d1971d(this) == false)
			{
				return;
			}
			base.WriteTo(s);
			// algk(s) binds this writer while the entries are written, and the finally block
			// unbinds it.
			algk(s);
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string o2 = GetTitle();
			// The title is written only when it is non-null and differs from one excluded table
			// value.
			if(o2 != StringTable.adwg(1990482872) && o2 != null)
			{
				s.__nb37deacc37298ade0c624e89(o2);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480179));
			GetLabel();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
			GetValue();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483451));
			GetDefault();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482956));
			GetMode();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483426));
			GetState();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482966));
			GetHint();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990488045));
			int t3;
			IList<string> q3 = pdo();
			if(q3 != null)
			{
				int u3 = q3.Count;
				// The list is expected to hold exactly two items. For any other count the writer
				// receives the expected and actual counts, so three items gives (2, 3), and the
				// loop still runs over every item.
				if(u3 != 2)
				{
					s.__n5db584360d07c81a5d3b3759(2,u3);
				}
				// StringItems is bound to algj() only inside this try, and the finally block
				// resets it even if reading an item throws.
				try
				{
					StringItems.algk(algj());
					for(t3 = 0; t3 < u3; t3++)
					{
						_ = q3[t3];
					}
				}
				finally
				{
					StringItems.algk(null);
				}
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
			GetRequired();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481496));
			AppearanceElement z2 = pds();
			if(z2 != null)
			{
				z2.WriteTo(s);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481514));
			CompositeElement w2 = pdu();
			if(w2 != null)
			{
				w2.WriteTo(s);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497437));
			GetAlias();
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480276));
			TextFormField v2 = pdy();
			if(v2 != null)
			{
				// When a child has no algn() and algj() is available,
				// algj().__ne3881a5bc3975940b2d1c5f9() runs first. The child is written in either
				// case.
				if(v2.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				v2.WriteTo(s);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480285));
			ActionsElement b3 = pea();
			if(b3 != null)
			{
				if(b3.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				b3.WriteTo(s);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481505));
			SummaryElement u2 = pec();
			if(u2 != null)
			{
				u2.WriteTo(s);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481523));
			string j3 = GetCaption();
			// The caption is written only when it is non-null and matches none of seven excluded
			// table values.
			if(j3 != null
				&& j3 != StringTable.adwg(1990481544)
				&& j3 != StringTable.adwg(1990481562)
				&& j3 != StringTable.adwg(1990484894)
				&& j3 != StringTable.adwg(1990496960)
				&& j3 != StringTable.adwg(1990480654)
				&& j3 != StringTable.adwg(1990481588)
				&& j3 != StringTable.adwg(1990497361))
			{
				s.__nb37deacc37298ade0c624e89(j3);
			}
		}
		catch(System.Exception l3)
		{
			s.__n5af374e949600c2c55db5594(this,l3);
		}
		finally
		{
			algk(null);
			s.__nc727bfa483894b81e42e2a03(this);
		}
	}
	/// <summary>
	/// Title, Label and Caption use alhb and alhc. Value, Default, Mode, State, Hint and Alias use
	/// alhh and alhi, and Required uses the nullable bool pair alhj and alhk. Each getter uses the
	/// same table key as its setter.
	/// </summary>
	public string GetTitle()
	{
		return alhb(StringTable.adwg(1990524616));
	}
	public void SetTitle(string h)
	{
		alhc(StringTable.adwg(1990524616),h);
	}
	public string GetLabel()
	{
		return alhb(StringTable.adwg(1990480179));
	}
	public void SetLabel(string h)
	{
		alhc(StringTable.adwg(1990480179),h);
	}
	public string GetValue()
	{
		return alhh(StringTable.adwg(1990499796));
	}
	public void SetValue(string h)
	{
		alhi(StringTable.adwg(1990499796),h);
	}
	public string GetDefault()
	{
		return alhh(StringTable.adwg(1990483451));
	}
	public void SetDefault(string h)
	{
		alhi(StringTable.adwg(1990483451),h);
	}
	public string GetMode()
	{
		return alhh(StringTable.adwg(1990482956));
	}
	public void SetMode(string h)
	{
		alhi(StringTable.adwg(1990482956),h);
	}
	public string GetState()
	{
		return alhh(StringTable.adwg(1990483426));
	}
	public void SetState(string h)
	{
		alhi(StringTable.adwg(1990483426),h);
	}
	public string GetHint()
	{
		return alhh(StringTable.adwg(1990482966));
	}
	public void SetHint(string h)
	{
		alhi(StringTable.adwg(1990482966),h);
	}
	public bool? GetRequired()
	{
		return alhj(StringTable.adwg(1990497220));
	}
	public void SetRequired(bool? h)
	{
		alhk(StringTable.adwg(1990497220),h);
	}
	public string GetAlias()
	{
		return alhh(StringTable.adwg(1990497437));
	}
	public void SetAlias(string h)
	{
		alhi(StringTable.adwg(1990497437),h);
	}
	public string GetCaption()
	{
		return alhb(StringTable.adwg(1990481523));
	}
	public void SetCaption(string h)
	{
		alhc(StringTable.adwg(1990481523),h);
	}
	/// <summary>
	/// Base references are cleared first, and then the six child element fields are set to null.
	/// </summary>
	public override void ClearReferences()
	{
		base.ClearReferences();
		StringItems = null;
		Appearance = null;
		Behavior = null;
		OptionsElement = null;
		Actions = null;
		Parent = null;
	}
}
