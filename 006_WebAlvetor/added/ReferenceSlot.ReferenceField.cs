// The slot field a range search fills.
internal sealed partial class ReferenceSlot
{
	internal enum ReferenceField
	{
		Illustrations = 2,
		TableOfContents = 3
	}
}
