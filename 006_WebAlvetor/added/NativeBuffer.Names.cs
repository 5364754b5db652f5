// Restored for the build: NativeBuffer's fields read under other names. Pointer/ftp = Address, its one pointer
// (CharacterMapBase: `buffer.Pointer == IntPtr.Zero ? 0u : buffer.Length`; CharsetEncoder: `data == null ? IntPtr.Zero
// : data.ftp`; BitmapData's Scan0 = Pointer + offset). ftr = OwnsHandle, its one settable flag (ActionResolver sets
// `resource.ftr = true` right before Dispose, which hands OwnsHandle to the release).
internal sealed partial class NativeBuffer
{
    public System.IntPtr Pointer { get { return Address; } }
    public System.IntPtr ftp { get { return Address; } }
    public bool ftr { get { return OwnsHandle; } set { OwnsHandle = value; } }
}
