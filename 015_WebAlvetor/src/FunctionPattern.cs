/*
 * Pattern value whose name resolution goes through a cwl function built from the given builders.
 * The private copy constructor shares that same cwl instance.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed class FunctionPattern : BoundValue
{
	public FunctionPattern(ObjectReference reference, KnownNames names, string name, ExpressionBuilder[] builders) : base(reference, names, name)
	{
		this.Function = new cwl(Options2.Standard, builders);
	}

	private FunctionPattern(FunctionPattern source, bjb[] bindings) : base(source, bindings)
	{
		this.Function = source.Function;
	}

	/// <summary>
	/// Returns ygd when no builder is produced or the builder has no inner value, and lets an
	/// ElementGroup5 answer through its own method. The fallback argument reaches only the final
	/// delegated call.
	/// </summary>
	public override KnownNames __n307a92e59c62fceadecb39db(IAtomTable table, ParseContext context, Atom first, Atom second, KnownNames fallback)
	{
		ExpressionBuilder.ReferencePair pair = default(ExpressionBuilder.ReferencePair);
		ExpressionBuilder builder = this.Function.__n886cb1ec5a092f57adfc484d(table, context, first, second, new List<ExpressionBuilder>(), ref pair);
		if (builder == null)
		{
			return this.ygd;
		}
		ElementGroup5 group = builder as ElementGroup5;
		if (group != null)
		{
			return group.__n293b52b2e458971f7ba6b74f();
		}
		if (builder.__ne5b3919943638a94542a069a() == null)
		{
			return this.ygd;
		}
		return builder.__ne5b3919943638a94542a069a().__n307a92e59c62fceadecb39db(table, context, first, second, fallback);
	}

	public override Mode GetPatternType()
	{
		return Mode.None;
	}

	public override bool UsesFixedResolution()
	{
		return true;
	}

	public readonly cwl Function;
}
