/*
 * Keeps a named table that can optionally be seeded with one array entry of five symbol
 * references. Four more subtables (arguments, values, items, elements) are created lazily. Each
 * subtable is a ScopedResolver stored under its key, and its scope is that key without the first
 * character. Each category's Declare and Resolve methods share one table and one counter. The
 * name-matching and default-name hooks are read at call time, so setting them later also changes
 * subtables that already exist.
 */
using System.Collections.Generic;

internal sealed partial class FunctionResolver : NamedTable
{
	internal delegate bool NameMatchHandler(string p0, string p1);

	internal delegate string ValueResolverHandler(string p0, IndirectObject p1);

	/// <summary>
	/// Subtable that defers to the owner's hooks. For each check it passes the owner's current
	/// handler its own scope string, and it falls back to the base behaviour when that handler is
	/// null.
	/// </summary>
	private sealed class ScopedResolver : NamedTable
	{
		private FunctionResolver owner;

		private string scope;

		public ScopedResolver(FunctionResolver owner, string scope)
		{
			this.owner = owner;
			this.scope = scope;
		}

		protected override bool IsReserved(string name)
		{
			if (owner.nameMatcher == null)
			{
				return base.IsReserved(name);
			}
			return owner.nameMatcher(scope, name);
		}

		protected override string ComputeDefaultName(IndirectObject value)
		{
			if (owner.valueResolver == null)
			{
				return base.ComputeDefaultName(value);
			}
			return owner.valueResolver(scope, value);
		}
	}

	private NamedTable argumentTable;

	/// <summary>
	/// Passed by ref into Declare or Resolve, so numbering carries on across both methods of the
	/// category until ClearEntries resets it.
	/// </summary>
	private int argumentCount;

	private NamedTable valueTable;

	private int valueCount;

	private NamedTable itemTable;

	private int itemCount;

	private NamedTable elementTable;

	private int elementCount;

	private NameMatchHandler nameMatcher;

	private ValueResolverHandler valueResolver;

	public FunctionResolver(FlagValue flag)
	{
		if (flag.Flag)
		{
			List<AtomProvider> list = new List<AtomProvider>(5);
			list.Add(new SymbolReference(ManifestStrings.ResolveString(-42048909)));
			list.Add(new SymbolReference(ManifestStrings.ResolveString(-42048946)));
			list.Add(new SymbolReference(ManifestStrings.ResolveString(-42048934)));
			list.Add(new SymbolReference(ManifestStrings.ResolveString(-42048940)));
			list.Add(new SymbolReference(ManifestStrings.ResolveString(-42048858)));
			AddEntry(ManifestStrings.ResolveString(-42048848), new ArrayValue(list));
		}
	}

	public NameMatchHandler GetNameMatcher()
	{
		return nameMatcher;
	}

	public void SetNameMatcher(NameMatchHandler handler)
	{
		nameMatcher = handler;
	}

	public ValueResolverHandler GetValueResolver()
	{
		return valueResolver;
	}

	public void SetValueResolver(ValueResolverHandler handler)
	{
		valueResolver = handler;
	}

	public override void ClearEntries()
	{
		base.ClearEntries();
		// Nulling the tables is needed because the lazy creation in DeclareIn and ResolveIn checks
		// for null. The next call then re-adds a fresh scoped table to the cleared base entries.
		argumentTable = null;
		argumentCount = 0;
		valueTable = null;
		valueCount = 0;
		itemTable = null;
		itemCount = 0;
		elementTable = null;
		elementCount = 0;
	}

	/// <summary>
	/// Creates and registers the scoped table on first use and writes it back through the ref. The
	/// callers' fields then hold it from that point on.
	/// </summary>
	private SymbolReference DeclareIn(string key, ref NamedTable table, ref int counter, string prefix, IndirectObject value)
	{
		if (table == null)
		{
			NamedTable scoped = new ScopedResolver(this, key.Substring(1));
			AddEntry(key, scoped);
			table = scoped;
		}
		return table.Declare(prefix, ref counter, value);
	}

	private SymbolReference ResolveIn(string key, ref NamedTable table, ref int counter, string prefix, IndirectObject value)
	{
		if (table == null)
		{
			NamedTable scoped = new ScopedResolver(this, key.Substring(1));
			AddEntry(key, scoped);
			table = scoped;
		}
		return table.Resolve(prefix, ref counter, value);
	}

	public SymbolReference ResolveArgument(StreamObject value)
	{
		return DeclareIn(ManifestStrings.ResolveString(-42048893), ref argumentTable, ref argumentCount, ManifestStrings.ResolveString(-42048878), value);
	}

	/// <summary>
	/// Uses the same table and counter as ResolveArgument but calls Resolve instead of Declare. The
	/// same pairing holds for values and items.
	/// </summary>
	public SymbolReference ResolveArgumentAlt(StreamObject value)
	{
		return ResolveIn(ManifestStrings.ResolveString(-42048893), ref argumentTable, ref argumentCount, ManifestStrings.ResolveString(-42048878), value);
	}

	public SymbolReference ResolveValue(IndirectObject value)
	{
		return DeclareIn(ManifestStrings.ResolveString(-42048786), ref valueTable, ref valueCount, ManifestStrings.ResolveString(-42048769), value);
	}

	public SymbolReference ResolveValueAlt(IndirectObject value)
	{
		return ResolveIn(ManifestStrings.ResolveString(-42048786), ref valueTable, ref valueCount, ManifestStrings.ResolveString(-42048769), value);
	}

	public SymbolReference ResolveItem(IndirectObject value)
	{
		return DeclareIn(ManifestStrings.ResolveString(-42046244), ref itemTable, ref itemCount, ManifestStrings.ResolveString(-42048821), value);
	}

	public SymbolReference ResolveItemAlt(IndirectObject value)
	{
		return ResolveIn(ManifestStrings.ResolveString(-42046244), ref itemTable, ref itemCount, ManifestStrings.ResolveString(-42048821), value);
	}

	public SymbolReference ResolveElement(FontObject element)
	{
		return DeclareIn(ManifestStrings.ResolveString(-42048825), ref elementTable, ref elementCount, ManifestStrings.ResolveString(-42048813), element);
	}

	/// <summary>
	/// Value is filled in only when a handle was returned, so a null Handle leaves the slot at its
	/// default.
	/// </summary>
	public Slot<FontObject> ResolveElementResult(FontObject element)
	{
		Slot<FontObject> result = default(Slot<FontObject>);
		result.Handle = ResolveIn(ManifestStrings.ResolveString(-42048825), ref elementTable, ref elementCount, ManifestStrings.ResolveString(-42048813), element);
		if (result.Handle != null)
		{
			result.Value = element;
		}
		return result;
	}
}
