// Restored for the build: fields of Expression2.FunctionObject.TableFunction missing from every copy; their types follow from what the code stores in them.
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
