internal sealed partial class ImageRenderOptions
{
    internal enum SizeMode
    {
        Unset = 0,
        MinLock = 1,
        Lock = 2,
        None = 3,
        Auto = MinLock,
        Fit = Lock,
    }
}
