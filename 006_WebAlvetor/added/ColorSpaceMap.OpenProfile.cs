// Restored for the build: XpsDocumentWriter opens a colour space's ICC profile as
// `using (StreamContainer icc = map.OpenProfile())` (null when there is none; FileName names the colour context,
// Stream is its data) and disposes it: ColorSpaceMap's one StreamContainer source that hands out a fresh container
// per call is LoadStreamData (GetStream/GetStreamText keep their own cached one, which must not be disposed).
internal sealed partial class ColorSpaceMap
{
    public StreamContainer OpenProfile()
    {
        return LoadStreamData();
    }
}
