/*
 * Produces vertex and fragment shader source text for a colored, lit triangle-set program,
 * appending lines to a StringBuilder with indentation from the IndentWriter. The NormalMap feature
 * steers everything: it picks the attributes and uniforms handed to the base constructor, and in
 * both shaders it switches between alternative blocks at several points. Both shaders start with
 * the base preamble and common declarations and then emit the same three fixed lines, so edits
 * there must be mirrored. Text comes out strictly in call order, so declarations must be appended
 * before the body that uses them.
 */
using System;
using System.Text;

internal sealed class TriangleSetShaderWriter : MeshShaderBase {

	/// <summary>
	/// GetAttributes and GetUniforms read the same features value that is passed on as the last
	/// argument.
	/// </summary>
	public TriangleSetShaderWriter(ShaderBuilderBase.ShaderFeatures features) : base(ShaderBuilderBase.ShaderProgramKind.TriangleSet_Color_Light, GetAttributes(features), GetUniforms(features), features) {}

	public override void AppendVertexShader(StringBuilder sb, in IndentWriter writer) {
		AppendPreamble(sb, in writer, true, true);
		WriteCommonDeclarations(sb, in writer);
		// Read once per call; every normal-map branch in this method tests this local.
		Boolean normalMap = (GetFeatures() & ShaderBuilderBase.ShaderFeatures.NormalMap) != 0;
		WriteAttributeDeclarations(sb, in writer);
		// These seven flags differ from the fragment shader's set, so each stage gets its own
		// feature lines.
		WriteFeatureFlags(sb, in writer, true, true, true, true, false, true, false);
		sb.Append(writer.Indent()).Append(StringTable.Get(1990368435)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990365576)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990365620)).Append(writer.NewLine);
		// With a normal map, two lines replace the single line of the other branch; both end with
		// a blank line.
		if (normalMap) {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990365649)).Append(writer.NewLine)
				.Append(writer.Indent()).Append(StringTable.Get(1990365692)).Append(writer.NewLine).Append(writer.NewLine);
		} else {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990365204)).Append(writer.NewLine).Append(writer.NewLine);
		}
		// Opens a braced body one level deeper; the matching CloseBrace at the end of this method
		// closes it.
		sb.Append(writer.Indent()).Append(StringTable.Get(1990368465)).Append(writer.NewLine)
			.Append(writer.OpenBrace(1, '{'))
			.Append(writer.Indent()).Append(StringTable.Get(1990368495)).Append(StringTable.Get(1990368349)).Append(';').Append(writer.NewLine);
		// Extra statement emitted only for normal maps, inside the body.
		if (normalMap) {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990365239)).Append(StringTable.Get(1990366207)).Append(';').Append(writer.NewLine);
		}
		sb.Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990365263)).Append(StringTable.Get(1990368395)).Append(StringTable.Get(1990365972)).Append(StringTable.Get(1990368377)).Append(StringTable.Get(1990365293)).Append(StringTable.Get(1990368305)).Append(StringTable.Get(1990365308)).Append(writer.NewLine).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990365315)).Append(StringTable.Get(1990368395)).Append(StringTable.Get(1990365364)).Append(StringTable.Get(1990365519)).Append('.').Append(StringTable.Get(1990365375)).Append(StringTable.Get(1990365390)).Append(writer.NewLine).Append(writer.NewLine);
		// Normal maps get three lines built from the same pieces as the else branch, each
		// differing in one fragment, plus a trailing line. Without them, only a line like the
		// first is written, under another leading piece.
		if (normalMap) {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990365399)).Append(StringTable.Get(1990368395)).Append(StringTable.Get(1990365364)).Append(StringTable.Get(1990365441)).Append(StringTable.Get(1990365972)).Append(StringTable.Get(1990366144)).Append(StringTable.Get(1990365390)).Append(writer.NewLine)
				.Append(writer.Indent()).Append(StringTable.Get(1990365435)).Append(StringTable.Get(1990368395)).Append(StringTable.Get(1990365364)).Append(StringTable.Get(1990365441)).Append(StringTable.Get(1990365972)).Append(StringTable.Get(1990366161)).Append(StringTable.Get(1990365390)).Append(writer.NewLine)
				.Append(writer.Indent()).Append(StringTable.Get(1990367016)).Append(StringTable.Get(1990368395)).Append(StringTable.Get(1990365364)).Append(StringTable.Get(1990365441)).Append(StringTable.Get(1990365972)).Append(StringTable.Get(1990366179)).Append(StringTable.Get(1990365390)).Append(writer.NewLine).Append(writer.NewLine)
				.Append(writer.Indent()).Append(StringTable.Get(1990367071)).Append(writer.NewLine).Append(writer.NewLine);
		} else {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990367143)).Append(StringTable.Get(1990368395)).Append(StringTable.Get(1990365364)).Append(StringTable.Get(1990365441)).Append(StringTable.Get(1990365972)).Append(StringTable.Get(1990366144)).Append(StringTable.Get(1990365390)).Append(writer.NewLine).Append(writer.NewLine);
		}
		// Last statement of the body, then CloseBrace ends it.
		sb.Append(writer.Indent()).Append(StringTable.Get(1990367182)).Append(StringTable.Get(1990368420)).Append(StringTable.Get(1990367195)).Append(writer.NewLine)
			.Append(writer.CloseBrace(1, '}'));
	}

	/// <summary>
	/// Mirrors the vertex shader's opening but adds output and uniform declarations and uses a
	/// different flag set.
	/// </summary>
	public override void AppendFragmentShader(StringBuilder sb, in IndentWriter writer) {
		AppendPreamble(sb, in writer, true, true);
		WriteCommonDeclarations(sb, in writer);
		WriteOutputDeclarations(sb, in writer);
		Boolean normalMap = (GetFeatures() & ShaderBuilderBase.ShaderFeatures.NormalMap) != 0;
		WriteUniformDeclarations(sb, in writer);
		WriteFeatureFlags(sb, in writer, false, false, false, false, false, true, true);
		// These three lines and the following normal-map branch repeat the vertex shader's text
		// exactly.
		sb.Append(writer.Indent()).Append(StringTable.Get(1990368435)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990365576)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990365620)).Append(writer.NewLine);
		if (normalMap) {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990365649)).Append(writer.NewLine)
				.Append(writer.Indent()).Append(StringTable.Get(1990365692)).Append(writer.NewLine).Append(writer.NewLine);
		} else {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990365204)).Append(writer.NewLine).Append(writer.NewLine);
		}
		// Six fixed lines and then the lighting functions, all placed ahead of the body so the
		// body can refer to them.
		sb.Append(writer.Indent()).Append(StringTable.Get(1990366720)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366751)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366784)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366825)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366867)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366916)).Append(writer.NewLine).Append(writer.NewLine);
		WriteLightingFunctions(sb, in writer);
		// In the body, each of the three Enter(1) calls is followed by a Leave(1, ...), and each
		// of the three OpenBrace calls by a CloseBrace, so openings and closings pair up.
		sb.Append(writer.Indent()).Append(StringTable.Get(1990368465)).Append(writer.NewLine)
			.Append(writer.OpenBrace(1, '{'))
			.Append(writer.Indent()).Append(StringTable.Get(1990366939)).Append(StringTable.Get(1990209146)).Append('.').Append(StringTable.Get(1990366969)).Append(StringTable.Get(1990366475)).Append(writer.NewLine)
			.Append(writer.Enter(1)).Append(StringTable.Get(1990366489))
			.Append(writer.Leave(1, true)).Append(writer.NewLine).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366511)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366539)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366583)).Append(StringTable.Get(1990209146)).Append('.').Append(StringTable.Get(1990366615)).Append(StringTable.Get(1990366014)).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366630)).Append(StringTable.Get(1990209146)).Append('.').Append(StringTable.Get(1990327542)).Append(';').Append(writer.NewLine).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990366657)).Append(StringTable.Get(1990365519)).Append('.').Append(StringTable.Get(1990366676)).Append(StringTable.Get(1990366680)).Append(writer.NewLine)
			.Append(writer.OpenBrace(1, '{'));
		// Inside the block opened just above, normal maps write two lines and other meshes one.
		if (normalMap) {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990366697)).Append(StringTable.Get(1990365788)).Append(StringTable.Get(1990366228)).Append(writer.NewLine)
				.Append(writer.Indent()).Append(StringTable.Get(1990366269)).Append(writer.NewLine).Append(writer.NewLine);
		} else {
			sb.Append(writer.Indent()).Append(StringTable.Get(1990366317)).Append(writer.NewLine).Append(writer.NewLine);
		}
		// Rest of the body; the string appended after Leave(1, false) is the same one that later
		// precedes the last braced block.
		sb.Append(writer.Indent()).Append(StringTable.Get(1990366360)).Append(writer.NewLine)
			.Append(writer.Enter(1)).Append(StringTable.Get(1990366387)).Append(writer.NewLine)
			.Append(writer.Leave(1, false)).Append(StringTable.Get(1990366418)).Append(writer.NewLine)
			.Append(writer.Enter(1)).Append(StringTable.Get(1990366437)).Append(writer.NewLine).Append(writer.NewLine)
			.Append(writer.Leave(1, true))
			.Append(writer.Indent()).Append(StringTable.Get(1990363909)).Append(writer.NewLine).Append(writer.NewLine)
			.Append(writer.Indent()).Append(StringTable.Get(1990363933)).Append(writer.NewLine)
			.Append(writer.CloseBrace(1, '}'))
			.Append(writer.Indent()).Append(StringTable.Get(1990366418)).Append(writer.NewLine)
			.Append(writer.OpenBrace(1, '{'))
			.Append(writer.Indent()).Append(StringTable.Get(1990363991)).Append(writer.NewLine)
			.Append(writer.CloseBrace(1, '}'))
			.Append(writer.CloseBrace(1, '}'));
	}

	/// <summary>
	/// Normal maps add Tangent, Bitangent and NormalMapCoord to the Position, Color and Normal that
	/// every variant uses.
	/// </summary>
	private static ShaderBuilderBase.MeshAttributes GetAttributes(ShaderBuilderBase.ShaderFeatures features) {
		if ((features & ShaderBuilderBase.ShaderFeatures.NormalMap) != 0) {
			return ShaderBuilderBase.MeshAttributes.Position | ShaderBuilderBase.MeshAttributes.Color | ShaderBuilderBase.MeshAttributes.Normal | ShaderBuilderBase.MeshAttributes.Tangent | ShaderBuilderBase.MeshAttributes.Bitangent | ShaderBuilderBase.MeshAttributes.NormalMapCoord;
		}
		return ShaderBuilderBase.MeshAttributes.Position | ShaderBuilderBase.MeshAttributes.Color | ShaderBuilderBase.MeshAttributes.Normal;
	}

	/// <summary>
	/// Only a normal map needs a uniform here; otherwise no uniform flags are set.
	/// </summary>
	private static ShaderBuilderBase.MeshUniforms GetUniforms(ShaderBuilderBase.ShaderFeatures features) {
		if ((features & ShaderBuilderBase.ShaderFeatures.NormalMap) != 0) {
			return ShaderBuilderBase.MeshUniforms.NormalMap;
		}
		// default is the enum's zero value, an empty flag set.
		return default;
	}
}
