// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
// One metadata kind can carry several names: ImageGlue6's Graphic sets IPTC where XImage (ImageGlue7) and
// ImageGlue9's Metadata set Iptc (the same statement of the twin load paths); ImageGlue9 sets and exports
// ImageResourceBlocks where XImage sets Photoshop and PhotoshopData exports photoshopIRB: aliases.
// Open: ReadOptions keeps these as a bit set (flags |= value; (flags & value) == value) handed to the engine
// as its load flags, so Exif = 0 can never be tested; the engine's codes are not shown by the code.
internal enum ExportFormat
{
    Exif = 0,
    Iptc = 1,
    Photoshop = 3,
    IPTC = Iptc,
    ImageResourceBlocks = Photoshop,
    photoshopIRB = Photoshop,
}
