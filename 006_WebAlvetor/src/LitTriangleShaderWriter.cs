/*
 * Builds the text of the two shader programs for colored, lit triangle sets; every code fragment
 * comes from ManifestStrings by integer id. The constructor turns the lighting mode into the
 * attribute and uniform sets given to MeshShaderBase. Both Append methods write the base header
 * and declarations first, then their own lines, branching on the normal-map flag. The helpers Text
 * and WriteLine assemble each line.
 */
using System.Text;

sealed class LitTriangleShaderWriter : MeshShaderBase
{
	/// <summary>
	/// ModeToAttrs and ModeToUniforms are static because an instance member cannot be used in a
	/// base(...) argument list.
	/// </summary>
	public LitTriangleShaderWriter(ShaderCodeWriter.LightingMode mode)
		: base(ShaderCodeWriter.ShaderKind.TriangleSet_Color_Light, ModeToAttrs(mode), ModeToUniforms(mode), mode) {
	}

	public override void AppendDeclarations(StringBuilder b, in Indenter indent)
	{
		AppendHeader(b, in indent, true, true);
		AppendAttributes(b, in indent);

		// This is the same flag the constructor used to pick attributes and uniforms, so the extra
		// normal-map lines match the inputs the base declares.
		var hasNormalMaps = (GetLightingMode() & ShaderCodeWriter.LightingMode.EnableNormalMaps) != 0;

		AppendAttributeDeclarations(b, in indent);
		AppendLightingDeclarations(b, in indent, true, true, true, true, false, true, false);

		// These preamble lines are repeated in AppendFragmentSource, so a change to one copy must
		// be made in the other.
		WriteLine(b, in indent, Text(-42463843));
		WriteLine(b, in indent, Text(-42467162));
		WriteLine(b, in indent, Text(-42467174));
		if (hasNormalMaps)
		{
			WriteLine(b, in indent, Text(-42467073));
			WriteLine(b, in indent, Text(-42467118));
			b.Append(indent.Bullet);
		}
		else
		{
			WriteLine(b, in indent, Text(-42467014));
			b.Append(indent.Bullet);
		}

		WriteLine(b, in indent, Text(-42463745));
		// BulletLine(1, '{') opens a nested block, and the matching ItemText(1, '}') below closes
		// it.
		b.Append(indent.BulletLine(1, '{'));
		WriteLine(b, in indent, Text(-42463807), Text(-42463885), ";");
		if (hasNormalMaps)
		{
			WriteLine(b, in indent, Text(-42467047), Text(-42466607), ";");
		}
		b.Append(indent.Bullet);

		// The fragments are joined with no separator, so the caller supplies every piece of
		// punctuation, such as "." and ";".
		WriteLine(b, in indent, Text(-42466975), Text(-42463835), Text(-42466758), Text(-42463913), Text(-42467005), Text(-42463969), Text(-42466990));
		b.Append(indent.Bullet);
		WriteLine(b, in indent, Text(-42466899), Text(-42463835), Text(-42466918), Text(-42467231), ".", Text(-42466927), Text(-42466848));
		b.Append(indent.Bullet);

		// Three lines of the same shape differ only in their sixth fragment. The path without
		// normal maps emits one line of that shape, using the same fragment as the first line
		// here.
		if (hasNormalMaps)
		{
			WriteLine(b, in indent, Text(-42466823), Text(-42463835), Text(-42466918), Text(-42467281), Text(-42466758), Text(-42466578), Text(-42466848));
			WriteLine(b, in indent, Text(-42466859), Text(-42463835), Text(-42466918), Text(-42467281), Text(-42466758), Text(-42466561), Text(-42466848));
			WriteLine(b, in indent, Text(-42465786), Text(-42463835), Text(-42466918), Text(-42467281), Text(-42466758), Text(-42466611), Text(-42466848));
			b.Append(indent.Bullet);
			WriteLine(b, in indent, Text(-42465679));
			b.Append(indent.Bullet);
		}
		else
		{
			WriteLine(b, in indent, Text(-42465655), Text(-42463835), Text(-42466918), Text(-42467281), Text(-42466758), Text(-42466578), Text(-42466848));
			b.Append(indent.Bullet);
		}

		WriteLine(b, in indent, Text(-42465568), Text(-42463862), Text(-42465547));
		b.Append(indent.ItemText(1, '}'));
	}

