partial class Expression2
{
	partial class CompatibilityFlags
	{
		private bool legacy;
		private bool modern;
	}
}
