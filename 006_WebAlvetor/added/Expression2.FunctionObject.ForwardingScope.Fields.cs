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
