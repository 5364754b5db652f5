// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
// The ImageGlue8/9 Pen casts its public DashCap (Flat 0, Round 2, Triangle 3) to this kind and back, so the
// values are the public enum's.
internal enum DashCapKind
{
    Flat = 0,
    Round = 2,
}
