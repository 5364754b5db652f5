partial struct CodeStreamCursor
{
	internal enum SeekMode
	{
		Start = 0,
		End = 1,
		First = 2,
	}
}
