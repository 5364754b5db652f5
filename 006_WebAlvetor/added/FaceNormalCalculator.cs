// Restored for the build: missing from every copy; its members follow from the callers.
// The triangle mesh of the model exporter: a MeshDataBuilder (ModelExporter fills it with the base's AddPositions/
// AddColors/AddColorSecondaries/AddFaces/SetName and normal-attribute hooks; DataExporter reads the base's
// positions/positionIndices/colors lists), the one the writer dispatch takes for ColorSpace2.Triangles, as
// IntentOperation is the lines mesh and fixes its format at construction.
internal sealed partial class FaceNormalCalculator : MeshDataBuilder
{
	public FaceNormalCalculator()
	{
		SetFormat(NativeTextRun.ColorSpace2.Triangles);
	}
}
