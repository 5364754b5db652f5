// Restored for the build: missing from every copy; its members follow from the callers.
// The points mesh of the model exporter: a MeshDataBuilder (ModelExporter assigns `new DefaultStyle()` to its
// MeshDataBuilder for ColorSpace2.Points data; DataExporter.WriteData dispatches the Points format to it and
// WriteSingleColumnData reads the base's positions/positionIndices), fixing its format at construction as
// FaceNormalCalculator (triangles) does.
internal sealed partial class DefaultStyle : MeshDataBuilder
{
	public DefaultStyle()
	{
		SetFormat(NativeTextRun.ColorSpace2.Points);
	}
}
