// Restored for the build: nb.cs reads the axis's cosine as aelo: slope = Sin / aelo, intercept = Cross / aelo,
// angle = Atan2(Sin, aelo): aelo = Cos.
internal partial struct RotatedAxis
{
    public double aelo { get { return Cos; } }
}
