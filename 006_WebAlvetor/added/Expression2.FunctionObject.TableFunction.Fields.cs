partial class Expression2
{
	partial class FunctionObject
	{
		partial class TableFunction
		{
			private FunctionSignature signature;
		}
	}
}
