// Restored for the build: ib_Entry saves its read state as `new ObjectHandle(_data, _length, _position)` and restores it
// as `_data = state.Data; _length = state.Length; _position = state.Slot`: Data = Pointer, Length = Index (the
// constructor's order).
internal partial struct ObjectHandle
{
	public System.IntPtr Data { get { return Pointer; } }
	public uint Length { get { return Index; } }
}
