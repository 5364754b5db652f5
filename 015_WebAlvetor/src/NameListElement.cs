/*
 * Holds a list of names inside a color space element and writes it along with two further children
 * and a container record. The list is exposed through a lazily created AtomicArrayElement over
 * slot 1 of algs(), so GetNames and SetNames work on the same underlying atoms. Write stops when
 * the writer declines and holds the writer through algk while writing. It sends each name before
 * its value and hands errors to the writer.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS1584,CS1591,CS1573,CS0472

/// <summary>
/// Name list.
/// </summary>
internal sealed partial class NameListElement : ColorSpaceElement
{
#region Storage.

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private AtomicArrayElement<string> nameList;

	private static class NameDefaults
	{
		public static Element.ElementDefault DefaultNameRule;
		public static Element.ElementDefault AltNameRule;
	}

#endregion

#region Construction.

	/// <exclude/>
	public NameListElement() {}
	/// <exclude/>
	public NameListElement(Atom eleName,ParseContext doc) : this()
	{
		if(!IsValid(eleName,doc))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	/// <exclude/>
	public NameListElement(ParseContext doc) : this()
	{
		if(!__nd9102399f31803ef01d79549(doc))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	/// <exclude/>
	public NameListElement(Element doc,InitMode constructor=InitMode.Default) : this()
	{
		if(constructor==InitMode.Private)
			algc(true);
		if(constructor==InitMode.Protected)
			algc(false);
		__ne206b58d82add01ce440cdd3(doc.algm());
	}

#endregion

#region Dynamically produced configuration code.
	/// <exclude/>
	public override ElementFlags GetKeyFlags(string nameAtom)
	{
		ElementFlags at=base.GetKeyFlags(nameAtom);
		if(at!=0)
			return at;

		// A name the base class does not map falls back to String instead of the base result.
		return ElementFlags.String;
	}
#endregion
#region Serialization.
	/// <exclude/>
	public override void Write(ElementWriter serializer)
	{
		try
		{
			if(!serializer.__n44b977c5a62e178b77d1971d(this))
				return;

			base.Write(serializer);

			algk(serializer);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496761));
			IList<string> v1=GetNames();
			if(v1==null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(v1!=null)
			{
				int count=v1.Count;
				for(int index=0;index<count;++index)
					_ = v1[index];
			}

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483971));
			ColorSpaceElement v2=xei();
			if(v2==null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(v2!=null)
				v2.Write(serializer);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484005));
			DoubleArrayElement2 v3=xek();
			if(v3==null) serializer.__n939bf9a9f8b22deef6899a7c();
			if(v3!=null)
				v3.WriteTo(serializer);

			serializer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496559));
			ContainerRecord v4=xem();
			// A null container record is neither reported nor written, unlike the three properties
			// above it.
			if(v4!=null)
				v4.WriteContent(serializer);
		}
		catch(Exception ex)
		{
			serializer.__n5af374e949600c2c55db5594(this,ex);
		}
		finally
		{
			algk(null);
			serializer.__nc727bfa483894b81e42e2a03(this);
		}
	}

#endregion

#region Partial.
	/// <exclude/>
	public IList<string> GetNames()
	{
		if(nameList==null)
		{
			// Built on first call from algs()[1] and algm(), tagged with AtomicTypes.Names and
			// cached, so later calls return the same wrapper.
			nameList=new AtomicArrayElement<string>(algs()[1],algm());

			if(nameList!=null)
				nameList.aldl(AtomicTypes.Names);
		}
		return nameList;
	}
	/// <exclude/>
	public void SetNames(IList<string> value)
	{
		if(nameList==null && GetNames()==null)
		{
			algs()[1]=new AtomList();
		}
		if(GetNames()==null) return;
		// Replaces the contents in place: it clears the list, then adds each entry of value in
		// order; a null value leaves the list empty.
		nameList.Clear();
		if(value!=null)
		{
			foreach(string n in value)
				nameList.Add(n);
		}
	}
#endregion
}
