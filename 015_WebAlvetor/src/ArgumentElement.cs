/*
 * Holds an argument entry that validates itself when built, reports which of its keys hold
 * integers, and writes its scalar values and child elements to an ElementWriter. WriteTo goes
 * through a fixed sequence of keys. For each key it announces the key to the writer, then emits
 * the value or has the child write itself. It calls algk with the writer at the start and with
 * null in its finally block. ClearReferences lets the base clear its own state first, then drops
 * the six cached child fields.
 */
using WebAlvetor;
using System.Runtime.CompilerServices;
internal sealed partial class ArgumentElement : NamedValueElement2
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Owner;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TextSettingElement Flags;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Names;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected HeaderPart Options;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Primary;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Secondary;
	public ArgumentElement() : base()
	{
	}
	/// <summary>
	/// When the validation call returns false, the atom does not fit this element, so the
	/// constructor throws ArgumentException rather than return a partly built object.
	/// </summary>
	public ArgumentElement(WebAlvetor.IG.Atoms.Atom a, ParseContext b) : this()
	{
		if (!this.__nd9102399f31803ef01d79549(a,b))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	public ArgumentElement(ParseContext a) : this()
	{
		if (!this.__nd9102399f31803ef01d79549(a))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	/// <summary>
	/// Only the two named InitMode values call algc: true for AtomicArray and false for
	/// AtomicArrayElement; every other mode skips it. Every path then initializes from a.algm(), so
	/// a must not be null.
	/// </summary>
	public ArgumentElement(WebAlvetor.IG.Elements.Element a, InitMode b = 0) : this()
	{
		if (b == InitMode.AtomicArray)
			this.algc(true);
		if (b == InitMode.AtomicArrayElement)
			this.algc(false);
		this.__ne206b58d82add01ce440cdd3(a.algm());
	}
	/// <summary>
	/// Base keys go in first and these two are appended after them, so the list runs from base keys
	/// to derived keys.
	/// </summary>
	internal override void AddSupportedKeys(System.Collections.Generic.List<string> a)
	{
		base.AddSupportedKeys(a);
		a.AddRange(new string[] { StringTable.adwg(1990524646), StringTable.adwg(1990499597)});
	}
	/// <summary>
	/// A nonzero base classification always wins, and only keys the base leaves at 0 reach this
	/// lookup. The switch narrows by length, then by first character, and only then compares the
	/// whole string. For example, "P" has length 1 and first character 'P', so it becomes Integer
	/// with no string comparison. "X" matches no case and stays 0, and a null key also returns 0.
	/// </summary>
	public override ElementFlags GetKeyCategory(string a)
	{
		ElementFlags f=base.GetKeyCategory(a);
		if (f != 0)
			return f;
		if(a!=null)
		{
			switch(a.Length)
			{
			case 1:
				switch(a[0])
				{
				case 'D':
				case 'P':
				case 'S':
					f = ElementFlags.Integer;
					break;
				}
				break;
			case 2:
				switch(a[0])
				{
				case 'B':
					if (a==StringTable.adwg(1990497683))
						f = ElementFlags.Integer;
					break;
				case 'C':
					if (a==StringTable.adwg(1990478006))
						f = ElementFlags.Integer;
					break;
				case 'M':
					if (a==StringTable.adwg(1990478016))
						f = ElementFlags.Integer;
					break;
				case 'P':
					if (a==StringTable.adwg(1990478015))
						f = ElementFlags.Integer;
					break;
				}
				break;
			case 4:
				if (a==StringTable.adwg(1990524616))
					f = ElementFlags.Integer;
				break;
			case 3:
				if (a==StringTable.adwg(1990478025))
					f = ElementFlags.Integer;
				break;
			}
		}
		return f;
	}
	/// <summary>
	/// The early return still runs the finally block, so algk(null) and the writer's closing call
	/// happen on every path. An exception thrown in the body goes to __n5af374e949600c2c55db5594
	/// with this element and does not reach the caller.
	/// </summary>
	public override void WriteTo(ElementWriter a)
	{
		try
		{
			if(!a.__n44b977c5a62e178b77d1971d(this))
				return;
			base.WriteTo(a);
			algk(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			{
				string d=this.GetLabel();
				// The label is written only when it is non-null and differs from the compared
				// table string; otherwise only the key announcement is left.
				if ((d!=StringTable.adwg(1990478035))&&(d!=null))
					a.__nb37deacc37298ade0c624e89( d);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			{
				string d=this.GetText();
				// Text keeps null apart from the excluded string: null gets its own writer call,
				// while the excluded string writes nothing.
				if (d==null)
					a.__n939bf9a9f8b22deef6899a7c();
				else if (d!=StringTable.adwg(1990483482))
					a.__nb37deacc37298ade0c624e89( d);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
			{
				// Child elements write themselves into the same writer, and a missing child leaves
				// only the key announcement.
				WebAlvetor.IG.Elements.Element d=this.aazf();
				if(d!=null)
					d.__nb9b449f3254bc431ac4e9941(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478006));
			this.GetCode();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499619));
			{
				TextSettingElement d=this.aazj();
				if(d!=null)
					d.__nb9b449f3254bc431ac4e9941(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478025));
			{
				System.Collections.Generic.IList<string> d=this.aazl();
				if(d!=null)
				{
					int c=d.Count;
					// Names is pointed at this.algj() only for the loop and set back to null in
					// finally, so the link is undone even if reading the list throws.
					try
					{
						this.Names.algk(this.algj());
						for(int b=0;b<c;b++)
						{
							_ = d[b];
						}
					}
					finally
					{
						this.Names.algk(null);
					}
				}
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478015));
			{
				HeaderPart d=this.aazn();
				if(d!=null)
					d.__nb9b449f3254bc431ac4e9941(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478016));
			{
				WebAlvetor.IG.Elements.Element d=this.aazp();
				if(d!=null)
					d.__nb9b449f3254bc431ac4e9941(a);
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497683));
			{
				WebAlvetor.IG.Elements.Element d=this.aazr();
				if(d!=null)
					d.__nb9b449f3254bc431ac4e9941(a);
			}
		}
		catch(System.Exception ex)
		{
			a.__n5af374e949600c2c55db5594(this,ex);
		}
		finally
		{
			this.algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}
	/// <summary>
	/// GetCode and SetCode use the same table key that WriteTo announces for its code section,
	/// through the alhh/alhi pair.
	/// </summary>
	public string GetCode()
	{
		return this.alhh(StringTable.adwg(1990478006));
	}
	public void SetCode(string a)
	{
		this.alhi(StringTable.adwg(1990478006),a);
	}
	/// <summary>
	/// The base clears first; then the six child fields are set to null so this element keeps no
	/// child references afterwards.
	/// </summary>
	public override void ClearReferences()
	{
		base.ClearReferences();
		this.Owner = null;
		this.Flags = null;
		this.Names = null;
		this.Options = null;
		this.Primary = null;
		this.Secondary = null;
	}
	private static class DelegateCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Accessor;
		public static WebAlvetor.IG.Elements.Element.ElementDefault Setter;
	}
}
