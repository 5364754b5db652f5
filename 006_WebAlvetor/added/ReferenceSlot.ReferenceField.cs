// The slot field a range search fills (OfficeSession's ProcessLinks: TableOfContents sets the slot's filePath,
// Illustrations its metadata); HasField takes the same values (3: filePath, 2: metadata). The other copy's twin
// (015 ObjectReference2.SearchMode) hands its mode to HasComponent in the same way. Names of 0, 1 and 4 are not shown.
internal sealed partial class ReferenceSlot
{
	internal enum ReferenceField
	{
		Illustrations = 2,
		TableOfContents = 3
	}
}
