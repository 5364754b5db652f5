namespace WebAlvetor.IG.Atoms {
    internal abstract partial class Atom {
        public byte[] GetBytes() {
            byte[] bytes = ImageGlueHelpers2.ReadBytesSkipping(handle, LookupKeys.LookupKey8, 0, 0, 0);
            System.GC.KeepAlive(this);
            return bytes;
        }
    }
}
