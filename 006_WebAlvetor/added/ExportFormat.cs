internal enum ExportFormat
{
    Exif = 0,
    Iptc = 1,
    Photoshop = 3,
    IPTC = Iptc,
    ImageResourceBlocks = Photoshop,
    photoshopIRB = Photoshop,
}
