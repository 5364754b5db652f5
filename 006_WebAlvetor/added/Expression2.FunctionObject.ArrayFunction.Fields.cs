// Restored for the build: fields of Expression2.FunctionObject.ArrayFunction missing from every copy; their types follow from what the code stores in them.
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
