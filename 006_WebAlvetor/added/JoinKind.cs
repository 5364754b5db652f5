// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
// DrawingRecorder.WriteLineJoin writes (int)join as the PDF line-join operand, so the values are the PDF
// line join styles (miter 0, round 1, bevel 2); a zeroed graphics state is then PDF's initial miter join.
internal enum JoinKind
{
    Miter = 0,
    Round = 1,
    Bevel = 2,
}
