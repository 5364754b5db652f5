// The sprite definition's lookup table (frames, items, label index) under the names the frame-jump code uses
// (Expression2.ActionBuilder: GetSettings().GetLookupTable().Index; PageLocation: the obfuscated mlw()): TileSource's one
// LookupTable getter, GetSource.
internal sealed partial class TileSource
{
	internal LookupTable GetLookupTable() { return GetSource(); }
	internal LookupTable mlw() { return GetSource(); }
}
