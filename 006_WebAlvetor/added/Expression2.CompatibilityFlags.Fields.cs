// Restored for the build: fields of Expression2.CompatibilityFlags missing from every copy; their types follow from what the code stores in them.
partial class Expression2
{
	partial class CompatibilityFlags
	{
		private bool legacy;
		private bool modern;
	}
}
