/*
 * Node that carries a colour option and a percent scale in its SettingsState. The values are read
 * from its own attributes and, in a context pass, looked up or inherited from the parent state;
 * Apply draws nothing.
 */
using WebAlvetor.ImageGlue8;

internal sealed class DocumentSettingsNode : ElementBase2
{
	public sealed class SettingsState : Cursor
	{
		public ColorParser Options;

		public double Scale;

		public SettingsState()
		{
			// -1 marks an unset scale.
			Scale = -1.0;
		}

		public override Cursor __ne206b58d82add01ce440cdd3()
		{
			// Returns a fresh default state, not a copy of this one.
			return new SettingsState();
		}
	}

	public DocumentSettingsNode(ElementBase2 parent)
		: base(parent, new SettingsState())
	{
		ReadAttributes();
	}

	public ColorParser GetOptions()
	{
		return ((SettingsState)acsh).Options;
	}

	public double GetScale()
	{
		return ((SettingsState)acsh).Scale;
	}

	public override void ReadAttributes()
	{
		base.ReadAttributes();
		SettingsState state = (SettingsState)acsh;
		string text = ResolveAttribute(StringTable.adwg(1990286402), LookupFlags.Color);
		if (text == null)
		{
			// A missing colour attribute falls back to a fixed string, so Options is never null
			// after this method.
			text = StringTable.adwg(1990286080);
		}
		state.Options = new ColorParser(this, null, text, StringTable.adwg(1990286402));
		string text2 = ResolveAttribute(StringTable.adwg(1990286428), LookupFlags.Percent);
		if (text2 != null)
		{
			state.Scale = PointParser.ParsePercent(text2);
		}
	}

	protected override void __n1748bf201d0502ae761add1d(ParseContext2 context, Cursor inherited)
	{
		base.__n1748bf201d0502ae761add1d(context, inherited);
		SettingsState state = (SettingsState)acsh;
		SettingsState parentState = (SettingsState)inherited;
		if (!context.TryLookup(StringTable.adwg(1990286402), LookupFlags.Color, out var color))
		{
			// A failed lookup copies the parent's value; a successful lookup returning null uses
			// the colour fallback, or -1 for scale.
			state.Options = parentState.Options;
		}
		else
		{
			state.Options = new ColorParser(this, context, color ?? StringTable.adwg(1990286080), StringTable.adwg(1990286402));
		}
		if (!context.TryLookup(StringTable.adwg(1990286428), LookupFlags.Percent, out var scale))
		{
			state.Scale = parentState.Scale;
		}
		else
		{
			state.Scale = ((scale == null) ? (-1.0) : PointParser.ParsePercent(scale));
		}
	}

	public sealed override void Apply(ContentStreamWriter writer, PageState state, DrawArgs args)
	{
	}
}
