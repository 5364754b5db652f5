/// <summary>
/// Generates shader source for a line set drawn with per-vertex color, configured with position and
/// color mesh attributes and the given lighting mode. AppendDeclarations writes a fixed series of
/// fragments from ManifestStrings: declarations built from a prefix, a name and a semicolon, then a
/// braced body that reuses those names. AppendFragmentSource writes a shorter block with the same
/// opening fragments and a one-statement body.
/// </summary>
internal sealed class LinesetColorMaterial : ShaderCodeWriter
{
    public LinesetColorMaterial(ShaderCodeWriter.LightingMode mode) : base(ShaderCodeWriter.ShaderKind.Lineset_Color, ShaderCodeWriter.MeshAttributes.Position | ShaderCodeWriter.MeshAttributes.Color, 0, mode)
    {
    }

    public override void AppendDeclarations(System.Text.StringBuilder builder, in Indenter indenter)
    {
        // Every statement is written as the current indent, its text and indenter.Bullet; a second
        // Bullet follows where one group ends and the next begins.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
        // The names declared here and on the next four lines are reused in the body below.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463947)).Append(ManifestStrings.ResolveString(-42463969)).Append(';').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463895)).Append(ManifestStrings.ResolveString(-42463885)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463835)).Append(';').Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463862)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463843)).Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet);
        // BulletLine(1, '{') opens the body, and ItemText(1, '}') closes it at the end.
        builder.Append(indenter.BulletLine(1, '{'));
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463807)).Append(ManifestStrings.ResolveString(-42463885)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
        // Joins the three names declared with the shared prefix, in reverse declaration order,
        // separated by a repeated fragment.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463788)).Append(ManifestStrings.ResolveString(-42463862)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet);
        // Uses the name from the first declaration.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466768)).Append(ManifestStrings.ResolveString(-42463969)).Append(ManifestStrings.ResolveString(-42466800)).Append(indenter.Bullet);
        builder.Append(indenter.ItemText(1, '}'));
    }

    public override void AppendFragmentSource(System.Text.StringBuilder builder, in Indenter indenter)
    {
        // Reuses the opening fragments of the declarations, with a single body statement.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463843)).Append(indenter.Bullet).Append(indenter.Bullet);
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet);
        builder.Append(indenter.BulletLine(1, '{'));
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466718)).Append(indenter.Bullet);
        builder.Append(indenter.ItemText(1, '}'));
    }
}
