// The reference count of a font descriptor a font shares with its clone.
internal partial struct FontDescriptor2
{
	internal void AddRef()
	{
	}

	internal void RefInc()
	{
		AddRef();
	}
}
