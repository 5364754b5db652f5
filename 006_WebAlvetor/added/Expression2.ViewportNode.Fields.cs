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
