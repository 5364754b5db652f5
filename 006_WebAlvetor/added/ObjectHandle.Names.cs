internal partial struct ObjectHandle
{
	public System.IntPtr Data { get { return Pointer; } }
	public uint Length { get { return Index; } }
}
