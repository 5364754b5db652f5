/*
 * Builds a shader effect description and writes it to an XmlWriter. WriteDocument first checks the
 * options with IsValid. The shape collection then writes its own output, either inline or through
 * an export that names the vertex and fragment shader paths. After that, a fixed run of private
 * section writers appends text to one shared StringBuilder, and writeElement writes the whole text
 * as the raw content of a single element. Nearly all fixed text comes from numeric ids resolved
 * through ManifestStrings, with option values, enum-derived names and mode names spliced between
 * the fragments. Every section uses the one Indenter in _xmlTab, so the call order in
 * WriteDocument fixes the order of sections in the output.
 */
using System;
using System.Text;
using System.Xml;


/// <summary>
/// Writes a shader effect document.
/// </summary>
internal sealed class ShaderXmlWriter {
    /// <summary>
    /// Receives the shape collection's output first and the generated element last. The class
    /// writes into this writer but never closes, flushes or disposes it, so the caller keeps
    /// control of its lifetime.
    /// </summary>
    private XmlWriter _stream;
    /// <summary>
    /// Used twice in WriteDocument: first it writes itself to _stream, through WriteXml or
    /// ExportFile depending on EmbedShaders, and later it appends its declarations into the shared
    /// builder between writeProgram and writePasses.
    /// </summary>
    private ShapeCollection _shapes;
    /// <summary>
    /// One Indenter per writer, created by Indenter.Default(). Every section writer and
    /// AppendDeclarations use this same instance, and the Indent and Outdent calls inside sections
    /// come in matching counts, such as Indent(1) with Outdent(1, …) and Indent(8) with Outdent(8,
    /// true) in writeLighting.
    /// </summary>
    private Indenter _xmlTab;
    /// <summary>
    /// The writer's own copy of the options. Every branch in the section writers reads this copy,
    /// including IsBasic, IsTransparent, EmbedShaders, HasCustomMap and HasCustomTexture.
    /// </summary>
    private ShaderExportOptions _params;

    /// <summary>
    /// Only stores its arguments; nothing is validated or written until WriteDocument. opts is a
    /// struct passed with in and then assigned to a field, so the writer holds a copy, and changes
    /// the caller makes to its options afterwards have no effect here.
    /// </summary>
    public ShaderXmlWriter(XmlWriter stream, ShapeCollection shapes, in ShaderExportOptions opts) {
        _stream = stream;
        _shapes = shapes;
        _params = opts;
        _xmlTab = Indenter.Default();
    }


    /// <summary>
    /// Writes the document.
    /// </summary>
    public bool WriteDocument() {
        // If IsValid fails, the method returns false before touching _stream, so nothing at all is
        // written. Otherwise it returns true after writing, and any exception from the writer or a
        // string lookup propagates. Calling it a second time writes everything again and calls
        // Indent(2) again on the same _xmlTab.
        if (!_params.IsValid())
            return false;

        // EmbedShaders decides how the shapes reach the stream. WriteXml writes them directly.
        // ExportFile also receives the two shader paths and the effect and technique names, none
        // of which IsValid checks. Either way, this output lands in the stream ahead of the
        // generated element.
        if (_params.EmbedShaders) {
            _shapes.WriteXml(_stream);
        }
        else {
            _shapes.ExportFile(_stream, _params.VertexShaderPath, _params.FragmentShaderPath, _params.EffectName, _params.TechniqueName);
        }

        // The whole effect body is collected here and reaches _stream only in writeElement. If a
        // section throws, the shape output is already in the stream but no element follows it.
        var line = new StringBuilder();

        // The value Indent returns is not used. The call runs once, before any section text is
        // appended, and the body then starts with a bare newline.
        _xmlTab.Indent(2);
        line.Append('\n');

        // These calls set the order of sections in the output text, so moving a call moves its
        // text. Note that writeHelpers, writeSelectBlock, writeDepthBlock and writeResolveBlock
        // run in that order, which differs from the order in which the methods are defined below.
        writePreamble(line);
        writeStructs(line);
        writeProgram(line);

        // The shape collection's declarations are placed between the program section and the
        // passes. It receives the builder, the shared Indenter by reference and the EmbedShaders
        // flag.
        _shapes.AppendDeclarations(line, in _xmlTab, _params.EmbedShaders);

        writePasses(line);
        writeUniformBlock(line);
        writeLighting(line);
        writeVertexStage(line);
        writeConstants(line);
        writeFragmentStage(line);
        writeFunctions(line);
        writeHelpers(line);
        writeSelectBlock(line);
        writeDepthBlock(line);
        writeResolveBlock(line);
        writeBindings(line);
        writeOutput(line);
        writeFooter(line);
        writeTechnique(line);
        // Must stay last. It converts the builder to a string once, so anything appended after
        // this call would never reach the stream.
        writeElement(line);

        return true;
    }


    /// <summary>
    /// Every fragment of fixed text passes through here. Nothing is cached, so each call resolves
    /// its id again through ManifestStrings.ResolveString. Many ids are shared across sections; for
    /// example, -42406619 ends many generated lines. Changing the text behind one id therefore
    /// changes every place that id appears.
    /// </summary>
    private static string text(int id) {
        return ManifestStrings.ResolveString(id);
    }

    /// <summary>
    /// Writes one indent and then the fragments back to back on the same line. For example,
    /// appendLine(a, x, y, z) appends indent + text(x) + text(y) + text(z). writeBindings uses this
    /// to join a prefix id, a name id and a suffix id into one line. Called with no ids, it appends
    /// only the indent.
    /// </summary>
    private void appendLine(StringBuilder a, params int[] ids) {
        a.Append(_xmlTab.GetIndent());
        foreach (var id in ids) {
            a.Append(text(id));
        }
    }

    /// <summary>
    /// Unlike appendLine, this puts an indent before every fragment. For example, appendLines(a, x,
    /// y) appends indent + text(x) + indent + text(y). Called with no ids, it appends nothing.
    /// </summary>
    private void appendLines(StringBuilder a, params int[] ids) {
        foreach (var id in ids) {
            a.Append(_xmlTab.GetIndent()).Append(text(id));
        }
    }


