// Restored for the build: IccProfile members its callers use, declared nowhere.
// - onj() (ColorSpaceConverter.IccProfile's setter: `if (!IccProfile.onj()) throw`): the older copy's twin statement
//   calls IccProfile.UpdateProfile() (030 ABCpdf6/7/8 ColorSpace, IccProfile): the native property read SetProfile
//   with index 0, nonzero = the stored data was applied as the profile, then KeepAlive. Judgement: SetProfile is this
//   copy's LookupKey100, because 030's ObjectMethod declares ... GetRgb8, SetProfile, XObject, Characters, Lines,
//   Previous, EndPos, FullText, TextStart, TextNext, and here Characters, FullText, TextStart and TextNext are 102, 106,
//   107 and 108 (TextLayer reads them as such); alternative: 101 (both are used nowhere else).
// - bind() (AlternateColorSpace: the entry is absent, so "the object is bound and the lookup is tried once more"; the
//   030 ImageGlue twin resolves the object there): applying the stored profile is the one operation in view that
//   writes the profile's entries into its dictionary: onj(), result unused.
// - GetValue() (ActionResolver.6: the PDF/A output intent's profile compared with the RGB/CMYK colour-space names
//   -42252577/-42252587): the twin reads the profile's ColorSpaceSignature ("RGB"/"CMYK", 030 ABCpdf8
//   PdfAValidator.3): the ICC header's data colour space field (ICC.1, 7.2.6: bytes 16-19, four characters padded
//   with spaces). Profile streams are usually Flate-encoded: a single Flate filter is inflated (zlib data, ISO
//   32000-1 7.4.4); other encodings and data shorter than the 128-byte header give null.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

internal sealed partial class IccProfile
{
    internal bool onj()
    {
        bool result = Handle.HasProp(LookupKeys3.LookupKey100, 0);
        GC.KeepAlive(this);
        return result;
    }

    private void bind()
    {
        onj();
    }

    internal string GetValue()
    {
        byte[] data = GetBytes();
        CompressionMethod[] filters = CompressionSequence;
        if (filters.Length == 1 && filters[0] == CompressionMethod.Flate)
        {
            using (MemoryStream input = new MemoryStream(data))
            using (ZLibStream inflater = new ZLibStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                inflater.CopyTo(output);
                data = output.ToArray();
            }
        }
        else if (filters.Length != 0)
        {
            return null;
        }
        if (data.Length < 128)
            return null;
        return Encoding.ASCII.GetString(data, 16, 4).TrimEnd(' ');
    }
}
