/// <summary>
/// Maps a 16-bit code to a scale source, one lookup per call.
/// </summary>
internal interface IGlyphLookup
{
	IScaleSource Lookup(ushort code);
}
