/*
 * Writes a text-flagged label element with a kind, one ChildElement3 child and a tag through an
 * ElementWriter. Each property name is sent first, and the writer is held through algk while
 * writing. Errors go to the writer rather than being rethrown, and finally always detaches and
 * closes. The tag is stored as a named string through alhb and alhc under one table key.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS1584,CS1591,CS1573,CS0472

/// <exclude/>
internal sealed partial class LabelElement3 : FontElement
{
#region Storage.

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ChildElement3 Content;
#endregion

#region Construction.

	/// <exclude/>
	public LabelElement3()
	{
		// All constructors chain here; the Element constructor can switch the flag to false with
		// InitMode.Protected.
		algc(true);
	}
	/// <exclude/>
	public LabelElement3(Atom eleName,ParseContext doc) : this()
	{
		if(!__nd9102399f31803ef01d79549(eleName,doc))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	/// <exclude/>
	public LabelElement3(ParseContext doc) : this()
	{
		if(!__nd9102399f31803ef01d79549(doc))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	/// <exclude/>
	public LabelElement3(Element doc,InitMode constructor=InitMode.Default) : this()
	{
		if(constructor==InitMode.Private)
			algc(true);
		if(constructor==InitMode.Protected)
			algc(false);
		__ne206b58d82add01ce440cdd3(doc.algm());
	}

#endregion

#region Configuration.

	/// <exclude/>
	internal override void CollectPropertyNames(List<string> s)
	{
		base.CollectPropertyNames(s);
		s.AddRange(new string[]{StringTable.adwg(1990499613),StringTable.adwg(1990500284)});
	}

#endregion

#region Types.

	/// <exclude/>
	public override ElementFlags GetPropertyCode(string nameAtom)
	{
		ElementFlags types=base.GetPropertyCode(nameAtom);
		// Names known to the base class keep its code; three more names are Text, and any other
		// name returns 0.
		if(types!=0)
			return types;

		if(nameAtom==StringTable.adwg(1990499613)
			|| nameAtom==StringTable.adwg(1990500284)
			|| nameAtom==StringTable.adwg(1990487697))
			return ElementFlags.Text;
		return types;
	}

#endregion
#region Serialization.
	/// <exclude/>
	public override void Serialize(ElementWriter serializer)
	{
		try
		{
			if(!serializer.__n44b977c5a62e178b77d1971d(this))
				return;

			base.Serialize(serializer);

			algk(serializer);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string s451=GetKind();
			if(s451==null) serializer.__n939bf9a9f8b22deef6899a7c();
			// When the kind equals this table string it is not written; a null kind is only
			// reported.
			if(s451!=StringTable.adwg(1990500284))
			{
				if(s451!=null)
					serializer.__nb37deacc37298ade0c624e89(s451);
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500284));
			ChildElement3 s452=xgd();
			if(s452==null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(s452!=null)
			{
				// A child without algn() state triggers __ne3881a5bc3975940b2d1c5f9 on the
				// attached algj() before the child writes itself; a null child is reported and
				// skipped.
				if(s452.algn()==null && algj()!=null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				s452.__nb9b449f3254bc431ac4e9941(serializer);
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
			GetTag();
		}
		catch(Exception ex)
		{
			serializer.__n5af374e949600c2c55db5594(this,ex);
		}
		finally
		{
			// This also runs after the early return above, so algk is cleared and the element is
			// closed on every path.
			algk(null);
			serializer.__nc727bfa483894b81e42e2a03(this);
		}
	}

#endregion

#region Partial.
	/// <exclude/>
	public string GetTag()
	{
		return alhb(StringTable.adwg(1990487697));
	}
	/// <exclude/>
	public void SetTag(string value)
	{
		alhc(StringTable.adwg(1990487697),value);
	}
#endregion

#region Above Partial.

/// <exclude/>
public override void Reset()
{
	base.Reset();

	Content=null;
}

#endregion
}
