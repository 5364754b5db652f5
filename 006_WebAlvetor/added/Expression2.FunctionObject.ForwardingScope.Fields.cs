// Restored for the build: fields of Expression2.FunctionObject.ForwardingScope missing from every copy; their types follow from what the code stores in them.
partial class Expression2
{
	partial class FunctionObject
	{
		partial class ForwardingScope
		{
			private Expression2.ScriptObject outerScope;
		}
	}
}
