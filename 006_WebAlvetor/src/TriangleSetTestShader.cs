/*
 * Produces shader source text for the TriangleSet_Test kind, which uses only the position
 * attribute and no mesh uniforms; the lighting mode is passed straight to the base writer. Both
 * methods append resolved text fragments at the Indenter's current indentation. They end lines
 * with Bullet, open a block with BulletLine(1, '{') and close it with ItemText(1, '}').
 */
using System.Text;

sealed class TriangleSetTestShader : ShaderCodeWriter
{
    public TriangleSetTestShader(ShaderCodeWriter.LightingMode a) : base(ShaderCodeWriter.ShaderKind.TriangleSet_Test, ShaderCodeWriter.MeshAttributes.Position, ShaderCodeWriter.MeshUniforms.None, a)
    {
    }

    public override void AppendDeclarations(StringBuilder a, in Indenter b)
    {
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(b.Bullet).Append(b.Bullet);
        // The name fragment appended here is used again inside the block at the end of this
        // method.
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463947)).Append(ManifestStrings.ResolveString(-42463969)).Append(';').Append(b.Bullet).Append(b.Bullet);
        // Three statements share one leading fragment and each ends with ';'. The three name
        // fragments are combined again inside the block.
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463835)).Append(';').Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463862)).Append(';').Append(b.Bullet).Append(b.Bullet);
        // The opening brace from BulletLine must stay paired with the closing ItemText call at the
        // end of the method.
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(b.Bullet).Append(b.BulletLine(1, '{'));
        // Joins the three names declared above in reverse order, using the same separator fragment
        // between them.
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463788)).Append(ManifestStrings.ResolveString(-42463862)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(b.Bullet);
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42466768)).Append(ManifestStrings.ResolveString(-42463969)).Append(ManifestStrings.ResolveString(-42466800)).Append(b.Bullet);
        a.Append(b.ItemText(1, '}'));
    }

    public override void AppendFragmentSource(StringBuilder a, in Indenter b)
    {
        // The fragment source starts with the same leading fragment and block opener as the
        // declarations, but the block holds a single statement.
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(b.Bullet).Append(b.Bullet);
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(b.Bullet).Append(b.BulletLine(1, '{'));
        a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42466750)).Append(b.Bullet);
        a.Append(b.ItemText(1, '}'));
    }
}
