/*
 * Element with a name, a required title, a nullable index, a list of child items, a primary
 * element, an outline and a decoration. Serialize writes the base properties and then each of
 * these under its key in a fixed order. It holds this element's lock the whole time, and holds the
 * child list's lock while it walks the list. GetPropertyCode sorts keys by length and first
 * character before an exact comparison. CollectPropertyNames appends three of the keys after the
 * base class's names.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics;

#region Classes

internal sealed partial class GroupElement8 : WebAlvetor.IG.Elements.Element
{

	#region Private fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<ItemElement> childItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element primaryElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected BorderElement2 outline;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TableElement decoration;
	#endregion

	#region Constructors
	#region Public constructors

	public GroupElement8() : base() { }
	public GroupElement8(WebAlvetor.IG.Atoms.Atom atom,ParseContext context) : this() { if (!IsSupported(atom,context)) throw new System.ArgumentException(StringTable.Get(1990498551)); }
	public GroupElement8(ParseContext context) : this() { if (!IsSupported(context)) throw new System.ArgumentException(StringTable.Get(1990500139)); }
	public GroupElement8(WebAlvetor.IG.Elements.Element copy,InitMode depth = InitMode.Default) : this()
	{
		if (depth == InitMode.Deep) SetDeep(true);
		if (depth == InitMode.Shallow) SetDeep(false);
		MustKeepKids(copy.GetSource());
	}
	#endregion

	#endregion

	#region Public methods

	public override bool IsSupported(WebAlvetor.IG.Atoms.Atom atomKey,ParseContext context) { return base.IsSupported(atomKey,context) && (Parent() is AtomDictionary); }
	/// <summary>
	/// Base names are added first, so the three keys here always follow them in the list.
	/// </summary>
	internal override void CollectPropertyNames(System.Collections.Generic.List<string> names)
	{ 
		base.CollectPropertyNames(names);
		names.AddRange(new[] {
			StringTable.Get(1990524646),
			StringTable.Get(1990488031),
			StringTable.Get(1990474612),
		});
	}
	 
	public override ElementFlags GetPropertyCode(string name)
	{
		ElementFlags info = base.GetPropertyCode(name);
		if (info != 0) return info;
		// A null name skips all matching and yields 0.
		if (name != null)
			{
			// Length and first character narrow each name to at most one table comparison. For
			// example, a seven-character name starting with 'E' is compared with one entry only,
			// and any other seven-character name gets 0.
			switch (name.Length)
			{
				case 1:
					switch (name[0])
					{
						// The one-character names 'S' and 'V' are decided by the character alone,
						// with no table lookup.
						case 'S':
							info = ElementFlags.Standard;
							break;
						case 'V':
							info = ElementFlags.Extension;
							break;
					}
					break;
				case 7:
					switch (name[0])
					{
						case 'E':
							if (name == StringTable.Get(1990488031)) info = ElementFlags.Standard;
							break;
						case 'P':
							if (name == StringTable.Get(1990474626)) info = ElementFlags.Extension;
							break;
					}
					break;
				case 4:
					if (name == StringTable.Get(1990524616)) info = ElementFlags.Standard;
					break;
				case 2:
					if (name == StringTable.Get(1990474617)) info = ElementFlags.Standard;
					break;
				case 6:
					if (name == StringTable.Get(1990474612)) info = ElementFlags.Extension;
					break;
			}
			}
		return info;
	}
	 
	public override void Serialize(ElementWriter output)
	{
		try
		{
			// Even on this early return the finally block releases the lock and calls FinishWrite.
			if(output.Begin((WebAlvetor.IG.Elements.Element)this) == false) return;
			base.Serialize(output);
			Lock(output);
			output.Begin(StringTable.Get(1990524616));
			string temp;
			int inner;
			temp = GetName();
			if (temp != StringTable.Get(1990482771) && temp != null) output.PropAtom(temp);
			output.Begin(StringTable.Get(1990524646));
			temp = GetTitle();
			// A missing title is reported as a rule error, and the null check that follows then
			// skips writing its value.
			if (temp == null) output.RuleError();
			if (temp != StringTable.Get(1990483554) && temp != null) output.PropAtom(temp);
			output.Begin(StringTable.Get(1990474617));
			WebAlvetor.IG.Elements.ArrayElement<ItemElement> array = GetChildItems();
			if (array != null)
			{
				// Count is read once before locking, so the loop runs over the length seen at that
				// moment.
				int length = array.Count;
				try
				{
					 // The list stays locked with this element's locker while the items are
					 // serialized, and finally unlocks it even if an item throws.
					 childItems.Lock(GetLocker());
					for (inner = 0; inner < length; inner++) {
						ItemElement element = array[inner];
						// Null entries are skipped without writing anything for their slot.
						if (element != null) element.Serialize(output);
					}
				}
				finally
				{
					 childItems.Lock(null);
				}
			}
			output.Begin(StringTable.Get(1990497220));
			WebAlvetor.IG.Elements.Element element0 = GetPrimaryElement();
			if (element0 != null && element0.Parent() is NameAtom nameAtom)
			{
				_ = nameAtom.Text;
			}
			if (element0 != null && element0 != null) element0.Serialize(output);
			output.Begin(StringTable.Get(1990474626));
			System.Nullable<int> temp0 = GetIndex();
			output.Begin(StringTable.Get(1990488031));
			BorderElement2 tempBase0 = GetOutline();
			// The outline goes through Write, while the decoration and the items use Serialize.
			if (tempBase0 != null) tempBase0.Write(output);
			output.Begin(StringTable.Get(1990474612));
			TableElement tempBase1 = GetDecoration();
			if (tempBase1 != null) tempBase1.Serialize(output);
		}
		catch (Exception invalidWriteTest)
		{
			// Any exception aborts the remaining keys and is handed to InvalidWrite.
			output.InvalidWrite(this,invalidWriteTest);
		}
		finally
		{
			Lock(null);
			output.FinishWrite(this);
		}
	}
	public string GetName() { return GetString(StringTable.Get(1990524616)); }
	public void SetName(string value) { SetString(StringTable.Get(1990524616),value); }
	public string GetTitle() { return GetString(StringTable.Get(1990524646)); }
	public void SetTitle(string value) { SetString(StringTable.Get(1990524646),value); }
	public System.Nullable<int> GetIndex() { return GetInt(StringTable.Get(1990474626)); }
	public void SetIndex(System.Nullable<int> value) { SetInt(StringTable.Get(1990474626),value); }
	/// <summary>
	/// Only the cached child fields are cleared here; name, title and index are read through
	/// GetString and GetInt and are not touched by this override.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		childItems = null;
		primaryElement = null;
		outline = null;
		decoration = null;
	}
	#endregion

	private static class SharedTemplates
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault DefaultTemplate;
		public static WebAlvetor.IG.Elements.Element.ElementDefault AlternateTemplate;
	}
}
#endregion
