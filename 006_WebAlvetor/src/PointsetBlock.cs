/*
 * Emits shader source for the pointset test kind. It uses only the position attribute and no mesh
 * uniforms, and the caller chooses the lighting. Both methods append lines built from resolved
 * string fragments. Each line starts with the current indent, and each method closes a braced
 * block through the Indenter.
 */
using System.Text;

internal sealed class PointsetBlock : ShaderCodeWriter
{
    public PointsetBlock(ShaderCodeWriter.LightingMode lighting)
        : base(ShaderCodeWriter.ShaderKind.Pointset_Test, ShaderCodeWriter.MeshAttributes.Position, ShaderCodeWriter.MeshUniforms.None, lighting)
    {
    }

    /// <summary>
    /// The three names appended after the shared prefix on the declaration lines are joined again
    /// inside the block, in reverse order and with one separator fragment between them. The name
    /// from the first declaration line reappears in the block's last line.
    /// </summary>
    public override void AppendDeclarations(System.Text.StringBuilder builder, in Indenter indent)
    {
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indent.Bullet).Append(indent.Bullet);
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463947)).Append(ManifestStrings.ResolveString(-42463969)).Append(';').Append(indent.Bullet).Append(indent.Bullet);
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indent.Bullet);
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463835)).Append(';').Append(indent.Bullet);
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463862)).Append(';').Append(indent.Bullet).Append(indent.Bullet);
        // BulletLine(1, '{') after this header opens the block and ItemText(1, '}') closes it, so
        // the lines between belong to that block.
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indent.Bullet);
        builder.Append(indent.BulletLine(1, '{'));
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42466627)).Append(indent.Bullet);
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463788)).Append(ManifestStrings.ResolveString(-42463862)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indent.Bullet);
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42466768)).Append(ManifestStrings.ResolveString(-42463969)).Append(ManifestStrings.ResolveString(-42466800)).Append(indent.Bullet);
        builder.Append(indent.ItemText(1, '}'));
    }

    /// <summary>
    /// Starts with the same fragment and block header as AppendDeclarations, but the block holds a
    /// single line.
    /// </summary>
    public override void AppendFragmentSource(System.Text.StringBuilder builder, in Indenter indent)
    {
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indent.Bullet).Append(indent.Bullet);
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indent.Bullet);
        builder.Append(indent.BulletLine(1, '{'));
        builder.Append(indent.GetIndent()).Append(ManifestStrings.ResolveString(-42466750)).Append(indent.Bullet);
        builder.Append(indent.ItemText(1, '}'));
    }
}
