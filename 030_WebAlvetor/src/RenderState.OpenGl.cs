/*
 * Builds the vertex and fragment source text for a shader writer whose mesh inputs are position
 * and texture coordinates and whose uniform is a diffuse texture, and separately holds a small
 * per-owner settings object. Callers pass a StringBuilder and a ShaderContext to WriteVertexCode
 * and WriteFragmentCode. Each emitted line is assembled from StringTable entries and indented
 * through the context, and each function body is wrapped by the context's curly-brace helpers.
 * ConnectionSettings shares no state with the writer.
 */
using System.Text;

internal sealed class TriangleTextureWriter : ShaderWriterBase
{
    /// <summary>
    /// Position and TexCoord are OR-ed into one flags value, so the base receives both attributes
    /// together; the caller's args are passed straight through.
    /// </summary>
    public TriangleTextureWriter(ShaderWriterBase.ShaderWriterArgs attributes)
        : base(
            ShaderWriterBase.ShaderKind.TriangleSet_Texture,
            ShaderWriterBase.MeshAttributes.Position | ShaderWriterBase.MeshAttributes.TexCoord,
            ShaderWriterBase.MeshUniforms.DiffuseTexture, attributes)
    {
    }

    public override void WriteVertexCode(StringBuilder sb, in ShaderContext t)
    {
        // Every line starts with t.Indent() and ends with t.NewLine; a second NewLine leaves a
        // blank line between groups.
        sb.Append(t.Indent()).Append(StringTable.GetString(1402584798)).Append(t.NewLine).Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402584765)).Append(StringTable.GetString(1402584707)).Append(';').Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402578776)).Append(StringTable.GetString(1402584847)).Append(';').Append(t.NewLine).Append(t.NewLine);
        // These three declarations share one prefix entry and differ only in the name entry
        // appended after it.
        sb.Append(t.Indent()).Append(StringTable.GetString(1402584695)).Append(StringTable.GetString(1402584667)).Append(';').Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402584695)).Append(StringTable.GetString(1402584621)).Append(';').Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402584695)).Append(StringTable.GetString(1402584638)).Append(';').Append(t.NewLine).Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402578734)).Append(t.NewLine).Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402585059)).Append(t.NewLine);
        // OpenCurly and CloseCurly both use depth 1, so the body between them is enclosed by one
        // matching pair.
        sb.Append(t.OpenCurly(1, '{'));
        sb.Append(t.Indent()).Append(StringTable.GetString(1402578699)).Append(StringTable.GetString(1402584847)).Append(';').Append(t.NewLine).Append(t.NewLine);
        // Joins the three names declared above in reverse order, with one separator entry between
        // them, into a single statement.
        sb.Append(t.Indent()).Append(StringTable.GetString(1402585052)).Append(StringTable.GetString(1402584638)).Append(StringTable.GetString(1402585006)).Append(StringTable.GetString(1402584621)).Append(StringTable.GetString(1402585006)).Append(StringTable.GetString(1402584667)).Append(';').Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402585016)).Append(StringTable.GetString(1402584707)).Append(StringTable.GetString(1402584984)).Append(t.NewLine);
        sb.Append(t.CloseCurly(1, '}'));
    }

    public override void WriteFragmentCode(System.Text.StringBuilder sb, in ShaderContext t)
    {
        // Begins with the same header and function framing entries as the vertex code.
        sb.Append(t.Indent()).Append(StringTable.GetString(1402584798)).Append(t.NewLine).Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402578717)).Append(StringTable.GetString(1402584211)).Append(';').Append(t.NewLine).Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402578734)).Append(t.NewLine).Append(t.NewLine);
        sb.Append(t.Indent()).Append(StringTable.GetString(1402585059)).Append(t.NewLine);
        sb.Append(t.OpenCurly(1, '{'));
        // Refers to the name entry declared a few lines above, inside the single statement of the
        // body.
        sb.Append(t.Indent()).Append(StringTable.GetString(1402578150)).Append(StringTable.GetString(1402584211)).Append(StringTable.GetString(1402578118)).Append(t.NewLine);
        sb.Append(t.CloseCurly(1, '}'));
    }
}

internal sealed class ConnectionSettings
{
    /// <summary>
    /// Set only in the constructor and never reassigned.
    /// </summary>
    public readonly RenderHost Owner;
    public int TimeoutMs;
    public bool IsEnabled;

    public ConnectionSettings(RenderHost owner)
    {
        Owner = owner;
        // TimeoutMs starts at 5000, while IsEnabled keeps its default of false until a caller sets
        // it.
        TimeoutMs = 5000;
    }
}
