// Restored for the build: enums nested in ResourceElement, missing from every copy.
// ResourceElement (the lossless bitmap character) keeps the record's format byte in Loader: RecordParser's
// DefineBitsLossless reader casts the raw byte to it and reads the colour-table size only for the colour-mapped
// format; ShapeRenderer builds an indexed image for ColorMapped8 and a 4-bytes-per-pixel ARGB image for Argb32.
// Values: the public SWF format's BitmapFormat byte (3 = 8-bit colour-mapped, 5 = 32-bit ARGB / 24-bit RGB);
// 4 (15-bit RGB) is not named by the code. RecordParser named the colour-mapped value BitmapFormat.ColorMapped
// (one field, one format byte): that name now reads ImageFormat.ColorMapped8; the previous member-less
// ResourceLoader field type and the separate BitmapFormat enum (with invented values) removed.
partial class ResourceElement
{
	internal enum ImageFormat
	{
		ColorMapped8 = 3,
		Argb32 = 5,
	}
}
