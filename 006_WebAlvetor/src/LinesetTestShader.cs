using System.Text;

#nullable enable

/// <summary>
/// Writes the source for the Lineset_Test shader kind. It takes the position attribute only and no
/// uniforms.
/// </summary>
sealed class LinesetTestShader : ShaderCodeWriter
{
	public LinesetTestShader(LightingMode lighting) :
		base(ShaderCodeWriter.ShaderKind.Lineset_Test, MeshAttributes.Position, MeshUniforms.None, lighting)
	{
	}

	public override void AppendDeclarations(StringBuilder builder, in Indenter indenter)
	{
		// Each line starts with the indenter's current indent. Keep that order if lines are added,
		// or the emitted source loses its layout.
		builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
		builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463947)).Append(ManifestStrings.ResolveString(-42463969)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
		builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet).Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463835)).Append(';').Append(indenter.Bullet).Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463862)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
		// The BulletLine(1, '{') here pairs with the ItemText(1, '}') at the end of the next
		// statement. Change their level arguments together.
		builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet).Append(indenter.BulletLine(1, '{'));
		builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463788)).Append(ManifestStrings.ResolveString(-42463862)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet).Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466768)).Append(ManifestStrings.ResolveString(-42463969)).Append(ManifestStrings.ResolveString(-42466800)).Append(indenter.Bullet).Append(indenter.ItemText(1, '}'));
	}

	/// <summary>
	/// Repeats the first line of AppendDeclarations, then writes a single statement inside the same
	/// brace pair.
	/// </summary>
	public override void AppendFragmentSource(StringBuilder builder, in Indenter indenter)
	{
		builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
		builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet).Append(indenter.BulletLine(1, '{')).Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466750)).Append(indenter.Bullet).Append(indenter.ItemText(1, '}'));
	}
}
