internal sealed partial class DefaultStyle : MeshDataBuilder
{
	public DefaultStyle()
	{
		SetFormat(NativeTextRun.ColorSpace2.Points);
	}
}
