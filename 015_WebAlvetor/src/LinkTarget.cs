/*
 * Describes an element that must be backed by an AtomDictionary and carries three string
 * properties under StringTable keys. The parse check, AddKeys and GetFlagFor each consult the base
 * class first. Serialize passes each key to the writer and then handles that key's value. Each
 * getter and setter pair reads and writes one key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class LinkTarget : Element
{
	public LinkTarget() {}

	public LinkTarget(Atom atom, ParseContext context) : this()
	{
		if (! __nd9102399f31803ef01d79549(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
	}

	public LinkTarget(ParseContext context) : this()
	{
		if (! __nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139));
	}

	public LinkTarget(Element source, InitMode mode = 0) : this()
	{
		if (mode == InitMode.CopyAttached) algc(true);
		if (mode == InitMode.NewObject) algc(false);
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <summary>
	/// Both conditions must hold: the base check passes and algo() is an AtomDictionary. Anything
	/// else makes the atom constructor throw.
	/// </summary>
	public override bool __nd9102399f31803ef01d79549(Atom atom, ParseContext context) 
		=> base.__nd9102399f31803ef01d79549(atom, context) && algo() is AtomDictionary;

	internal override void AddKeys(System.Collections.Generic.List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string [] { StringTable.adwg(1990499613) });
	}

	public override ElementFlags GetFlagFor(string key)
	{
		ElementFlags flags = base.GetFlagFor(key);
		if (flags != 0) return flags;
		// When the base result is zero, these three keys map to 1024 and any other key stays 0.
		if (key == StringTable.adwg(1990524616)) flags = (ElementFlags) 1024;
		else if (key == StringTable.adwg(1990499613)) flags = (ElementFlags) 1024;
		else if (key == StringTable.adwg(1990484869)) flags = (ElementFlags) 1024;
		return flags;
	}

	public override void Serialize(ElementWriter writer)
	{
		try
		{
			if (! writer.__n44b977c5a62e178b77d1971d(this)) return;
			base.Serialize(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string name = GetName();
			// The name is passed on only when it is non-null and differs from its table entry. A
			// null target gets the separate __n939bf9a9f8b22deef6899a7c call.
			if (name != StringTable.adwg(1990487516) && name != null) writer.__nb37deacc37298ade0c624e89(name);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			if (GetTarget() == null) writer.__n939bf9a9f8b22deef6899a7c();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484869));
			GetDescription();
		}
		catch (System.Exception ex) { writer.__n5af374e949600c2c55db5594(this, ex); }
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Name and target go through alhb and alhc, while the description uses alhh and alhi, with
	/// each pair sharing one key.
	/// </summary>
	public string GetName()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetName(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	public string GetTarget()
	{
		return alhb(StringTable.adwg(1990499613));
	}

	public void SetTarget(string value)
	{
		alhc(StringTable.adwg(1990499613), value);
	}

	public string GetDescription()
	{
		return alhh(StringTable.adwg(1990484869));
	}

	public void SetDescription(string value)
	{
		alhi(StringTable.adwg(1990484869), value);
	}

	/// <summary>
	/// No fields are declared in this class, so only the base state is reset.
	/// </summary>
	public override void ResetFields()
	{
		base.ResetFields();
	}
}
