// Restored for the build: LineLayoutWriter writes a text run as glyphs only when it is filled or stroked alone and the
// chosen colour (the copied frame's primary / secondary style colour, PairStoreResultBase.GetPrimaryItem/
// GetSecondaryItem) has `zjs == 0`; the run's colour is then written by StyleKey.FontName as FormatTriple, the three
// colour bytes without the alpha (R holds the alpha: ColorSpaceInfo builds colours as FromBytes(alpha ×255, r, g, b)).
// Judgement: zjs is the colour's transparency (255 - alpha), so a run whose colour the alpha-less text cannot carry is
// not written as glyphs; alternative: the alpha byte itself (would skip every opaque run).
internal partial struct Color32
{
    public byte zjs { get { return (byte)(255 - R); } }
}
