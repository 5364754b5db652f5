/*
 * Conversion result holding a PatternSpec. Create builds one and sets its pattern, and Reset
 * restores the default spec before the base state reset.
 */
using Atoms = WebAlvetor.IG.Atoms;
using Elements = WebAlvetor.IG.Elements;
using System.Resources;

internal sealed class ValueWrapper:ConversionResult
{
	public ValueWrapper():base(default(PatternSpec))
	{
	}

	public static ValueWrapper Create(PatternSpec spec)
	{
		ValueWrapper wrapper= new ValueWrapper();
		wrapper.SetValue(spec);
		return wrapper;
	}
	public void SetValue(PatternSpec spec)
	{
		Pattern = spec;
	}
	protected override void Reset(bool disposing)
	{
		Pattern=default(PatternSpec);
		base.ResetState(disposing);
	}
}
