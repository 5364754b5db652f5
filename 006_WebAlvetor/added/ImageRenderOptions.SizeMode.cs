// Restored for the build: the canvas sizing mode of the ImageGlue6 drawing options, which the code names
// ImageRenderOptions.SizeMode (PathTextLayout, the shape drawer) and ImageRenderOptions itself uses unqualified;
// a previous helper had declared it top-level with sequential values (added/SizeMode.cs, removed). It is the
// ResizeType of the other copy of these options (030 ImageGlue6/DrawOptions.cs, paired member by member), whose
// order gives the values: AlwaysResize = Unset (the value both Reset methods set), ResizeDefaultOrBigger = MinLock
// (ApplySizeChecked / ResizeTheCanvas raise each side to at least 256), NeverResize = Lock (both return
// unchanged). Auto and Fit are the names of two of these at other call sites: PathTextLayout.Draw promotes to
// Auto where 030's XText.Draw promotes to ResizeDefaultOrBigger, and the shape drawer sets Fit after its own
// resize where 030's XShape sets NeverResize. None: PathTextLayout's test before that promotion is 030's
// `ResizeDefault`, a member 030's own enum lacks; the code only compares these members by name (no number crosses
// into or out of the enum), so it gets the next distinct value.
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
