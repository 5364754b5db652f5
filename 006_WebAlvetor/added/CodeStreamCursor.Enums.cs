// Restored for the build: enums nested in CodeStreamCursor, missing from every copy; their members are the names the code uses.
partial struct CodeStreamCursor
{
	internal enum SeekMode
	{
		Start = 0,
		End = 1,
		First = 2,
	}
}
