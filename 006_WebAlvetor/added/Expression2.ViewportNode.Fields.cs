// Restored for the build: fields of Expression2.ViewportNode missing from every copy; their types follow from what the code stores in them.
partial class Expression2
{
	partial class ViewportNode
	{
		private double start;
		private double end;
		private bool active;
		private ScaleMode mode;
		private AnchorFlags unit;
		private System.Collections.Generic.List<Expression2.ScriptObject> listeners;
	}
}
