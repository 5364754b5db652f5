internal sealed partial class NativeBuffer
{
    public System.IntPtr Pointer { get { return Address; } }
    public System.IntPtr ftp { get { return Address; } }
    public bool ftr { get { return OwnsHandle; } set { OwnsHandle = value; } }
}
