/// <summary>
/// Mesh data builder that only sets its format to the RGB color space on construction.
/// </summary>
internal sealed class IntentOperation : MeshDataBuilder
{
    public IntentOperation()
    {
        SetFormat(NativeTextRun.ColorSpace2.Rgb);
    }
}
