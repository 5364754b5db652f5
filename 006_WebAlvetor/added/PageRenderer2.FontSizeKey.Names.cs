// Restored for the build: DrawingRecorder formats a resource name from a FontSizeKey as `key.Id`; the key's one field is
// its double Value.
internal sealed partial class PageRenderer2
{
	internal partial struct FontSizeKey
	{
		public double Id { get { return Value; } }
	}
}
