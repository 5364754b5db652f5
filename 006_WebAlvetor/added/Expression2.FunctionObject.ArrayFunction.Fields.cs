partial class Expression2
{
	partial class FunctionObject
	{
		partial class ArrayFunction
		{
			private DefineFunctionNode definition;
		}
	}
}
