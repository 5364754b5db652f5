/*
 * Builds text blocks for the ShaderCodeWriter base by appending lines to the caller's
 * StringBuilder. Each method writes a header line from a resolved string, opens a block with
 * BulletLine(1, '{'), writes member lines prefixed by GetIndent and followed by b.Bullet, and
 * closes with ItemText. The methods only append and never clear, so callers must call them in the
 * order the text should appear. Indentation and separators all come from the Indenter passed in,
 * so the same Indenter decides the layout of every block.
 */
using System.Text;
internal abstract class MeshShaderBase :
  ShaderCodeWriter
{
  protected MeshShaderBase(
    ShaderCodeWriter.ShaderKind a,
    ShaderCodeWriter.MeshAttributes b,
    ShaderCodeWriter.MeshUniforms e,
    ShaderCodeWriter.LightingMode g) :
    base(a, b, e, g)
  {
  }
  /// <summary>
  /// Closes with ItemText(0, '}') followed by ';' and two Bullet separators. Its last member line
  /// is the same resolved string that AppendUniforms writes as its first member line.
  /// </summary>
  protected void AppendAttributes(
    StringBuilder a,
    in Indenter b) {
    a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460234)).Append(b.Bullet).Append(b.BulletLine(1, '{')).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460257)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460190)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460169)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460197)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461137)).Append(b.Bullet).Append(b.ItemText(0, '}')).Append(';').Append(b.Bullet).Append(b.Bullet);
  }
  /// <summary>
  /// Has the same shape as AppendAttributes: a header, four member lines, a closing ItemText(0,
  /// '}'), ';', and two Bullet separators.
  /// </summary>
  protected void AppendUniforms(
    StringBuilder a,
    in Indenter b) {
    a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461136)).Append(b.Bullet).Append(b.BulletLine(1, '{')).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461137)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461158)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461073)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461066)).Append(b.Bullet).Append(b.ItemText(0, '}')).Append(';').Append(b.Bullet).Append(b.Bullet);
  }
  /// <summary>
  /// The second member line is prefixed by Indent(3) instead of GetIndent, and Outdent(3, true)
  /// runs before the closing ItemText(2, '}'). Unlike the two blocks above, it appends no ';' or
  /// trailing separators.
  /// </summary>
  protected void AppendFragmentInput(
    StringBuilder a,
    in Indenter b) {
    a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461095)).Append(b.Bullet).Append(b.BulletLine(1, '{')).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42461008)).Append(b.Bullet).Append(b.Indent(3)).Append(ManifestStrings.ResolveString(-42460983)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460918)).Append(b.Bullet).Append(b.Outdent(3, true)).Append(b.ItemText(2, '}'));
  }
  /// <summary>
  /// Opens two nested blocks with BulletLine(1, '{') and closes both with ItemText(2, '}'), so the
  /// braces balance. One line sits between Indent(1) and Outdent(1, true). Several lines are built
  /// from resolved pieces joined with '.': one piece precedes a '.' four times and another precedes
  /// one twice. Blank lines come from doubled Bullet separators.
  /// </summary>
  protected void AppendMainFunction(
    StringBuilder a,
    in Indenter b) {
    a.Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460811)).Append(b.Bullet).Append(b.BulletLine(1, '{')).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460847)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460744)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42466065)).Append(ManifestStrings.ResolveString(-42467231)).Append('.').Append(ManifestStrings.ResolveString(-42466054)).Append(ManifestStrings.ResolveString(-42460772)).Append(b.Bullet).Append(b.Indent(1)).Append(ManifestStrings.ResolveString(-42460691)).Append(ManifestStrings.ResolveString(-42467231)).Append('.').Append(ManifestStrings.ResolveString(-42460708)).Append(';').Append(b.Outdent(1, true)).Append(b.Bullet).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459602)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459638)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459627)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459473)).Append(ManifestStrings.ResolveString(-42467231)).Append('.').Append(ManifestStrings.ResolveString(-42459467)).Append(ManifestStrings.ResolveString(-42459513)).Append(b.Bullet).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459420)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459431)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42466065)).Append(ManifestStrings.ResolveString(-42287276)).Append('.').Append(ManifestStrings.ResolveString(-42459342)).Append(ManifestStrings.ResolveString(-42459390)).Append(ManifestStrings.ResolveString(-42467231)).Append('.').Append(ManifestStrings.ResolveString(-42466054)).Append(ManifestStrings.ResolveString(-42459373)).Append(b.Bullet).Append(b.BulletLine(1, '{')).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459296)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459229)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459138)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460104)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42460034)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459977)).Append(ManifestStrings.ResolveString(-42287276)).Append('.').Append(ManifestStrings.ResolveString(-42459342)).Append(ManifestStrings.ResolveString(-42466848)).Append(b.Bullet).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459911)).Append(ManifestStrings.ResolveString(-42467231)).Append('.').Append(ManifestStrings.ResolveString(-42466119)).Append(ManifestStrings.ResolveString(-42459963)).Append(b.Bullet).Append(b.ItemText(2, '}')).Append(b.GetIndent()).Append(ManifestStrings.ResolveString(-42459868)).Append(b.Bullet).Append(b.ItemText(2, '}'));
  }
}
