partial class Expression2
{
	partial class FunctionObject
	{
		partial class CallDef
		{
			private Expression2.FunctionObject.AccessorFunction callback;
			private int argumentCount;
		}
	}
}
