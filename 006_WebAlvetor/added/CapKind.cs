// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
// DrawingRecorder.WriteLineCap writes (int)cap as the PDF line-cap operand, so the values are the PDF
// line cap styles (butt 0, round 1, projecting square 2); a zeroed graphics state is then PDF's initial
// butt cap. Flat is the same cap as Butt: GeometryPath tests Flat where GraphicsCanvas tests Butt.
internal enum CapKind
{
    Butt = 0,
    Flat = 0,
    Round = 1,
    Square = 2,
}
