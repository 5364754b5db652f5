internal sealed class GradientFill : asj, IMetricsSource, IScalable, IColorable, IPrintable
{
	public double FocalPoint;

	[global::System.Runtime.CompilerServices.SpecialName]
	public override BrushKind __n5bafd9289063d7869418235b()
	{
		// Identifies this fill to callers as a focal gradient.
		return BrushKind.FocalGradient;
	}

	double IMetricsSource.__n02c3a6fefd0ab6b01863b848
	() => FocalPoint;
}