	/// <summary>
	/// Unlike AppendDeclarations, this also writes uniforms and their declarations, passes a
	/// different set of flags to AppendLightingDeclarations, and calls AppendMainFunction before
	/// its body.
	/// </summary>
	public override void AppendFragmentSource(StringBuilder b, in Indenter indent)
	{
		AppendHeader(b, in indent, true, true);
		AppendAttributes(b, in indent);
		AppendUniforms(b, in indent);

		var hasNormalMaps = (GetLightingMode() & ShaderCodeWriter.LightingMode.EnableNormalMaps) != 0;

		AppendUniformDeclarations(b, in indent);
		AppendLightingDeclarations(b, in indent, false, false, false, false, false, true, true);

		WriteLine(b, in indent, Text(-42463843));
		WriteLine(b, in indent, Text(-42467162));
		WriteLine(b, in indent, Text(-42467174));
		if (hasNormalMaps)
		{
			WriteLine(b, in indent, Text(-42467073));
			WriteLine(b, in indent, Text(-42467118));
			b.Append(indent.Bullet);
		}
		else
		{
			WriteLine(b, in indent, Text(-42467014));
			b.Append(indent.Bullet);
		}

		WriteLine(b, in indent, Text(-42465490));
		WriteLine(b, in indent, Text(-42465487));
		WriteLine(b, in indent, Text(-42465426));
		WriteLine(b, in indent, Text(-42465465));
		WriteLine(b, in indent, Text(-42465347));
		WriteLine(b, in indent, Text(-42465302));
		b.Append(indent.Bullet);

		AppendMainFunction(b, in indent);

		WriteLine(b, in indent, Text(-42463745));
		// Three blocks open here and at the two later BulletLine(1, '{') calls. The closes at the
		// first two ItemText calls pair with the later opens, and the final ItemText closes this
		// outer block.
		b.Append(indent.BulletLine(1, '{'));
		WriteLine(b, in indent, Text(-42465291), Text(-42287276), ".", Text(-42465321), Text(-42466267));
		// Indent(1) is balanced by the Outdent(1, true) on the next line.
		b.Append(indent.Indent(1)).Append(Text(-42466249));
		b.Append(indent.Outdent(1, true)).Append(indent.Bullet).Append(indent.Bullet);

		WriteLine(b, in indent, Text(-42466303));
		WriteLine(b, in indent, Text(-42466203));
		WriteLine(b, in indent, Text(-42466215), Text(-42287276), ".", Text(-42466119), Text(-42466800));
		WriteLine(b, in indent, Text(-42466168), Text(-42287276), ".", Text(-42242600), ";");
		b.Append(indent.Bullet);

		WriteLine(b, in indent, Text(-42466065), Text(-42467231), ".", Text(-42466054), Text(-42466058));
		b.Append(indent.BulletLine(1, '{'));
		if (hasNormalMaps)
		{
			WriteLine(b, in indent, Text(-42466105), Text(-42466446), Text(-42465990));
			WriteLine(b, in indent, Text(-42466029));
			b.Append(indent.Bullet);
		}
		else
		{
			WriteLine(b, in indent, Text(-42465981));
			b.Append(indent.Bullet);
		}

		WriteLine(b, in indent, Text(-42465866));
		// Indent and Outdent alternate so the four lines sit at the inner, outer, inner and outer
		// levels; the true argument is given only on the last Outdent.
		b.Append(indent.Indent(1)).Append(Text(-42465891)).Append(indent.Bullet);
		b.Append(indent.Outdent(1, false)).Append(Text(-42465796)).Append(indent.Bullet);
		b.Append(indent.Indent(1)).Append(Text(-42465845)).Append(indent.Bullet).Append(indent.Bullet);
		b.Append(indent.Outdent(1, true));

		WriteLine(b, in indent, Text(-42460629));
		b.Append(indent.Bullet);
		WriteLine(b, in indent, Text(-42460621));
		b.Append(indent.ItemText(1, '}'));

		WriteLine(b, in indent, Text(-42465796));
		b.Append(indent.BulletLine(1, '{'));
		WriteLine(b, in indent, Text(-42460551));
		b.Append(indent.ItemText(1, '}'));
		b.Append(indent.ItemText(1, '}'));
	}

	/// <summary>
	/// ResolveString caches by id, so every repeat of an id after the first is a dictionary hit.
	/// </summary>
	static string Text(int id)
	{
		return ManifestStrings.ResolveString(id);
	}

	/// <summary>
	/// Writes the current indent, the parts in order, and then indent.Bullet, which is the same
	/// piece the callers also append alone to separate groups of lines.
	/// </summary>
	static void WriteLine(StringBuilder b, in Indenter indent, params string[] parts)
	{
		b.Append(indent.GetIndent());
		for (var i = 0; i < parts.Length; i++)
		{
			b.Append(parts[i]);
		}
		b.Append(indent.Bullet);
	}

	/// <summary>
	/// With normal maps the set grows from three attributes to six: tangent, bitangent and the
	/// normal-map coordinate are added.
	/// </summary>
	static ShaderCodeWriter.MeshAttributes ModeToAttrs(ShaderCodeWriter.LightingMode mode)
	{
		if ((mode & ShaderCodeWriter.LightingMode.EnableNormalMaps) != 0)
		{
			return ShaderCodeWriter.MeshAttributes.Position | ShaderCodeWriter.MeshAttributes.Color | ShaderCodeWriter.MeshAttributes.Normal | ShaderCodeWriter.MeshAttributes.Tangent | ShaderCodeWriter.MeshAttributes.Bitangent | ShaderCodeWriter.MeshAttributes.NormalMapCoord;
		}

		return ShaderCodeWriter.MeshAttributes.Position | ShaderCodeWriter.MeshAttributes.Color | ShaderCodeWriter.MeshAttributes.Normal;
	}
	/// <summary>
	/// Only the normal-map mode adds a uniform.
	/// </summary>
	static ShaderCodeWriter.MeshUniforms ModeToUniforms(ShaderCodeWriter.LightingMode mode)
	{
		if ((mode & ShaderCodeWriter.LightingMode.EnableNormalMaps) != 0)
		{
			return ShaderCodeWriter.MeshUniforms.NormalMap;
		}

		return ShaderCodeWriter.MeshUniforms.None;
	}
}
