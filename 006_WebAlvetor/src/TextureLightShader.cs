/*
 * Writes shader source text for a lit, textured triangle set. The constructor derives mesh
 * attributes and uniforms from the lighting mode. AppendDeclarations and AppendFragmentSource each
 * emit shared header and lighting sections through base helpers, then append fixed text pieces.
 * Which pieces are used depends on whether the mode includes DiffuseTexture. Line breaks and
 * nesting come from the Indenter, so every BulletLine opening must be matched by an ItemText
 * closing.
 */
using System.IO.Compression;
using System.Linq;
using System.Text;

using WebAlvetor.ImageGlue.Internal;


internal sealed class TextureLightShader : MeshShaderBase {
	/// <summary>
	/// The kind TriangleSet_Texture_Light and the attribute and uniform sets all derive from the
	/// same mode, so the generated text and the declared inputs stay in step.
	/// </summary>
	public TextureLightShader(ShaderCodeWriter.LightingMode in_Mode) : base(ShaderCodeWriter.ShaderKind.TriangleSet_Texture_Light , GetMeshAttributes(in_Mode) , GetMeshUniforms(in_Mode) , in_Mode) {
		}
	#region Implementation
	/// <summary>
	/// Order: header, attributes, attribute declarations, lighting declarations, fixed lines, then
	/// one block opened with BulletLine(1,'{') and closed with ItemText(1,'}').
	/// </summary>
	public override void AppendDeclarations(StringBuilder in_sb , in Indenter in_D) {
		AppendHeader(in_sb , in in_D , true , true);
		AppendAttributes(in_sb , in in_D);
		// tb is true when the DiffuseTexture bit is set. It chooses between the two-line and
		// one-line variants below and adds statements inside the block.
		var tb = (GetLightingMode() & ShaderCodeWriter.LightingMode.DiffuseTexture) !=0;
		AppendAttributeDeclarations(in_sb , in in_D);
		// This flag pattern differs from the one AppendFragmentSource passes; what each flag
		// controls is up to the base helper.
		AppendLightingDeclarations(in_sb , in in_D , true , true,true,true,false,true,false);
		// These three lines and the tb-dependent lines after them are written identically in
		// AppendFragmentSource.
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460486)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467162)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467174)).Append(in_D.Bullet);
		if(tb) {
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467073)).Append(in_D.Bullet);
			// Two Bullets end the group and leave a blank line; the else branch does the same
			// after its single line.
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467118)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		else {
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467014)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(in_D.Bullet);
		// Opens the function body at level 1; the closing ItemText at the end of this method
		// matches it.
		in_sb.Append(in_D.BulletLine(1,'{'));
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460537)).Append(ManifestStrings.ResolveString(-42466661)).Append(';').Append(in_D.Bullet);
		// This extra statement is written only in diffuse-texture mode.
		if(tb) {in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467047)).Append(ManifestStrings.ResolveString(-42466607)).Append(';').Append(in_D.Bullet);}
		// The leading Bullet inserts a blank line. The pieces are joined with no separators, so
		// any spacing has to be inside the strings themselves.
		in_sb.Append(in_D.Bullet).Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466975)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463913)).Append(ManifestStrings.ResolveString(-42467005)).Append(ManifestStrings.ResolveString(-42463969)).Append(ManifestStrings.ResolveString(-42466990)).Append(in_D.Bullet).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466899)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466918)).Append(ManifestStrings.ResolveString(-42467231)).Append('.').Append(ManifestStrings.ResolveString(-42466927)).Append(ManifestStrings.ResolveString(-42466848)).Append(in_D.Bullet).Append(in_D.Bullet);
		if(tb){
			// Three statements share all pieces except their first and one middle piece. The else
			// branch writes a single statement that uses the same middle piece as the first of
			// these.
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466823)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466918)).Append(ManifestStrings.ResolveString(-42467281)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42466578)).Append(ManifestStrings.ResolveString(-42466848)).Append(in_D.Bullet);
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466859)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466918)).Append(ManifestStrings.ResolveString(-42467281)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42466561)).Append(ManifestStrings.ResolveString(-42466848)).Append(in_D.Bullet);
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465786)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466918)).Append(ManifestStrings.ResolveString(-42467281)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42466611)).Append(ManifestStrings.ResolveString(-42466848)).Append(in_D.Bullet).Append(in_D.Bullet);
			// A closing line after the three statements, followed by a blank line.
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465679)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		else{
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465655)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466918)).Append(ManifestStrings.ResolveString(-42467281)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42466578)).Append(ManifestStrings.ResolveString(-42466848)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		// The last statement in the body, written in both modes before the block closes.
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465568)).Append(ManifestStrings.ResolveString(-42463862)).Append(ManifestStrings.ResolveString(-42465547)).Append(in_D.Bullet);
		// Closes the block opened by BulletLine(1,'{').
		in_sb.Append(in_D.ItemText(1,'}'));
		}
	
	/// <summary>
	/// Unlike AppendDeclarations, this adds the uniform section after the attributes and uses
	/// uniform declarations in place of attribute declarations.
	/// </summary>
	public override void AppendFragmentSource(StringBuilder in_sb , in Indenter in_D) {
		AppendHeader(in_sb , in in_D , true , true);
		AppendAttributes(in_sb , in in_D);
		AppendUniforms(in_sb , in in_D);
		var tb = (GetLightingMode() & ShaderCodeWriter.LightingMode.DiffuseTexture) !=0;
		AppendUniformDeclarations(in_sb , in in_D);
		AppendLightingDeclarations(in_sb , in in_D , false , false,false,false,false,true,true);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460486)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467162)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467174)).Append(in_D.Bullet);
		if(tb) {
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467073)).Append(in_D.Bullet);
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467118)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		else {
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42467014)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		// Six fixed lines, the last followed by a blank line, come before the base helper's main
		// function.
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465490)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465487)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465426)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465465)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465347)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465302)).Append(in_D.Bullet).Append(in_D.Bullet);
		// The base main function is placed ahead of this shader's own function.
		AppendMainFunction(in_sb , in in_D);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(in_D.Bullet);
		// Opens the outer function block; the final ItemText of this method closes it.
		in_sb.Append(in_D.BulletLine(1,'{'));
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465291)).Append(ManifestStrings.ResolveString(-42287276)).Append('.').Append(ManifestStrings.ResolveString(-42465321)).Append(ManifestStrings.ResolveString(-42466267)).Append(in_D.Bullet);
		// Indent(1) writes the continuation one level deeper and Outdent(1,true) returns to the
		// previous level, followed by a blank line.
		in_sb.Append(in_D.Indent(1)).Append(ManifestStrings.ResolveString(-42466249)).Append(in_D.Outdent(1,true)).Append(in_D.Bullet).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460383)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460307)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466215)).Append(ManifestStrings.ResolveString(-42287276)).Append('.').Append(ManifestStrings.ResolveString(-42466119)).Append(ManifestStrings.ResolveString(-42466800)).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460328)).Append(ManifestStrings.ResolveString(-42287276)).Append('.').Append(ManifestStrings.ResolveString(-42242600)).Append(';').Append(in_D.Bullet).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466065)).Append(ManifestStrings.ResolveString(-42467231)).Append('.').Append(ManifestStrings.ResolveString(-42466054)).Append(ManifestStrings.ResolveString(-42466058)).Append(in_D.Bullet);
		// Opens a nested block, closed by the first ItemText after the return-style lines below.
		in_sb.Append(in_D.BulletLine(1,'{'));
		if(tb){
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466105)).Append(ManifestStrings.ResolveString(-42466446)).Append(ManifestStrings.ResolveString(-42465990)).Append(in_D.Bullet);
			// In diffuse-texture mode, two statements are written here; otherwise the single
			// statement in the else branch.
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42466029)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		else{
			in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465981)).Append(in_D.Bullet).Append(in_D.Bullet);
			}
		// The next lines alternate depth: a line at one level deeper, back out, another line one
		// level deeper. The Outdent(1,true) that follows returns to the block level.
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465866)).Append(in_D.Bullet);
		in_sb.Append(in_D.Indent(1)).Append(ManifestStrings.ResolveString(-42465891)).Append(in_D.Bullet);
		in_sb.Append(in_D.Outdent(1,false)).Append(ManifestStrings.ResolveString(-42465796)).Append(in_D.Bullet);
		in_sb.Append(in_D.Indent(1)).Append(ManifestStrings.ResolveString(-42465845)).Append(in_D.Bullet).Append(in_D.Bullet);
		in_sb.Append(in_D.Outdent(1,true));
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460629)).Append(in_D.Bullet).Append(in_D.Bullet);
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460621)).Append(in_D.Bullet);
		// Closes the nested block. The following header and its block sit in the outer function.
		in_sb.Append(in_D.ItemText(1,'}'));
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42465796)).Append(in_D.Bullet);
		// Opens a second nested block holding one statement.
		in_sb.Append(in_D.BulletLine(1,'{'));
		in_sb.Append(in_D.GetIndent()).Append(ManifestStrings.ResolveString(-42460551)).Append(in_D.Bullet);
		in_sb.Append(in_D.ItemText(1,'}'));
		// Two closings in a row: the second nested block, then the outer function block.
		in_sb.Append(in_D.ItemText(1,'}'));
		}
	/// <summary>
	/// Diffuse-texture mode adds tangent, bitangent and normal-map coordinates to position, texture
	/// coordinate and normal; otherwise only those three are used.
	/// </summary>
	private static ShaderCodeWriter.MeshAttributes GetMeshAttributes(ShaderCodeWriter.LightingMode in_Mode) {
		if((in_Mode & ShaderCodeWriter.LightingMode.DiffuseTexture)!=0) {
			return ShaderCodeWriter.MeshAttributes.Position | ShaderCodeWriter.MeshAttributes.TexCoord | ShaderCodeWriter.MeshAttributes.Normal | ShaderCodeWriter.MeshAttributes.Tangent | ShaderCodeWriter.MeshAttributes.Bitangent | ShaderCodeWriter.MeshAttributes.NormalMapCoord;
			}
		return ShaderCodeWriter.MeshAttributes.Position | ShaderCodeWriter.MeshAttributes.TexCoord | ShaderCodeWriter.MeshAttributes.Normal;
		}
	/// <summary>
	/// The DiffuseTexture uniform is always included; NormalMap is added only when the mode has the
	/// DiffuseTexture bit.
	/// </summary>
	private static ShaderCodeWriter.MeshUniforms GetMeshUniforms(ShaderCodeWriter.LightingMode in_Mode) {
		if((in_Mode & ShaderCodeWriter.LightingMode.DiffuseTexture)!=0) {
			return ShaderCodeWriter.MeshUniforms.DiffuseTexture | ShaderCodeWriter.MeshUniforms.NormalMap;
			}
		return ShaderCodeWriter.MeshUniforms.DiffuseTexture;
		}
	#endregion
	}
