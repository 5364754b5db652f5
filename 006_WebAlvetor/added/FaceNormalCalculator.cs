internal sealed partial class FaceNormalCalculator : MeshDataBuilder
{
	public FaceNormalCalculator()
	{
		SetFormat(NativeTextRun.ColorSpace2.Triangles);
	}
}