    /// <summary>
    /// Writes the technique section, with PassName spliced between two fragments on the header
    /// line, followed by six fixed lines. It opens one block with BulletLine(1, '{') and closes it
    /// with ItemText(1, '}'). It runs after writeFooter and just before writeElement.
    /// </summary>
    private void writeTechnique(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42281715)).Append(_params.PassName).Append(text(-42462175)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42462145, -42462201, -42462101, -42462084, -42462144, -42462046);
        a.Append(_xmlTab.ItemText(1, '}'));
    }

    /// <summary>
    /// Writes ten fixed lines and a bare newline, then emits enum definitions through
    /// EnumSerializer.
    /// </summary>
    private void writePreamble(StringBuilder a) {
        appendLines(a, -42462027, -42462076, -42461973, -42461956, -42462003,
            -42461994, -42461894, -42461951, -42461843, -42461834);
        a.Append('\n');

        // The four definitions come out in this order: mesh attributes, mesh uniforms, normal
        // attributes, light types. Later sections format members of these same enums with
        // FormatEnumValue.
        EnumSerializer<ShaderCodeWriter.MeshAttributes>.AppendEnumDefinition(a, in _xmlTab);
        EnumSerializer<ShaderCodeWriter.MeshUniforms>.AppendEnumDefinition(a, in _xmlTab);
        EnumSerializer<MeshDataBuilder.NormalAttributes>.AppendEnumDefinition(a, in _xmlTab);
        EnumSerializer<ShaderCodeWriter.LightTypes>.AppendEnumDefinition(a, in _xmlTab);
    }

    /// <summary>
    /// Opens four blocks with BulletLine(1, '{') and closes them at the end with three ItemText(1,
    /// '}') calls and one ItemText(2, '}'). Adding or removing an opening means adjusting the
    /// closings to keep the braces balanced. Three one-line bodies are each wrapped in an
    /// Indent(1)/Outdent(1, false) pair.
    /// </summary>
    private void writeStructs(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42461861)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42461766, -42461806, -42461732, -42407404);
        a.Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42407346, -42407246);
        a.Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42407278, -42407228);
        a.Append(_xmlTab.Indent(1)).Append(text(-42407105)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42407072))
            .Append(_xmlTab.Indent(1)).Append(text(-42407073)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42407025))
            .Append(_xmlTab.Indent(1)).Append(text(-42406918)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42458390)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42406958, -42407930);
        a.Append(_xmlTab.Indent(1)).Append(text(-42407837)).Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Writes the program section with ProgramName spliced into its second line. Two inline bodies
    /// are formatted by FormatBlock with brace delimiters. Five sub-blocks follow, each opened by
    /// BulletLine(1, '{') and closed by ItemText(2, '}'). A final ItemText(2, '}') closes the
    /// section itself, matching the BulletLine on its first line.
    /// </summary>
    private void writeProgram(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42407872)).Append(_xmlTab.BulletLine(1, '{'));
        a.Append(_xmlTab.GetIndent()).Append(text(-42407764)).Append(_params.ProgramName).Append(text(-42281657))
            .Append(_xmlTab.GetIndent()).Append(text(-42407803));

        appendLines(a, -42407699, -42407640);
        a.Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42407662)).Append(_xmlTab.FormatBlock(text(-42407575), 1, '{', '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42407505)).Append(_xmlTab.FormatBlock(text(-42407489), 1, '{', '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42407484))
            .Append(_xmlTab.Indent(1)).Append(text(-42407468)).Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.ItemText(2, '}'));

        a.Append(_xmlTab.GetIndent()).Append(text(-42406362)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42406345, -42406304);
        a.Append(_xmlTab.ItemText(2, '}'));

        // IsTransparent selects one of two fragments for this line, and both are followed by the
        // same closing fragment. The constructor leaves IsTransparent false, so the second
        // fragment is the default.
        a.Append(_xmlTab.GetIndent()).Append(text(-42406285))
            .Append(_xmlTab.Indent(1)).Append(_params.IsTransparent ? text(-42406263) : text(-42406231)).Append(text(-42443283))
            .Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.GetIndent()).Append(text(-42406168));

        a.Append(_xmlTab.GetIndent()).Append(text(-42406197)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42406112, -42406132);
        a.Append(_xmlTab.ItemText(2, '}'));

        a.Append(_xmlTab.GetIndent()).Append(text(-42405981)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42406011, -42405915);
        a.Append(_xmlTab.ItemText(2, '}'));

        appendLine(a, -42405946);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Emitted only in basic mode, through writePasses. The DiffuseTexture uniform identifier from
    /// ShaderCodeWriter is placed between fixed fragments.
    /// </summary>
    private void writeBasicDiffuseTexture(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42406796)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42406728, -42406767, -42406690);
        a.Append(ShaderCodeWriter.GetUniformIdentifier(ShaderCodeWriter.MeshUniforms.DiffuseTexture)).Append(text(-42406619));
        appendLines(a, -42406605, -42406547, -42406570, -42406404, -42409462, -42409408, -42409283);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Same layout as writeBasicDiffuseTexture, but with its own header, the NormalMap uniform and
    /// two different body lines. The other ids are shared with the diffuse version, so editing
    /// those fragments changes both sections.
    /// </summary>
    private void writeBasicNormalMap(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42409337)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42406728, -42406767, -42406690);
        a.Append(ShaderCodeWriter.GetUniformIdentifier(ShaderCodeWriter.MeshUniforms.NormalMap)).Append(text(-42406619));
        appendLines(a, -42406605, -42406547, -42406570, -42409271, -42409212, -42409408, -42409283);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Non-basic only. Two nested blocks are opened by BulletLine(1, '{') and closed by ItemText(1,
    /// '}') and then ItemText(2, '}'). The inner block holds one line wrapped in an
    /// Indent(1)/Outdent(1, true) pair.
    /// </summary>
    private void writeNestedBlock(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42409133)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42409033)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42408987))
            .Append(_xmlTab.Indent(1)).Append(text(-42409952)).Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42445638))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Non-basic diffuse texture section. Compared with the basic version, it starts from a
    /// different id pair and splices in mode name 11 from ElementJsonWriter near the end.
    /// writeNormalMap mirrors this layout for the NormalMap uniform but has no mode name.
    /// </summary>
    private void writeDiffuseTexture(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42409931)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42409858, -42406690);
        a.Append(ShaderCodeWriter.GetUniformIdentifier(ShaderCodeWriter.MeshUniforms.DiffuseTexture)).Append(text(-42406619));
        appendLines(a, -42409809, -42406547, -42409835, -42406404, -42409462, -42409673, -42409408, -42409630, -42409664);
        a.Append(ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)11)).Append(text(-42409645))
            .Append(_xmlTab.GetIndent()).Append(text(-42409550))
            .Append(_xmlTab.Indent(1)).Append(text(-42409581)).Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Shares its opening ids and the final Indent(1)/Outdent(1, true) line with
    /// writeDiffuseTexture. It differs in its header, the uniform and the run of body ids before
    /// the close.
    /// </summary>
    private void writeNormalMap(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42409499)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42409858, -42406690);
        a.Append(ShaderCodeWriter.GetUniformIdentifier(ShaderCodeWriter.MeshUniforms.NormalMap)).Append(text(-42406619));
        appendLines(a, -42409809, -42406547, -42409835, -42409271, -42409212, -42409408, -42409630, -42408404, -42409550);
        a.Append(_xmlTab.Indent(1)).Append(text(-42409581)).Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Mode name 11 is spliced in twice, once from the local and once from a fresh lookup, which
    /// returns the same value for the same argument. Two inner blocks are opened with BulletLine(1,
    /// '{'). The first closes with ItemText(2, '}') and the second with ItemText(1, '}'), and a
    /// final ItemText(2, '}') closes the section.
    /// </summary>
    private void writeModeBlock(StringBuilder a) {
        var mode = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)11);
        a.Append(_xmlTab.GetIndent()).Append(text(-42408420)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42409664)).Append(mode).Append(text(-42408383));
        appendLines(a, -42408291, -42408230);
        a.Append(_xmlTab.Indent(1)).Append(text(-42455598)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42408189)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42409664)).Append(ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)11)).Append(text(-42408091))
            .Append(_xmlTab.GetIndent()).Append(text(-42406304))
            .Append(_xmlTab.ItemText(2, '}'));
        appendLines(a, -42408122, -42408008);
        a.Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42408044))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42408000))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Has the same shape and brace pattern as writeModeBlock but no mode names. It adds one extra
    /// leading line (-42408839), and fixed fragments take the places where writeModeBlock inserts
    /// the mode. The two methods share ids -42408291, -42408230, -42455598, -42408189, -42408122,
    /// -42408008 and -42408000.
    /// </summary>
    private void writeModeBlockAlt(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42408906)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42408839, -42408291, -42408230);
        a.Append(_xmlTab.Indent(1)).Append(text(-42455598)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42408189)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42408806, -42406304);
        a.Append(_xmlTab.ItemText(2, '}'));
        appendLines(a, -42408122, -42408008);
        a.Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42408716))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42408000))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Non-basic only, and the last section written by writePasses. It writes one texture line
    /// chosen by HasCustomTexture, then the DiffuseTexture uniform identifier, then an inner block
    /// of nine lines closed by ItemText(1, '}') before the section's ItemText(2, '}').
    /// </summary>
    private void writeCustomTexture(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42408666)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42408703, -42408581);

        // With HasCustomTexture set, CustomTexture is wrapped by -42408534 and -42408547;
        // otherwise DefaultTexture is wrapped by -42408473 and -42406619. A null value appends
        // nothing in the first branch, where StringBuilder.Append gets a null string, and becomes
        // empty text in the second, where string concatenation treats null as empty. Either way
        // only the surrounding fragments remain, and IsValid checks neither field.
        if (_params.HasCustomTexture) {
            a.Append(_xmlTab.GetIndent()).Append(text(-42408534)).Append(_params.CustomTexture).Append(text(-42408547));
        }
        else {
            a.Append(_xmlTab.GetIndent()).Append(text(-42408473) + _params.DefaultTexture + text(-42406619));
        }

        appendLines(a, -42408511, -42403269, -42403307, -42403245, -42403181, -42406690);
        a.Append(ShaderCodeWriter.GetUniformIdentifier(ShaderCodeWriter.MeshUniforms.DiffuseTexture)).Append(text(-42406619));
        appendLines(a, -42403027, -42402955, -42402830, -42403794, -42403819, -42403759, -42403607, -42403543);
        a.Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42403554, -42403460, -42403504, -42403432, -42403392, -42402304, -42402234, -42402171, -42402099);
        a.Append(_xmlTab.ItemText(1, '}')).Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// IsBasic selects between two sets of sections. Basic mode writes only the two basic texture
    /// sections and returns. Otherwise six sections are written in this order: nested, diffuse,
    /// normal map, mode, alternate mode, custom texture. IsBasic also changes lines in
    /// writeVertexStage and writeFragmentStage, so the two modes differ beyond this method.
    /// </summary>
    private void writePasses(StringBuilder a) {
        if (_params.IsBasic) {
            writeBasicDiffuseTexture(a);
            writeBasicNormalMap(a);
            return;
        }
        writeNestedBlock(a);
        writeDiffuseTexture(a);
        writeNormalMap(a);
        writeModeBlock(a);
        writeModeBlockAlt(a);
        writeCustomTexture(a);
    }

    /// <summary>
    /// Fixed text only: an outer block with three lines, then an inner block of eight lines. The
    /// inner block is closed by ItemText(1, '}') and the outer by ItemText(2, '}'). No option
    /// changes this section.
    /// </summary>
    private void writeUniformBlock(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42401995)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42401949, -42401958, -42401909);
        a.Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42401793, -42401828, -42402756, -42402694, -42402656, -42402516, -42402462, -42402396);
        a.Append(_xmlTab.ItemText(1, '}')).Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Resolves each mode name once into a local and reuses it at every occurrence. For example,
    /// mode14 appears seven times and mode6 five times, but each is looked up once per call. The
    /// whole section is a single Append chain, so the chain order is the output order.
    /// </summary>
    private void writeLighting(StringBuilder a) {
        string mode0 = ElementJsonWriter.GetModeName(0);
        string mode4 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)4);
        string mode2 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)2);
        string mode7 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)7);
        string mode6 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)6);
        string mode14 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)14);
        string mode15 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)15);
        ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)16);
        string mode8 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)8);
        string mode9 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)9);

        // Lines that start with -42405105 share that opening and splice in a mode name. They
        // differ only in the name and the closing fragment; mode9 and mode6 even share the closing
        // -42404892.
        a.Append(_xmlTab.GetIndent()).Append(text(-42402318)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode14).Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405374))
            .Append(_xmlTab.Indent(1)).Append(text(-42405307)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42405199))
            .Append(_xmlTab.Indent(1)).Append(text(-42405135)).Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.GetIndent()).Append(text(-42405163))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode0).Append(text(-42405091))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode2).Append(text(-42405018))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode4).Append(text(-42405043))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode8).Append(text(-42405026))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode9).Append(text(-42404892))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode6).Append(text(-42404892))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode7).Append(text(-42404874))
            .Append(_xmlTab.GetIndent()).Append(text(-42404927))
            .Append(_xmlTab.GetIndent()).Append(text(-42405847)).Append(mode7).Append(text(-42405874)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405872))
            .Append(_xmlTab.GetIndent()).Append(text(-42405769)).Append(mode6).Append(text(-42405727))
            .Append(_xmlTab.Indent(8)).Append(text(-42405705)).Append(mode6).Append(text(-42405759))
            .Append(_xmlTab.GetIndent()).Append(text(-42405705)).Append(mode6).Append(text(-42405653))
            .Append(_xmlTab.Outdent(8, true))
            .Append(_xmlTab.GetIndent()).Append(text(-42405645))
            .Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode15).Append(text(-42405696))
            .Append(EnumSerializer<MeshDataBuilder.NormalAttributes>.FormatEnumValue(MeshDataBuilder.NormalAttributes.PerMesh))
            .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405665)).Append(mode14).Append(text(-42405584)).Append(mode14).Append(text(-42405626)).Append(mode14).Append(text(-42405612))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42458390)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405665)).Append(mode14).Append(text(-42405530)).Append(mode14).Append(text(-42405566)).Append(mode14).Append(text(-42405653))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405458))
            .Append(_xmlTab.GetIndent()).Append(text(-42405502))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode6).Append(text(-42405416))
            .Append(_xmlTab.GetIndent()).Append(text(-42405105)).Append(mode7).Append(text(-42404252))
            .Append(_xmlTab.ItemText(2, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42404264))
            .Append(_xmlTab.ItemText(2, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42404172))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Appends the common opening of an attribute section. It writes the header with mode spliced
    /// in twice, opens a block with BulletLine, writes the name on its own line and inside a second
    /// line, and adds a source line built from text(sourceId) and shared. The block it opens is not
    /// closed here.
    /// </summary>
    private void writeAttributeBlock(StringBuilder a, string mode, string name, int sourceId, string shared, string perMeshMode,
        int xId, int yId, int zId, int assignId, string input, string output, int outputId) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode).Append(text(-42404670)).Append(mode).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(name).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(name).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(sourceId)).Append(shared).Append(text(-42404588));
    }

    /// <summary>
    /// Writes the vertex stage in this order: header lines, then attribute sections (position,
    /// normal, tangent, bitangent, color, texture coordinate, normal map coordinate), then two
    /// texture blocks, then a closing part for mode19. Each attribute name follows the same rule:
    /// -42403880 + GetAttributeType(attribute) + -42404821. The input and output names append
    /// -42404828 or -42404809 to it.
    /// </summary>
    private void writeVertexStage(StringBuilder a) {
        string mode0 = ElementJsonWriter.GetModeName(0);
        string mode1 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)1);
        string mode4 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)4);
        string mode5 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)5);
        string mode2 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)2);
        string mode11 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)11);
        string mode3 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)3);

        a.Append(_xmlTab.GetIndent()).Append(text(-42404200)).Append(_xmlTab.BulletLine(1, '{'));
        // Four lines splice in mode0, mode1, mode4 and mode5, all followed by the same fragment
        // -42443283. The next line joins mode2, mode4 and mode5 using the separator -42403949.
        a.Append(_xmlTab.GetIndent()).Append(text(-42404112))
            .Append(_xmlTab.GetIndent()).Append(text(-42404137)).Append(mode0).Append(text(-42443283))
            .Append(_xmlTab.GetIndent()).Append(text(-42404041)).Append(mode1).Append(text(-42443283))
            .Append(_xmlTab.GetIndent()).Append(text(-42404077)).Append(mode4).Append(text(-42443283))
            .Append(_xmlTab.GetIndent()).Append(text(-42403979)).Append(mode5).Append(text(-42443283))
            .Append(_xmlTab.GetIndent()).Append(text(-42403927)).Append(mode2).Append(text(-42403949)).Append(mode4).Append(text(-42403949)).Append(mode5).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42403870)).Append(mode3).Append(text(-42403902));

        // Position
        string mode7 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)7);
        // positionName, positionInput and positionOutput are built here once. positionOutput is
        // then reused inside the normal, tangent, bitangent and color sections, so these locals
        // must exist before those sections are written.
        string mode6 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)6);
        string positionName = text(-42403880) + ShaderCodeWriter.GetAttributeType(ShaderCodeWriter.MeshAttributes.Position) + text(-42404821);
        string positionInput = positionName + text(-42404828);
        string positionOutput = positionName + text(-42404809);
        a.Append(_xmlTab.GetIndent()).Append(positionName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(positionName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42404795)).Append(mode6).Append(text(-42404730))
            .Append(_xmlTab.GetIndent()).Append(positionInput).Append(text(-42405043))
            .Append(_xmlTab.GetIndent()).Append(positionOutput).Append(text(-42404627)).Append(mode6).Append(text(-42404611)).Append(positionInput).Append(text(-42403902));

        // Normal
        string normalName = text(-42403880) + ShaderCodeWriter.GetAttributeType(ShaderCodeWriter.MeshAttributes.Normal) + text(-42404821);
        // The normal section splices mode14 twice into its header and refers to mode6 and
        // positionOutput. Inside a block keyed by positionOutput sits the PerMesh header with two
        // brace blocks of three lines each. After the output line comes one extra inner block that
        // the tangent and bitangent sections do not have.
        string normalInput = normalName + text(-42404828);
        string normalOutput = normalName + text(-42404809);
        string mode14 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)14);
        string mode15 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)15);
        ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)16);
        string perMesh = EnumSerializer<MeshDataBuilder.NormalAttributes>.FormatEnumValue(MeshDataBuilder.NormalAttributes.PerMesh);
        a.Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode14).Append(text(-42404670)).Append(mode14).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(normalName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(normalName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42404559)).Append(mode6).Append(text(-42404588))
            .Append(_xmlTab.GetIndent()).Append(text(-42404508))
            .Append(_xmlTab.GetIndent()).Append(text(-42404927))
            .Append(_xmlTab.GetIndent()).Append(text(-42404448)).Append(positionOutput).Append(text(-42404465)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode15).Append(text(-42405696))
            .Append(EnumSerializer<MeshDataBuilder.NormalAttributes>.FormatEnumValue(MeshDataBuilder.NormalAttributes.PerMesh))
            .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42404450)).Append(mode14).Append(text(-42404368))
            .Append(_xmlTab.GetIndent()).Append(text(-42404404)).Append(mode14).Append(text(-42415578))
            .Append(_xmlTab.GetIndent()).Append(text(-42415566)).Append(mode14).Append(text(-42415596))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42458390)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42404450)).Append(mode14).Append(text(-42415520))
            .Append(_xmlTab.GetIndent()).Append(text(-42404404)).Append(mode14).Append(text(-42415520))
            .Append(_xmlTab.GetIndent()).Append(text(-42415566)).Append(mode14).Append(text(-42415520))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415500))
            .Append(_xmlTab.GetIndent()).Append(normalInput).Append(text(-42405043))
            .Append(_xmlTab.GetIndent()).Append(normalOutput).Append(text(-42415480)).Append(normalInput).Append(text(-42403902))
            .Append(_xmlTab.GetIndent()).Append(text(-42415468)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415414))
            .Append(_xmlTab.GetIndent()).Append(text(-42415352))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(2, '}'));

        // Tangent
        string tangentName = text(-42403880) + ShaderCodeWriter.GetAttributeType(ShaderCodeWriter.MeshAttributes.Tangent) + text(-42404821);
        // Same layout as the normal section, with mode17 in place of mode14 and its own per-line
        // ids. Unlike the normal section, the output line ends with -42443283 instead of
        // -42403902, and no extra inner block follows it.
        string tangentInput = tangentName + text(-42404828);
        string tangentOutput = tangentName + text(-42404809);
        string mode17 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)17);
        a.Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode17).Append(text(-42404670)).Append(mode17).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(tangentName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(tangentName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42415262)).Append(mode6).Append(text(-42404588))
            .Append(_xmlTab.GetIndent()).Append(text(-42415290))
            .Append(_xmlTab.GetIndent()).Append(text(-42404927))
            .Append(_xmlTab.GetIndent()).Append(text(-42404448)).Append(positionOutput).Append(text(-42404465)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode15).Append(text(-42405696))
            .Append(EnumSerializer<MeshDataBuilder.NormalAttributes>.FormatEnumValue(MeshDataBuilder.NormalAttributes.PerMesh))
            .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415232)).Append(mode17).Append(text(-42404368))
            .Append(_xmlTab.GetIndent()).Append(text(-42415109)).Append(mode17).Append(text(-42415578))
            .Append(_xmlTab.GetIndent()).Append(text(-42415150)).Append(mode17).Append(text(-42415596))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42458390)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415232)).Append(mode17).Append(text(-42415520))
            .Append(_xmlTab.GetIndent()).Append(text(-42415109)).Append(mode17).Append(text(-42415520))
            .Append(_xmlTab.GetIndent()).Append(text(-42415150)).Append(mode17).Append(text(-42415520))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42416075))
            .Append(_xmlTab.GetIndent()).Append(tangentInput).Append(text(-42405043))
            .Append(_xmlTab.GetIndent()).Append(tangentOutput).Append(text(-42416050)).Append(tangentInput).Append(text(-42443283))
            .Append(_xmlTab.ItemText(2, '}'));

        // Bitangent
        string bitangentName = text(-42403880) + ShaderCodeWriter.GetAttributeType(ShaderCodeWriter.MeshAttributes.Bitangent) + text(-42404821);
        // Matches the tangent section line for line, with mode18 and its own per-line ids. The
        // block structure is the same, so the closing ItemText calls line up identically.
        string bitangentInput = bitangentName + text(-42404828);
        string bitangentOutput = bitangentName + text(-42404809);
        string mode18 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)18);
        a.Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode18).Append(text(-42404670)).Append(mode18).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(bitangentName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(bitangentName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42415957)).Append(mode6).Append(text(-42404588))
            .Append(_xmlTab.GetIndent()).Append(text(-42415987))
            .Append(_xmlTab.GetIndent()).Append(text(-42404927))
            .Append(_xmlTab.GetIndent()).Append(text(-42404448)).Append(positionOutput).Append(text(-42404465)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode15).Append(text(-42405696))
            .Append(EnumSerializer<MeshDataBuilder.NormalAttributes>.FormatEnumValue(MeshDataBuilder.NormalAttributes.PerMesh))
            .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415933)).Append(mode18).Append(text(-42404368))
            .Append(_xmlTab.GetIndent()).Append(text(-42415816)).Append(mode18).Append(text(-42415578))
            .Append(_xmlTab.GetIndent()).Append(text(-42415855)).Append(mode18).Append(text(-42415596))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42458390)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415933)).Append(mode18).Append(text(-42415520))
            .Append(_xmlTab.GetIndent()).Append(text(-42415816)).Append(mode18).Append(text(-42415520))
            .Append(_xmlTab.GetIndent()).Append(text(-42415855)).Append(mode18).Append(text(-42415520))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415794))
            .Append(_xmlTab.GetIndent()).Append(bitangentInput).Append(text(-42405043))
            .Append(_xmlTab.GetIndent()).Append(bitangentOutput).Append(text(-42415743)).Append(bitangentInput).Append(text(-42443283))
            .Append(_xmlTab.ItemText(2, '}'));

        // Color
        string colorName = text(-42403880) + ShaderCodeWriter.GetAttributeType(ShaderCodeWriter.MeshAttributes.Color) + text(-42404821);
        // The color section has no PerMesh header. Instead, a header with mode9 and mode8 opens a
        // block holding two brace blocks separated by -42458390: the first is keyed by
        // positionOutput, the second by mode9. Each holds four lines with mode8, one more than the
        // normal, tangent and bitangent blocks.
        string colorInput = colorName + text(-42404828);
        string colorOutput = colorName + text(-42404809);
        string mode8 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)8);
        string mode9 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)9);
        a.Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode8).Append(text(-42404670)).Append(mode8).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(colorName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(colorName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42415648)).Append(positionOutput).Append(text(-42415668))
            .Append(_xmlTab.GetIndent()).Append(text(-42415655))
            .Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode9).Append(text(-42414585)).Append(mode8).Append(text(-42414496)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42404448)).Append(positionOutput).Append(text(-42404465)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42414518)).Append(mode8).Append(text(-42404368))
            .Append(_xmlTab.GetIndent()).Append(text(-42414417)).Append(mode8).Append(text(-42415578))
            .Append(_xmlTab.GetIndent()).Append(text(-42414464)).Append(mode8).Append(text(-42415596))
            .Append(_xmlTab.GetIndent()).Append(text(-42414363)).Append(mode8).Append(text(-42414370))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42458390)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42405847)).Append(mode9).Append(text(-42405874)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42414294)).Append(mode9).Append(text(-42414287))
            .Append(_xmlTab.GetIndent()).Append(text(-42414518)).Append(mode8).Append(text(-42414323))
            .Append(_xmlTab.GetIndent()).Append(text(-42414417)).Append(mode8).Append(text(-42414229))
            .Append(_xmlTab.GetIndent()).Append(text(-42414464)).Append(mode8).Append(text(-42414223))
            .Append(_xmlTab.GetIndent()).Append(text(-42414363)).Append(mode8).Append(text(-42414241))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42414171))
            .Append(_xmlTab.GetIndent()).Append(colorInput).Append(text(-42414088))
            .Append(_xmlTab.GetIndent()).Append(colorOutput).Append(text(-42414091)).Append(colorInput).Append(text(-42443283))
            .Append(_xmlTab.ItemText(2, '}'));

        // Texture coordinate
        string texCoordName = text(-42403880) + ShaderCodeWriter.GetAttributeType(ShaderCodeWriter.MeshAttributes.TexCoord) + text(-42404821);
        // Same layout as the position section, with mode10 in place of mode6. The input line ends
        // with -42414128 rather than -42405043, and the output line ends with -42443283 rather
        // than -42403902.
        string texCoordInput = texCoordName + text(-42404828);
        string texCoordOutput = texCoordName + text(-42404809);
        string mode10 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)10);
        a.Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode10).Append(text(-42404670)).Append(mode10).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(texCoordName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(texCoordName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42404795)).Append(mode10).Append(text(-42404730))
            .Append(_xmlTab.GetIndent()).Append(texCoordInput).Append(text(-42414128))
            .Append(_xmlTab.GetIndent()).Append(texCoordOutput).Append(text(-42404627)).Append(mode10).Append(text(-42404611)).Append(texCoordInput).Append(text(-42443283))
            .Append(_xmlTab.ItemText(2, '}'));

        // Normal map coordinate
        string normalMapCoordName = text(-42403880) + ShaderCodeWriter.GetAttributeType(ShaderCodeWriter.MeshAttributes.NormalMapCoord) + text(-42404821);
        // The coordinate section is written twice with the same name, input and output strings:
        // once with mode12, and once under a header that names the NormalMap uniform, with mode10.
        // Only the mode name and the surrounding header differ. The first copy closes with
        // ItemText(1, '}') and the second with ItemText(2, '}').
        string normalMapCoordInput = normalMapCoordName + text(-42404828);
        string normalMapCoordOutput = normalMapCoordName + text(-42404809);
        string mode12 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)12);
        a.Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode12).Append(text(-42404670)).Append(mode12).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(normalMapCoordName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(normalMapCoordName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42404795)).Append(mode12).Append(text(-42404730))
            .Append(_xmlTab.GetIndent()).Append(normalMapCoordInput).Append(text(-42414128))
            .Append(_xmlTab.GetIndent()).Append(normalMapCoordOutput).Append(text(-42404627)).Append(mode12).Append(text(-42404611)).Append(normalMapCoordInput).Append(text(-42443283))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42415059))
            .Append(EnumSerializer<ShaderCodeWriter.MeshUniforms>.FormatEnumValue(ShaderCodeWriter.MeshUniforms.NormalMap))
            .Append(text(-42415099)).Append(mode10).Append(text(-42404670)).Append(mode10).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(normalMapCoordName).Append(text(-42404858))
            .Append(_xmlTab.GetIndent()).Append(text(-42404765)).Append(normalMapCoordName).Append(text(-42406619))
            .Append(_xmlTab.GetIndent()).Append(text(-42404795)).Append(mode10).Append(text(-42404730))
            .Append(_xmlTab.GetIndent()).Append(normalMapCoordInput).Append(text(-42414128))
            .Append(_xmlTab.GetIndent()).Append(normalMapCoordOutput).Append(text(-42404627)).Append(mode10).Append(text(-42404611)).Append(normalMapCoordInput).Append(text(-42443283))
            .Append(_xmlTab.ItemText(2, '}'));

        // Textures
        string mode13 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)13);
        // Two blocks follow, one headed by the DiffuseTexture uniform and one by NormalMap, each
        // closed by ItemText(2, '}').
        a.Append(_xmlTab.GetIndent()).Append(text(-42414997))
            .Append(EnumSerializer<ShaderCodeWriter.MeshUniforms>.FormatEnumValue(ShaderCodeWriter.MeshUniforms.DiffuseTexture))
            .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'));
        // IsBasic picks the body line of each texture block. In basic mode the line starts with
        // -42403880 and splices the mode name in twice (mode11 here, mode13 below). Otherwise a
        // single fragment takes the mode name once.
        if (_params.IsBasic) {
            a.Append(_xmlTab.GetIndent()).Append(text(-42403880)).Append(mode11).Append(text(-42415031)).Append(mode11).Append(text(-42406619));
        }
        else {
            a.Append(_xmlTab.GetIndent()).Append(text(-42414940)).Append(mode11).Append(text(-42406619));
        }
        a.Append(_xmlTab.ItemText(2, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42414997))
            .Append(EnumSerializer<ShaderCodeWriter.MeshUniforms>.FormatEnumValue(ShaderCodeWriter.MeshUniforms.NormalMap))
            .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'));
        if (_params.IsBasic) {
            a.Append(_xmlTab.GetIndent()).Append(text(-42403880)).Append(mode13).Append(text(-42414947)).Append(mode13).Append(text(-42406619));
        }
        else {
            a.Append(_xmlTab.GetIndent()).Append(text(-42414898)).Append(mode13).Append(text(-42406619));
        }
        a.Append(_xmlTab.ItemText(2, '}'));

        a.Append(_xmlTab.GetIndent()).Append(text(-42414811))
            .Append(_xmlTab.GetIndent()).Append(text(-42414827))
            .Append(_xmlTab.GetIndent()).Append(text(-42414679)).Append(mode7).Append(text(-42404730))
            .Append(_xmlTab.GetIndent()).Append(text(-42414611))
            .Append(_xmlTab.GetIndent()).Append(text(-42414651)).Append(mode7).Append(text(-42417616));

        // The closing part is a section for mode19 with one nested block, followed by a fixed line
        // and the ItemText(2, '}') that closes the vertex stage opened at the top of the method.
        string mode19 = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)19);
        a.Append(_xmlTab.GetIndent()).Append(text(-42417663))
            .Append(_xmlTab.GetIndent()).Append(text(-42405337)).Append(mode19).Append(text(-42404670)).Append(mode19).Append(text(-42404564)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42417565)).Append(mode19).Append(text(-42417582)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42417473)).Append(mode19).Append(text(-42417431))
            .Append(_xmlTab.GetIndent()).Append(text(-42417411))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(2, '}'));

        appendLine(a, -42417366);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Fourteen fixed lines inside one block. No option or enum changes this section.
    /// </summary>
    private void writeConstants(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42417347)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42417380, -42417276, -42417168, -42417200, -42418165, -42418065, -42418082,
            -42417997, -42417864, -42417759, -42416606, -42416534, -42416469, -42416402);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// HasCustomMap picks the first line of the body: CustomMap wrapped by -42408534 and -42416340,
    /// or DefaultMap wrapped by -42408473 and -42416329. The two opening ids are the same ones
    /// writeCustomTexture uses for its texture line. IsValid requires CustomMap to be non-empty
    /// even when HasCustomMap is false, but does not check DefaultMap; a null DefaultMap leaves
    /// only the two fragments.
    /// </summary>
    private void writeFragmentStage(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42416447)).Append(_xmlTab.BulletLine(1, '{'));

        if (_params.HasCustomMap) {
            a.Append(_xmlTab.GetIndent()).Append(text(-42408534)).Append(_params.CustomMap).Append(text(-42416340));
        }
        else {
            a.Append(_xmlTab.GetIndent()).Append(text(-42408473) + _params.DefaultMap + text(-42416329));
        }

        appendLine(a, -42416382);
        // In non-basic mode one extra line (-42416363) appears between -42416382 and -42416260.
        // This is the only IsBasic branch in the fragment stage.
        if (!_params.IsBasic) {
            appendLine(a, -42416363);
        }
        appendLine(a, -42416260);
        appendLine(a, -42416300);

        a.Append(_xmlTab.GetIndent()).Append(text(-42416244)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42416166, -42417125, -42417064);
        a.Append(_xmlTab.ItemText(2, '}'));

        appendLines(a, -42416999, -42416901, -42416933, -42416835);
        appendLines(a, -42416875, -42416831, -42416763, -42416679);

        // The inner block holds two lines plus one line wrapped in an Indent(1)/Outdent(1, true)
        // pair. After it close, two more lines come before the stage's final ItemText(2, '}').
        a.Append(_xmlTab.GetIndent()).Append(text(-42411502)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42411432, -42411388);
        a.Append(_xmlTab.Indent(1)).Append(text(-42411287)).Append(_xmlTab.Outdent(1, true));
        a.Append(_xmlTab.ItemText(2, '}'));

        appendLines(a, -42411325, -42411264);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Twenty-three fixed lines inside one block. No option changes this section.
    /// </summary>
    private void writeFunctions(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42411199)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42411078, -42411108, -42411043, -42412018, -42411912, -42411779, -42411739, -42411758,
            -42411710, -42411600, -42411552, -42411564, -42410483, -42410399, -42410310, -42410258,
            -42410286, -42410236, -42410150, -42410090, -42410974, -42410882, -42410825);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Twelve fixed lines inside one block. Its sixth id, -42410574, also starts two sub-blocks in
    /// writeOutput.
    /// </summary>
    private void writeHelpers(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42410753)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42410790, -42410714, -42410724, -42410636, -42410574, -42410517,
            -42410557, -42413518, -42413464, -42413478, -42413336, -42413360);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// An outer block with four lines, an inner block with three lines closed by ItemText(1, '}'),
    /// and one line after it. Ids -42445638 and -42409952 also appear in writeNestedBlock, so
    /// editing their text changes both sections.
    /// </summary>
    private void writeDepthBlock(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42413263)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42413296, -42413242, -42413177, -42413094);
        a.Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42414076, -42413983, -42445638);
        a.Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42409952))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Six fixed lines. The last one, -42409581, is the same line that writeDiffuseTexture and
    /// writeNormalMap wrap in an Indent/Outdent pair. It runs after writeDepthBlock in
    /// WriteDocument.
    /// </summary>
    private void writeResolveBlock(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42414016)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42413905, -42413922, -42413826, -42413775, -42413750, -42409581);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Two single lines, each wrapped in an Indent(1)/Outdent pair, are separated by -42458390, the
    /// same fragment that separates the brace blocks in the PerMesh sections. Three indented lines
    /// and one more line follow before the close.
    /// </summary>
    private void writeSelectBlock(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42413661)).Append(_xmlTab.BulletLine(1, '{'));
        a.Append(_xmlTab.GetIndent()).Append(text(-42413693))
            .Append(_xmlTab.Indent(1)).Append(text(-42413597)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42458390))
            .Append(_xmlTab.Indent(1)).Append(text(-42412450)).Append(_xmlTab.Outdent(1, true));
        appendLines(a, -42412331, -42412264, -42412219);
        appendLine(a, -42412145);
        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Writes fixed lines assembled from prefix, name and suffix ids, then one block per
    /// MeshAttributes member and one per MeshUniforms member, then fixed parts carrying two color
    /// space names. Because the loops use Enum.GetValues, adding an enum member adds a block here
    /// automatically. ShaderCodeWriter's lookup methods must then accept that new member.
    /// </summary>
    private void writeBindings(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42412084)).Append(_xmlTab.BulletLine(1, '{'));
        appendLine(a, -42413023);

        // Each appendLine call is one line with a single indent. The first four share prefix
        // -42412952, the calls from -42412626 to -42423799 share -42467231 as their second
        // fragment, and the four inside the following block share -42287276.
        appendLine(a, -42412952, -42463862, -42412962);
        appendLine(a, -42412952, -42463835, -42412919);
        appendLine(a, -42412952, -42467278, -42412826);
        appendLine(a, -42412952, -42463913, -42412842);
        appendLine(a, -42412788, -42467281, -42412686);
        appendLine(a, -42412626, -42467231, -42466054, -42412667);
        appendLine(a, -42423799, -42467231, -42466927, -42423707);
        appendLine(a, -42423799, -42467231, -42460708, -42423721);
        appendLine(a, -42423799, -42467231, -42459467, -42423680);
        appendLine(a, -42423799, -42467231, -42466119, -42423555);
        appendLine(a, -42423508);
        a.Append(_xmlTab.BulletLine(1, '{'));
        appendLine(a, -42423799, -42287276, -42466119, -42423537);
        appendLine(a, -42423481, -42287276, -42242600, -42423374);
        appendLine(a, -42423481, -42287276, -42459342, -42423307);
        appendLine(a, -42424318, -42287276, -42465321, -42424199);
        a.Append(_xmlTab.ItemText(2, '}'));

        // Enum.GetValues returns members sorted by underlying value, not by declaration order, so
        // the blocks follow that order. Each block splices the formatted enum value into its
        // header and the attribute type name three times into its two lines.
        foreach (ShaderCodeWriter.MeshAttributes attribute in Enum.GetValues(typeof(ShaderCodeWriter.MeshAttributes))) {
            string name = ShaderCodeWriter.GetAttributeType(attribute);
            a.Append(_xmlTab.GetIndent()).Append(text(-42424140))
                .Append(EnumSerializer<ShaderCodeWriter.MeshAttributes>.FormatEnumValue(attribute))
                .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'))
                .Append(_xmlTab.GetIndent()).Append(text(-42424087)).Append(name).Append(text(-42424104))
                .Append(_xmlTab.GetIndent()).Append(text(-42424024)).Append(name).Append(text(-42424035)).Append(name).Append(text(-42423944))
                .Append(_xmlTab.ItemText(2, '}'));
        }

        // Each uniform block has three lines: the uniform identifier, the resource key, and a line
        // where the uniform name plus -42423893 precedes the binding from GetUniformBinding. All
        // four values come from ShaderCodeWriter for the current member.
        foreach (ShaderCodeWriter.MeshUniforms uniform in Enum.GetValues(typeof(ShaderCodeWriter.MeshUniforms))) {
            string name = ShaderCodeWriter.GetUniformName(uniform) + text(-42423893);
            a.Append(_xmlTab.GetIndent()).Append(text(-42423899))
                .Append(EnumSerializer<ShaderCodeWriter.MeshUniforms>.FormatEnumValue(uniform))
                .Append(text(-42405324)).Append(_xmlTab.BulletLine(1, '{'))
                .Append(_xmlTab.GetIndent()).Append(text(-42406690)).Append(ShaderCodeWriter.GetUniformIdentifier(uniform)).Append(text(-42406619))
                .Append(_xmlTab.GetIndent()).Append(text(-42423912)).Append(ShaderCodeWriter.GetUniformResourceKey(uniform)).Append(text(-42406619))
                .Append(_xmlTab.GetIndent()).Append(text(-42424318)).Append(name).Append(text(-42041696)).Append(ShaderCodeWriter.GetUniformBinding(uniform)).Append(text(-42406619))
                .Append(_xmlTab.ItemText(2, '}'));
        }

        // MeshDataBuilder.FormatName is called with ColorSpace2 values cast from 2 and 3, and the
        // two results go into two headers that share the closing fragment -42422676. The second
        // header opens a block that holds two lines wrapped in Indent/Outdent pairs and separated
        // by -42458390.
        a.Append(_xmlTab.GetIndent()).Append(text(-42423862))
            .Append(_xmlTab.GetIndent()).Append(text(-42422769)).Append(MeshDataBuilder.FormatName((NativeTextRun.ColorSpace2)2)).Append(text(-42422676))
            .Append(_xmlTab.Indent(1)).Append(text(-42422661)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42422643)).Append(MeshDataBuilder.FormatName((NativeTextRun.ColorSpace2)3)).Append(text(-42422676)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42422553))
            .Append(_xmlTab.Indent(1)).Append(text(-42422585)).Append(_xmlTab.Outdent(1, false))
            .Append(text(-42458390))
            .Append(_xmlTab.Indent(1)).Append(text(-42422430)).Append(_xmlTab.Outdent(1, true))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42458390))
            .Append(_xmlTab.Indent(1)).Append(text(-42422392)).Append(_xmlTab.Outdent(1, true));

        a.Append(_xmlTab.GetIndent()).Append(text(-42422320))
            .Append(_xmlTab.Indent(1)).Append(text(-42423268)).Append(_xmlTab.Outdent(1, true));

        // Two nested blocks are each closed with ItemText(1, '}'). The final ItemText(2, '}')
        // below closes the bindings section opened at the top of the method.
        a.Append(_xmlTab.GetIndent()).Append(text(-42423179)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42423133)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42423053))
            .Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.ItemText(1, '}'));

        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// IsTransparent adds the fragment -42422855 to the second line, with string.Empty otherwise,
    /// so that line ends with -42416329 either way. Three sub-blocks follow. The last two both
    /// begin with -42410574 and share -42425727 as their third line. The first two close with
    /// ItemText(2, '}') and the last with ItemText(1, '}'), before the section's own ItemText(2,
    /// '}').
    /// </summary>
    private void writeOutput(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42423005)).Append(_xmlTab.BulletLine(1, '{'));
        a.Append(_xmlTab.GetIndent()).Append(text(-42423027))
            .Append(_xmlTab.GetIndent()).Append(text(-42422950))
            .Append(_params.IsTransparent ? text(-42422855) : string.Empty)
            .Append(text(-42416329));
        appendLine(a, -42422886);
        a.Append(_xmlTab.GetIndent()).Append(text(-42422813)).Append(_xmlTab.BulletLine(1, '{'));
        appendLine(a, -42425816);
        a.Append(_xmlTab.ItemText(2, '}'));

        a.Append(_xmlTab.GetIndent()).Append(text(-42425853)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42410574, -42425758, -42425727, -42425658);
        a.Append(_xmlTab.ItemText(2, '}'));

        a.Append(_xmlTab.GetIndent()).Append(text(-42425564)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42410574, -42425593, -42425727, -42425414);
        a.Append(_xmlTab.ItemText(1, '}'));

        a.Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Two nested blocks. The inner block holds two lines and closes with ItemText(1, '}'), then
    /// one more line precedes the outer ItemText(2, '}').
    /// </summary>
    private void writeFooter(StringBuilder a) {
        a.Append(_xmlTab.GetIndent()).Append(text(-42425448)).Append(_xmlTab.BulletLine(1, '{'))
            .Append(_xmlTab.GetIndent()).Append(text(-42425349)).Append(_xmlTab.BulletLine(1, '{'));
        appendLines(a, -42426328, -42426354);
        a.Append(_xmlTab.ItemText(1, '}'))
            .Append(_xmlTab.GetIndent()).Append(text(-42426339))
            .Append(_xmlTab.ItemText(2, '}'));
    }

    /// <summary>
    /// Writes one element whose name and single attribute come from string ids, with the whole
    /// builder text as its content. WriteRaw passes the text through without escaping, so markup
    /// characters in the fragments go out unchanged and must already form valid content.
    /// WriteFullEndElement always writes a separate end tag, even when the text is empty.
    /// </summary>
    private void writeElement(StringBuilder a) {
        _stream.WriteStartElement(text(-42292206));
        _stream.WriteAttributeString(text(-42043153), text(-42292113));
        _stream.WriteRaw(a.ToString());
        _stream.WriteFullEndElement();
    }


    /// <summary>
    /// Generation parameters.
    /// </summary>
    internal struct ShaderExportOptions {
        /// <summary>
        /// Set by the constructor and passed to ExportFile when EmbedShaders is false. IsValid does
        /// not check either name.
        /// </summary>
        public string EffectName;
        public string TechniqueName;
        /// <summary>
        /// Switches one fragment in writeProgram and one in writeOutput. Defaults to false.
        /// </summary>
        public bool IsTransparent;
        /// <summary>
        /// Spliced into the program section. IsValid requires it to be non-empty.
        /// </summary>
        public string ProgramName;
        /// <summary>
        /// Spliced into the technique header. IsValid requires it to be non-empty.
        /// </summary>
        public string PassName;
        /// <summary>
        /// Written only when HasCustomMap is true, yet IsValid requires it to be non-empty in every
        /// case.
        /// </summary>
        public string CustomMap;
        /// <summary>
        /// Written in the fragment stage when HasCustomMap is false. Null yields empty text there.
        /// </summary>
        public string DefaultMap;
        /// <summary>
        /// Both shader paths are passed to ExportFile only when EmbedShaders is false. IsValid does
        /// not check either of them.
        /// </summary>
        public string VertexShaderPath;
        public string FragmentShaderPath;
        public bool HasCustomMap;
        /// <summary>
        /// Selects the basic passes in writePasses. It also changes the two texture lines in
        /// writeVertexStage and drops one line from writeFragmentStage.
        /// </summary>
        public bool IsBasic;
        public bool HasCustomTexture;
        /// <summary>
        /// Chooses between WriteXml and ExportFile for the shapes, and is also passed to
        /// AppendDeclarations.
        /// </summary>
        public bool EmbedShaders;
        /// <summary>
        /// CustomTexture and DefaultTexture are read only by writeCustomTexture, which runs only in
        /// non-basic mode, and HasCustomTexture chooses between them.
        /// </summary>
        public string CustomTexture;
        public string DefaultTexture;
        /// <summary>
        /// The constructor sets this to null. IsValid requires a non-null value with positive Width
        /// and Height.
        /// </summary>
        public XRect2 Viewport;
        /// <summary>
        /// Scale and Density both default to 1.0, and IsValid rejects zero or negative values for
        /// either.
        /// </summary>
        public double Scale;
        public double Density;
        /// <summary>
        /// NearPlane and FarPlane default to 1.0 and 10.0. IsValid requires 0 &lt; NearPlane &lt;
        /// FarPlane. For example, near 1 with far 1 fails, while near 0.5 with far 10 passes.
        /// </summary>
        public double NearPlane;
        public double FarPlane;
        /// <summary>
        /// Defaults to 3.0 in the constructor. IsValid places no limit on it.
        /// </summary>
        public double Bias;
        public bool HasOverride;
        public bool IsLinear;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShaderExportOptions(string effectName, string techniqueName) {
            // Assigns all 23 fields: names and paths to null, flags to false, and the numeric
            // settings to defaults. Options built this way still fail IsValid until ProgramName,
            // PassName, CustomMap and Viewport are set. Using default or new ShaderExportOptions()
            // instead skips these defaults, leaving Scale, Density, NearPlane and FarPlane at 0,
            // which IsValid rejects.
            ProgramName = null;
            PassName = null;
            CustomMap = null;
            DefaultMap = null;
            VertexShaderPath = null;
            FragmentShaderPath = null;
            HasCustomMap = false;
            IsBasic = false;
            HasCustomTexture = false;
            EmbedShaders = false;
            CustomTexture = null;
            DefaultTexture = null;
            Viewport = null;
            HasOverride = false;
            IsLinear = false;

            EffectName = effectName;
            TechniqueName = techniqueName;
            IsTransparent = false;
            // A chained assignment, so Scale and Density both start at 1.0.
            Scale = Density = 1.0;
            NearPlane = 1.0;
            FarPlane = 10.0;
            Bias = 3.0;
        }

        /// <summary>
        /// Specifies if all the required params are set.
        /// </summary>
        public bool IsValid() {
            // One combined condition, where any failing test makes the result false. Example: from
            // the constructor defaults, setting ProgramName, PassName, CustomMap and an 800 by 600
            // Viewport passes, because Scale 1 > 0, Density 1 > 0 and NearPlane 1 < FarPlane 10.
            // Setting FarPlane to 1.0 then fails, since it must be strictly greater than
            // NearPlane. Viewport == null is tested before Height and Width, and ||
            // short-circuits, so a null Viewport yields false rather than throwing.
            var good = true;

            if (string.IsNullOrEmpty(ProgramName) || string.IsNullOrEmpty(PassName) || string.IsNullOrEmpty(CustomMap)
                || Scale <= 0.0 || Density <= 0.0
                || Viewport == null || Viewport.Height <= 0.0 || Viewport.Width <= 0.0
                || NearPlane <= 0.0 || FarPlane <= NearPlane
                ) {
                good = false;
            }
            return good;
        }
    }
}
