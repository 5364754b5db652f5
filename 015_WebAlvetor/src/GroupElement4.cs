/*
 * Holds a nested element with a header and a body and writes it through an ElementWriter.
 * Constructors either validate a parse context and throw ArgumentException when that fails, or
 * copy another element's algm() state. Serialize sends each property name to the writer before its
 * value and keeps the writer attached through algk while writing. A finally block detaches the
 * writer and closes the element on every path. Reset clears both cached children.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS1584,CS1591,CS1573

/// <exclude/>
internal sealed partial class GroupElement4 : Annotation
{
#region Storage.

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected cxa Header;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement9 Body;

#endregion

#region Construction.

	/// <exclude/>
	public GroupElement4()
	{
		// Every constructor chains here, so algc(true) is the starting state; the Element
		// constructor switches it to false only for InitMode.Protected.
		algc(true);
	}
	/// <exclude/>
	public GroupElement4(Atom eleName,ParseContext doc) : this()
	{
		if(!__nd9102399f31803ef01d79549(eleName,doc))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	/// <exclude/>
	public GroupElement4(ParseContext doc) : this()
	{
		if(!__nd9102399f31803ef01d79549(doc))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	/// <exclude/>
	public GroupElement4(Element doc,InitMode constructor=InitMode.Default) : this()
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
		s.AddRange(new string[]{StringTable.adwg(1990499613),StringTable.adwg(1990482227)});
	}

#endregion

#region Dynamically produced configuration code.
	/// <exclude/>
	public override ElementFlags GetPropertyCode(string nameAtom)
	{
		ElementFlags at=base.GetPropertyCode(nameAtom);
		// A nonzero base code wins; only names unknown to the base class reach the checks below,
		// which mark three names as Nested and otherwise return 0.
		if(at!=0)
			return at;

		if(nameAtom==StringTable.adwg(1990499613)
			|| nameAtom==StringTable.adwg(1990482557)
			|| nameAtom==StringTable.adwg(1990482227))
			return ElementFlags.Nested;
		return at;
	}
#endregion
#region Serialization.
	/// <exclude/>
	public override void Serialize(ElementWriter serializer)
	{
		try
		{
			// A false return skips writing, but the finally block still runs, so the detach and
			// the close happen either way.
			if(!serializer.__n44b977c5a62e178b77d1971d(this))
				return;

			base.Serialize(serializer);

			algk(serializer);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string vn40=GetKind();
			if(vn40==null) serializer.__n939bf9a9f8b22deef6899a7c();
			// A null kind is reported through __n939bf9a9f8b22deef6899a7c and not written; a kind
			// equal to this table string is skipped; any other kind is written.
			if(vn40!=StringTable.adwg(1990483815))
			{
				if(vn40!=null)
				serializer.__nb37deacc37298ade0c624e89(vn40);
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482557));
			cxa v1=xea();
			if(v1!=null)
				v1.WriteXml(serializer);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482227));
			GroupElement9 v2=xec();
			if(v2==null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(v2!=null)
				v2.Write(serializer);
		}
		catch(Exception ex)
		{
			// Failures are handed to the writer together with this element and are not rethrown.
			serializer.__n5af374e949600c2c55db5594(this,ex);
		}
		finally
		{
			algk(null);
			serializer.__nc727bfa483894b81e42e2a03(this);
		}
	}

#endregion

#region Above Partial.

/// <exclude/>
public override void Reset()
{
	base.Reset();

	Header=null;
	Body=null;
}

#endregion
}
