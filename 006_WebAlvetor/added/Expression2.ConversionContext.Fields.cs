internal abstract partial class Expression2
{
	internal sealed partial class ConversionContext
	{
		public readonly Expression2.ViewportNode viewportNode;

		public Expression2.FunctionObject referenceFunction => objectConstructor;
	}
}
