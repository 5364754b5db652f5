/*
 * Writes a form field made of a kind string, a list of ArrayBase children and a nullable integer
 * count to an ElementWriter, each under its own key. GetNodeType types all three names as String,
 * but only after the base class returns 0. AddKeys adds only the kind name to the base key list.
 * Reset clears the children field along with the base state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class ArrayElementGroup : FormField
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ArrayBase> Children2;
	private static class SharedStateHolder
	{
		public static Element.ElementDefault Definition;
	}
	/// <summary>
	/// The default constructor never calls algc, so with InitMode.Default the copying constructor
	/// leaves it untouched.
	/// </summary>
	public ArrayElementGroup()
	{
	}
	public ArrayElementGroup(Atom c, ParseContext d): this()
	{
		if(IsValid(c,d) == false)
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}
	public ArrayElementGroup(ParseContext c): this()
	{
		if(IsValid(c) == false)
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}
	public ArrayElementGroup(Element c, InitMode d = InitMode.Default): this()
	{
		if(d == InitMode.Protected)
		{
			algc(true);
		}
		if(d == InitMode.Unprotected)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(c.algm());
	}
	internal override void AddKeys(List<string> c)
	{
		base.AddKeys(c);
		c.AddRange(new string[]{StringTable.adwg(1990524646)});
	}
	/// <summary>
	/// A non-zero base type is returned as is. Otherwise the three names that Write announces map
	/// to String, and any other name stays 0.
	/// </summary>
	public override ElementFlags GetNodeType(string c)
	{
		ElementFlags d = base.GetNodeType(c);
		if(d != 0)
		{
			return d;
		}
		if(c == StringTable.adwg(1990524646) || c == StringTable.adwg(1990480833) || c == StringTable.adwg(1990480304))
		{
			d = ElementFlags.String;
		}
		return d;
	}
	public override void Write(ElementWriter s)
	{
		// A thrown exception is passed to the writer with this element. The finally block runs on
		// every exit path, including the early return.
		try
		{
			if(s.__n44b977c5a62e178b77d1971d(this) == false)
			{
				return;
			}
			base.Write(s);
			algk(s);
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			string s1 = GetKind();
			// A missing kind triggers the writer's __n939bf9a9f8b22deef6899a7c call. A kind equal
			// to the excluded table value is skipped, and only other values are written.
			if(s1 == null)
			{
				s.__n939bf9a9f8b22deef6899a7c();
			}
			if(s1 != StringTable.adwg(1990499929) && s1 != null)
			{
				s.__nb37deacc37298ade0c624e89(s1);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480833));
			int j3;
			ArrayElement<ArrayBase> t2 = pch();
			if(t2 != null)
			{
				int j2 = t2.Count;
				// Children2 is bound to algj() while the children are walked and is reset in
				// finally. Null slots are skipped, so a list of three with one null entry writes
				// two children.
				try
				{
					Children2.algk(algj());
					for(j3 = 0; j3 < j2; j3++)
					{
						ArrayBase child = t2[j3];
						if(child != null)
						{
							child.WriteTo(s);
						}
					}
				}
				finally
				{
					Children2.algk(null);
				}
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480304));
			GetCount();
		}
		catch(System.Exception e4)
		{
			s.__n5af374e949600c2c55db5594(this,e4);
		}
		finally
		{
			algk(null);
			s.__nc727bfa483894b81e42e2a03(this);
		}
	}
	/// <summary>
	/// Count is stored as a nullable int under the last key that Write announces.
	/// </summary>
	public int? GetCount()
	{
		return alhd(StringTable.adwg(1990480304));
	}
	public void SetCount(int? c)
	{
		alhe(StringTable.adwg(1990480304),c);
	}
	public override void Reset()
	{
		base.Reset();
		Children2 = null;
	}
}
