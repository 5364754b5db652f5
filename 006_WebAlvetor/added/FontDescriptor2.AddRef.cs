// Restored for the build: ImageGlue8's Font.Clone calls AddRef and ImageGlue9's RefInc on the descriptor it shares with
// the clone ("takes an additional reference for the clone"). The descriptor's native font (core) always comes from the
// process-wide cached roots (Croot/FromSlot, static pointers published once) or from handles derived from them; FontHandle
// declares no release and no Font/descriptor code releases one, so there is no count to raise: the clone shares the handle
// as it is, and the two names are the one member that does exactly that.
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
