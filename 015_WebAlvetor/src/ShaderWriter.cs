/*
 * Builds a block of generated shader text and writes it, after a mesh description, into an XML
 * stream. Write checks the ShaderOptions first. It then has the MeshLibrary write either its XML
 * or a mesh-file entry, and runs a fixed sequence of section writers. Each section writer appends
 * StringTable fragments, element and attribute names from ElementWriter2 and ShaderBuilderBase,
 * and a few option values to one StringBuilder. All section writers share the currentIndent field,
 * and each one closes as many Open blocks as it opens and pops every Push it makes, so the depth
 * set in Write carries unchanged from one section to the next. The finished text goes out once, as
 * the raw content of a single element, in WriteCode.
 */
using System;
using System.Text;
using System.Xml;

/// <summary>
/// Holds the output stream, the mesh library and a private copy of the options. Write is the only
/// public method, and it drives every other member in a fixed order.
/// </summary>
internal sealed class ShaderWriter
{
    /// <summary>
    /// No argument is checked here. A null meshLibrary fails only when Write first calls into it,
    /// which happens after IsValid has passed.
    /// </summary>
    public ShaderWriter(XmlWriter fileWriter, MeshLibrary meshLibrary, in ShaderOptions options)
    {
        this.fileWriter = fileWriter;
        this.meshLibrary = meshLibrary;
        // Assigning the in-parameter copies the struct, so later changes to the caller's
        // ShaderOptions don't reach this writer. Reference-typed members such as surfaceLimits and
        // the strings still refer to the same objects.
        settings = options;
        // Created once per writer. Every section method moves this same indent state, which is why
        // it lives in a field rather than in a local.
        currentIndent = IndentWriter.Create();
    }

    /// <summary>
    /// Writes the mesh description and the generated shader code.
    /// </summary>
    public bool Write()
    {
        // Validation runs before anything is written, so an invalid option set leaves fileWriter
        // untouched and the method returns false. The check covers names, scales, surface limits
        // and the zoom range. It does not cover vertexSource, fragmentSource or the two profiles
        // passed on below.
        if (!settings.IsValid())
            return false;

        // useDefaultMaterial chooses between the two ways of writing the mesh description. The
        // same flag is handed to WriteShaderBlocks further down, so both steps see one choice.
        if (settings.useDefaultMaterial)
            meshLibrary.WriteXml(fileWriter);
        else
            meshLibrary.WriteMeshFile(fileWriter, settings.vertexProfile, settings.fragmentProfile, settings.vertexSource,
                                   settings.fragmentSource);

        // All shader sections collect here and reach fileWriter only once, in WriteCode, after the
        // mesh description written above.
        StringBuilder shaderText = new StringBuilder();
        // Sets the starting depth before any text is appended. Each section writer opens and
        // closes its blocks around this level.
        currentIndent.Push(2);
        // The leading newline puts the raw text on its own line, after the start tag and attribute
        // that WriteCode writes.
        shaderText.Append('\n');

        // Sections are appended strictly in call order, so this sequence is the layout of the
        // output. The header and enum declarations come first, then the common and prelude blocks,
        // the mesh library's blocks, the samplers and so on, with the technique last. Moving a
        // call moves its block in the text.
        WriteHeader(shaderText);
        WriteCommon(shaderText);
        WritePrelude(shaderText);
        // The mesh library appends into the same builder, between the prelude and the sampler
        // sections. It receives the current indent by in-reference, along with the same
        // default-material flag used above.
        meshLibrary.WriteShaderBlocks(shaderText, in currentIndent, settings.useDefaultMaterial);
        // WriteSamplers emits two blocks when useSkinning is set and six otherwise.
        // WriteVertexInputs and WriteVertexShader also test useSkinning on their own.
        WriteSamplers(shaderText);
        WriteUtilities(shaderText);
        WriteLighting(shaderText);
        WriteVertexInputs(shaderText);
        WriteTransforms(shaderText);
        WriteVertexShader(shaderText);
        WriteFragmentHelpers(shaderText);
        WriteShading(shaderText);
        WriteCompositing(shaderText);
        WriteBlend(shaderText);
        WriteOutput(shaderText);
        WriteBindings(shaderText);
        WriteFragmentShader(shaderText);
        WritePass(shaderText);
        WriteTechnique(shaderText);

        // Runs only after every section is built. If any section writer throws, the mesh
        // description is already in fileWriter but no code element follows it.
        WriteCode(shaderText);
        // true means both the mesh description and the code element were written.
        return true;
    }

    /// <summary>
    /// Emits the last section. Its head line splices settings.effectName between two fragments, six
    /// fixed lines follow, and one Close matches the single Open. IsValid has already rejected an
    /// empty effectName, so the name always has text here.
    /// </summary>
    private void WriteTechnique(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990214691)).Append(settings.effectName).Append(StringTable.Get(1990362383)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362385));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362409));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362437));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362450));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362478));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362508));
        v.Append(currentIndent.Close(1, '}'));
    }

    /// <summary>
    /// Writes ten fixed lines at the current depth, a blank line, then declarations for four enums.
    /// No Open or Close happens here, so the depth is unchanged afterwards.
    /// </summary>
    private void WriteHeader(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362523));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362538));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362565));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362578));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362595));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362616));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362132));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362159));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362179));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362200));
        // Appended without GetIndent, so this blank line carries no indentation.
        v.Append('\n');

        // These declarations come at the top of the text, ahead of the later sections that splice
        // in EnumDeclarations<T>.GetDefine names for MeshAttributes, MeshUniforms and
        // NormalAttributes.
        EnumDeclarations<ShaderBuilderBase.MeshAttributes>.Write(v, in currentIndent);
        EnumDeclarations<ShaderBuilderBase.MeshUniforms>.Write(v, in currentIndent);
        EnumDeclarations<Geometry.NormalAttributes>.Write(v, in currentIndent);
        EnumDeclarations<ShaderBuilderBase.LightTypes>.Write(v, in currentIndent);
    }

    /// <summary>
    /// Writes fixed text only; no option affects it. It nests four Open blocks and unwinds them
    /// with three Close(1) calls and one Close(2), each Close pairing with one Open.
    /// </summary>
    private void WriteCommon(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362229)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362260));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362300));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990362354));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359866)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359904));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359964)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359996));
        // One statement alternates fragments with Push(1)/Pop(1, false) pairs, so three
        // continuation fragments sit one step deeper. The statement ends by opening a new block.
        // Each Push is popped before the next fragment, so only that final Open changes the depth.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360042))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990359569)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990359630))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990359665)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990359713))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990359764)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990374340)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359804));
        // Throughout this class, Pop takes true when no further StringTable text follows in the
        // statement, and false when more does, as in the chain above.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359336))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990359373)).Append(currentIndent.Pop(1, true));
        // Unwinds the four levels opened above, innermost first. The final Close(2) ends the
        // section's outer block.
        v.Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Splices settings.shaderName into its second line and picks between two fragments on
    /// useHighPrecision; everything else is fixed. It opens five blocks and closes five. The two
    /// Inline calls are not part of that count.
    /// </summary>
    private void WritePrelude(StringBuilder v)
    {
        // Opens the prelude block, which the final Close(2) of this method ends.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359406)).Append(currentIndent.Open(1, '{'));

        // shaderName is non-empty here because IsValid rejects a null or empty name before Write
        // gets this far.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359426)).Append(settings.shaderName).Append(StringTable.Get(1990214761));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359467));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359491));
        // This sub-block holds the two Inline lines and a statement with a one-step continuation,
        // and it closes right after them.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359046)).Append(currentIndent.Open(1, '{'));
        // Inline brackets its fragment within this one line. No later Close in this method is
        // paired with it.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359100)).Append(currentIndent.Inline(StringTable.Get(1990359111), 1, '{', '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359169)).Append(currentIndent.Inline(StringTable.Get(1990359185), 1, '{', '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359274))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990359290)).Append(currentIndent.Pop(1, true));
        v.Append(currentIndent.Close(2, '}'));

        // This block and the two after it each have a head line and a second line, and each second
        // line also closes its block.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360840)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360857));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360910)).Append(currentIndent.Close(2, '}'));

        // The fragment chosen by useHighPrecision sits on a continuation one step deeper. The same
        // flag also changes a line in WriteFragmentShader, so the two places switch together.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360925))
         .Append(currentIndent.Push(1))
         .Append(settings.useHighPrecision ? StringTable.Get(1990360999) : StringTable.Get(1990360967))
         .Append(StringTable.Get(1990380739)).Append(currentIndent.Pop(1, true));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990361030));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990361061)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360590));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360610)).Append(currentIndent.Close(2, '}'));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360717)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360747));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360779)).Append(currentIndent.Close(2, '}'));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360808));
        // Ends the prelude block opened at the start of the method.
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Used only when useSkinning is set. It shares every fixed fragment with WriteSkinnedNormal
    /// except its head line, two body lines and the uniform, which is DiffuseTexture here and
    /// NormalMap there. A change to the shared lines belongs in both methods.
    /// </summary>
    private void WriteSkinnedDiffuse(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360410)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360470));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360511));
        // The uniform's variable name is wrapped by the same two fragments that the sample blocks,
        // WriteMaterial and WriteBindings put around a uniform variable.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360560))
         .Append(ShaderBuilderBase.GetUniformVariable(ShaderBuilderBase.MeshUniforms.DiffuseTexture)).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360093));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360131));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360184));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360274));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357796));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357870));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357907)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Counterpart of WriteSkinnedDiffuse for the NormalMap uniform, with the same shape and one
    /// Open matched by the final Close(2).
    /// </summary>
    private void WriteSkinnedNormal(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357929)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360470));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360511));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360560))
         .Append(ShaderBuilderBase.GetUniformVariable(ShaderBuilderBase.MeshUniforms.NormalMap)).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360093));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360131));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360184));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357991));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357546));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357870));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357907)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Runs only on the non-skinned path, before the two sample blocks. It has two nested blocks:
    /// the inner one holds a statement with a one-step continuation and ends with Close(1), and the
    /// outer one ends with Close(2).
    /// </summary>
    private void WriteSampleHelper(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357629)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357657)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357707))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990357262)).Append(currentIndent.Pop(1, true))
         .Append(currentIndent.Close(1, '}'));
        // Both fragments at the end of this helper, this closing one and the continuation above,
        // are reused by WriteBlend in the opposite order.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990378900)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Parallel to WriteNormalSample. The two share their opening lines and closing statement. They
    /// differ in the head line, the uniform (DiffuseTexture versus NormalMap), the lines after the
    /// shared third body line, and one line that only this method fills with the DiffuseSampler
    /// name.
    /// </summary>
    private void WriteDiffuseSample(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357275)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357328));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360560))
         .Append(ShaderBuilderBase.GetUniformVariable(ShaderBuilderBase.MeshUniforms.DiffuseTexture)).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357377));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360131));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357435));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360274));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357796));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357017));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357870));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357068));
        // The DiffuseSampler name from ElementWriter2 is also spliced into WriteDiffuseFunction
        // and WriteVertexInputs, so all three places follow that kind's name together.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357102))
         .Append(ElementWriter2.GetKindName(ElementWriter2.ElementKind.DiffuseSampler)).Append(StringTable.Get(1990357117));
        // The last statement and its one-step continuation are shared with WriteNormalSample.
        // WriteOutput reuses the same continuation fragment as its final line.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357148))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990357181)).Append(currentIndent.Pop(1, true))
         .Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Counterpart of WriteDiffuseSample for the NormalMap uniform. It has no sampler-name splice;
    /// a fixed line stands in its place.
    /// </summary>
    private void WriteNormalSample(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357195)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357328));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360560))
         .Append(ShaderBuilderBase.GetUniformVariable(ShaderBuilderBase.MeshUniforms.NormalMap)).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357377));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360131));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357435));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357991));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357546));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357870));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357068));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358786));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357148))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990357181)).Append(currentIndent.Pop(1, true))
         .Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Paired with WriteNormalFunction, which has the same shape. Each has a block whose first
    /// statement's continuation opens an inner block, a shared closing line for it, a second
    /// one-line inner block and a final line. Only three lines differ between the two, and only
    /// this one uses the DiffuseSampler name, twice.
    /// </summary>
    private void WriteDiffuseFunction(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358834)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357102))
         .Append(ElementWriter2.GetKindName(ElementWriter2.ElementKind.DiffuseSampler)).Append(StringTable.Get(1990358895));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358963));
        // Push(1)/Pop(1, false) indents the continuation fragment, and the same call chain then
        // opens an inner block. The Close(2) two lines down ends that block.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359028))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990376700)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990358573)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357102))
         .Append(ElementWriter2.GetKindName(ElementWriter2.ElementKind.DiffuseSampler)).Append(StringTable.Get(1990358603));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360910)).Append(currentIndent.Close(2, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358632));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358678)).Append(currentIndent.Open(1, '{'));
        // A one-line inner block: it is opened on the line above and closed with Close(1) in the
        // same statement as its only line.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358714)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358766)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Same structure as WriteDiffuseFunction. The three lines that splice the diffuse sampler
    /// there are fixed fragments here.
    /// </summary>
    private void WriteNormalFunction(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358296)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358359));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358963));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990359028))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990376700)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990358573)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358452));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360910)).Append(currentIndent.Close(2, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358632));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358678)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358490)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358766)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Writes a material block for the non-skinned path. The only line that depends on options is
    /// the texture line chosen below. The rest is fixed, apart from the DiffuseTexture uniform
    /// variable.
    /// </summary>
    private void WriteMaterial(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358024)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358063));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358101));
        // With useDiffuseTextureName set, diffuseTextureName goes between one pair of fragments;
        // otherwise diffuseTextureFallback goes between another. IsValid checks neither string,
        // and a null one contributes no text, since both StringBuilder.Append and string
        // concatenation treat null as empty.
        if (settings.useDiffuseTextureName)
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358148)).Append(settings.diffuseTextureName).Append(StringTable.Get(1990358195));
        else
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358217) + settings.diffuseTextureFallback + StringTable.Get(1990360075));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358255));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355733));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355771));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355837));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355901));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360560))
         .Append(ShaderBuilderBase.GetUniformVariable(ShaderBuilderBase.MeshUniforms.DiffuseTexture)).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355459));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355547));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355676));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355200));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355259));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355327));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355399));
        // An inner block of nine fixed lines. Close(1) on its last line ends it, and the Close(2)
        // after it ends the material block.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354951)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354992));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355026));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355070));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355126));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355182));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356782));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356840));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356907));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356963)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// The skinning branch returns early, so skinned output has none of the helper, sample,
    /// function or material blocks. On the other path, the helper comes first, then the two sample
    /// blocks, then the two functions and the material block.
    /// </summary>
    private void WriteSamplers(StringBuilder v)
    {
        if (settings.useSkinning)
        {
            WriteSkinnedDiffuse(v);
            WriteSkinnedNormal(v);
            return;
        }

        WriteSampleHelper(v);
        WriteDiffuseSample(v);
        WriteNormalSample(v);
        WriteDiffuseFunction(v);
        WriteNormalFunction(v);
        WriteMaterial(v);
    }

    /// <summary>
    /// Fixed text independent of settings: an outer block with two lines, then an inner block of
    /// eight lines closed with Close(1), and Close(2) for the outer block.
    /// </summary>
    private void WriteUtilities(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356507)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356557));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356596));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356645)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356689));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356722));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356242));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356308));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356366));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990355970));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356044));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356106)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Builds the lighting section around element names from ElementWriter2. The names are fetched
    /// once at the top and spliced in repeatedly. Apart from them and the per-mesh normal define,
    /// the text is fixed and no option changes it. Five blocks are opened and five closed.
    /// </summary>
    private void WriteLighting(StringBuilder v)
    {
        string worldViewProjectionName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.WorldViewProjection);
        string viewName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.View);
        string worldName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.World);
        string lightsName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Lights);
        string lightCountName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.LightCount);
        string normalName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Normal);
        string normalModeName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.NormalMode);
        ElementWriter2.GetKindName(ElementWriter2.ElementKind.NormalScale);
        string vertexColorName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.VertexColor);
        string vertexColorEnabledName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.VertexColorEnabled);

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990356188)).Append(currentIndent.Open(1, '{'));
        // This block, headed by the normal element name, stays open almost to the end of the
        // method. Its first statement carries two one-step continuations with a fragment between
        // them.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(normalName).Append(StringTable.Get(1990353690)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353708))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990353771)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990353823))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990353887)).Append(currentIndent.Pop(1, true));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353915));
        // Seven lines share one prefix fragment, and each splices a different element name before
        // its own suffix. The vertex-color-enabled line and the light-count line end with the same
        // suffix.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(worldViewProjectionName).Append(StringTable.Get(1990353459));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(worldName).Append(StringTable.Get(1990353480));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(viewName).Append(StringTable.Get(1990353507));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(vertexColorName).Append(StringTable.Get(1990353520));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(vertexColorEnabledName).Append(StringTable.Get(1990353610));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(lightCountName).Append(StringTable.Get(1990353610));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(lightsName).Append(StringTable.Get(1990353624));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353647));
        // Opens a block named by the lights element. Inside it, the light count name appears three
        // times across two statements.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353159)).Append(lightsName).Append(StringTable.Get(1990353184)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353214));
        // This continuation uses Push(8) and Pop(8, true) where other continuations step by 1. The
        // Pop sits in the next statement, so two lines are written at that depth.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353241)).Append(lightCountName).Append(StringTable.Get(1990353295))
         .Append(currentIndent.Push(8)).Append(StringTable.Get(1990353305)).Append(lightCountName).Append(StringTable.Get(1990353327));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353305)).Append(lightCountName).Append(StringTable.Get(1990353349))
         .Append(currentIndent.Pop(8, true));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353373));
        // The per-mesh NormalAttributes define, set against the normal mode name, heads the first
        // of two alternative blocks. The separator before the second block is the same fragment
        // used between alternatives elsewhere in this class.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(normalModeName).Append(StringTable.Get(1990353390))
         .Append(EnumDeclarations<Geometry.NormalAttributes>.GetDefine(Geometry.NormalAttributes.PerMesh)).Append(StringTable.Get(1990353690))
         .Append(currentIndent.Open(1, '{'));
        // Both alternatives splice the normal name three times. They differ only in the fragments
        // between the names and in the closing suffix; the second alternative ends like the
        // light-count statement above.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353393)).Append(normalName).Append(StringTable.Get(1990352926))
         .Append(normalName).Append(StringTable.Get(1990352936)).Append(normalName).Append(StringTable.Get(1990352954))
         .Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990374340)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353393)).Append(normalName).Append(StringTable.Get(1990352968))
         .Append(normalName).Append(StringTable.Get(1990353004)).Append(normalName).Append(StringTable.Get(1990353349))
         .Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353024));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353068));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(lightCountName).Append(StringTable.Get(1990353142));
        // These three Close(2) calls end the lights block, the normal-name block and the section
        // block, in that order.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353441)).Append(lightsName).Append(StringTable.Get(1990354762)).Append(currentIndent.Close(2, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354806)).Append(currentIndent.Close(2, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354842)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// The largest section. For most mesh attributes it derives three identifiers from the
    /// attribute name and writes a block that declares and fills them, then adds sampler lines,
    /// light lines and a material block. Position is written without a surrounding block. Normal,
    /// tangent, bitangent, color and the two coordinates each sit inside a block headed by their
    /// element name. useSkinning is the only option read, and only for the two sampler lines.
    /// </summary>
    private void WriteVertexInputs(StringBuilder v)
    {
        string worldViewProjectionName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.WorldViewProjection);
        string worldViewName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.WorldView);
        string viewName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.View);
        string projectionName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Projection);
        string worldName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.World);
        string diffuseSamplerName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.DiffuseSampler);
        string normalMatrixName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.WorldInverseTranspose);

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354870)).Append(currentIndent.Open(1, '{'));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354910));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354937)).Append(worldViewProjectionName).Append(StringTable.Get(1990380739));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354457)).Append(worldViewName).Append(StringTable.Get(1990380739));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354493)).Append(viewName).Append(StringTable.Get(1990380739));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354523)).Append(projectionName).Append(StringTable.Get(1990380739));
        // The world, view and projection names are joined into one line by the same separator
        // fragment, repeated between each pair.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354567)).Append(worldName).Append(StringTable.Get(1990354621))
         .Append(viewName).Append(StringTable.Get(1990354621)).Append(projectionName).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354636)).Append(normalMatrixName).Append(StringTable.Get(1990354668));

        string lightsName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Lights);
        string lightCountName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.LightCount);

        #region Position
        // Every attribute region uses this naming scheme: the input identifier is a shared prefix,
        // the attribute name and a shared suffix. The value and flag identifiers append two
        // further shared suffixes to the input, so both always begin with that attribute's input
        // identifier.
        string positionInput = StringTable.Get(1990354678) + ShaderBuilderBase.GetAttributeName(ShaderBuilderBase.MeshAttributes.Position) + StringTable.Get(1990354181);
        string positionValue = positionInput + StringTable.Get(1990354186);
        string positionFlag = positionInput + StringTable.Get(1990354201);
        v.Append(currentIndent.GetIndent()).Append(positionInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(positionInput).Append(StringTable.Get(1990360075));
        // Position splices the light count name here, even though the position lines have no block
        // of their own.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354283)).Append(lightCountName).Append(StringTable.Get(1990354344));
        v.Append(currentIndent.GetIndent()).Append(positionValue).Append(StringTable.Get(1990353507));
        // The flag line wraps the light count name and the value identifier in fixed fragments.
        // The coordinate regions reuse this layout, putting their own element name where the light
        // count is.
        v.Append(currentIndent.GetIndent()).Append(positionFlag).Append(StringTable.Get(1990354371)).Append(lightCountName)
         .Append(StringTable.Get(1990354387)).Append(positionValue).Append(StringTable.Get(1990354668));
        #endregion

        #region Normal
        string normalInput = StringTable.Get(1990354678) + ShaderBuilderBase.GetAttributeName(ShaderBuilderBase.MeshAttributes.Normal) + StringTable.Get(1990354181);
        string normalValue = normalInput + StringTable.Get(1990354186);
        string normalFlag = normalInput + StringTable.Get(1990354201);
        string normalName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Normal);
        string normalModeName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.NormalMode);
        ElementWriter2.GetKindName(ElementWriter2.ElementKind.NormalScale);
        // The head splices the normal name twice between fixed fragments. Tangent, bitangent,
        // color, the coordinates and the material block open theirs the same way.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(normalName).Append(StringTable.Get(1990354412))
         .Append(normalName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(normalInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(normalInput).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353951)).Append(lightCountName).Append(StringTable.Get(1990353978));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353994));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353647));
        // This inner block is headed by the position flag defined earlier in the text. Tangent,
        // bitangent and color reuse the same head with the same flag.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354062)).Append(positionFlag).Append(StringTable.Get(1990354081)).Append(currentIndent.Open(1, '{'));
        // The per-mesh normal define heads the first of two three-line alternatives. Each line
        // splices the normal name once, and each alternative ends with Close(1).
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(normalModeName).Append(StringTable.Get(1990353390))
         .Append(EnumDeclarations<Geometry.NormalAttributes>.GetDefine(Geometry.NormalAttributes.PerMesh)).Append(StringTable.Get(1990353690))
         .Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354096)).Append(normalName).Append(StringTable.Get(1990354142));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354146)).Append(normalName).Append(StringTable.Get(1990351624));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351644)).Append(normalName).Append(StringTable.Get(1990351674)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990374340)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354096)).Append(normalName).Append(StringTable.Get(1990351694));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354146)).Append(normalName).Append(StringTable.Get(1990351694));
        // Two Close(1) calls end the second alternative and the position-flag block. The normal
        // block itself stays open until the end of this region.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351644)).Append(normalName).Append(StringTable.Get(1990351694))
         .Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351706));
        v.Append(currentIndent.GetIndent()).Append(normalValue).Append(StringTable.Get(1990353507));
        v.Append(currentIndent.GetIndent()).Append(normalFlag).Append(StringTable.Get(1990351782)).Append(normalValue).Append(StringTable.Get(1990354668));
        // A last inner block of two fixed lines. Close(1) ends it and Close(2) ends the normal
        // block opened at the start of the region.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351802)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351844));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351398)).Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(2, '}'));
        #endregion

        #region Tangent
        // Tangent repeats the normal region's structure with its own fragments. It has no trailing
        // inner block, so its flag line ends the region with Close(2) directly.
        string tangentInput = StringTable.Get(1990354678) + ShaderBuilderBase.GetAttributeName(ShaderBuilderBase.MeshAttributes.Tangent) + StringTable.Get(1990354181);
        string tangentValue = tangentInput + StringTable.Get(1990354186);
        string tangentFlag = tangentInput + StringTable.Get(1990354201);
        string tangentName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Tangent);
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(tangentName).Append(StringTable.Get(1990354412))
         .Append(tangentName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(tangentInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(tangentInput).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351436)).Append(lightCountName).Append(StringTable.Get(1990353978));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351464));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353647));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354062)).Append(positionFlag).Append(StringTable.Get(1990354081)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(normalModeName).Append(StringTable.Get(1990353390))
         .Append(EnumDeclarations<Geometry.NormalAttributes>.GetDefine(Geometry.NormalAttributes.PerMesh)).Append(StringTable.Get(1990353690))
         .Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351534)).Append(tangentName).Append(StringTable.Get(1990354142));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351573)).Append(tangentName).Append(StringTable.Get(1990351624));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351612)).Append(tangentName).Append(StringTable.Get(1990351674)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990374340)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351534)).Append(tangentName).Append(StringTable.Get(1990351694));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351573)).Append(tangentName).Append(StringTable.Get(1990351694));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351612)).Append(tangentName).Append(StringTable.Get(1990351694))
         .Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351131));
        v.Append(currentIndent.GetIndent()).Append(tangentValue).Append(StringTable.Get(1990353507));
        v.Append(currentIndent.GetIndent()).Append(tangentFlag).Append(StringTable.Get(1990351200)).Append(tangentValue).Append(StringTable.Get(1990380739))
         .Append(currentIndent.Close(2, '}'));
        #endregion

        #region Bitangent
        // Bitangent mirrors the tangent region line for line, with its own fixed fragments and the
        // Bitangent name.
        string bitangentInput = StringTable.Get(1990354678) + ShaderBuilderBase.GetAttributeName(ShaderBuilderBase.MeshAttributes.Bitangent) + StringTable.Get(1990354181);
        string bitangentValue = bitangentInput + StringTable.Get(1990354186);
        string bitangentFlag = bitangentInput + StringTable.Get(1990354201);
        string bitangentName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Bitangent);
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(bitangentName).Append(StringTable.Get(1990354412))
         .Append(bitangentName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(bitangentInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(bitangentInput).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351237)).Append(lightCountName).Append(StringTable.Get(1990353978));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351267));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353647));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354062)).Append(positionFlag).Append(StringTable.Get(1990354081)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(normalModeName).Append(StringTable.Get(1990353390))
         .Append(EnumDeclarations<Geometry.NormalAttributes>.GetDefine(Geometry.NormalAttributes.PerMesh)).Append(StringTable.Get(1990353690))
         .Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351341)).Append(bitangentName).Append(StringTable.Get(1990354142));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350870)).Append(bitangentName).Append(StringTable.Get(1990351624));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350911)).Append(bitangentName).Append(StringTable.Get(1990351674)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990374340)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351341)).Append(bitangentName).Append(StringTable.Get(1990351694));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350870)).Append(bitangentName).Append(StringTable.Get(1990351694));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350911)).Append(bitangentName).Append(StringTable.Get(1990351694))
         .Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350944));
        v.Append(currentIndent.GetIndent()).Append(bitangentValue).Append(StringTable.Get(1990353507));
        v.Append(currentIndent.GetIndent()).Append(bitangentFlag).Append(StringTable.Get(1990351023)).Append(bitangentValue).Append(StringTable.Get(1990380739))
         .Append(currentIndent.Close(2, '}'));
        #endregion

        #region Color
        // Inside the color block, the first branch puts the position-flag block under a head that
        // splices both vertex-color names. The branch after the separator opens a block named by
        // the enabled name. Each branch holds four lines that splice the color name, and the
        // second has one more line before them.
        string colorInput = StringTable.Get(1990354678) + ShaderBuilderBase.GetAttributeName(ShaderBuilderBase.MeshAttributes.Color) + StringTable.Get(1990354181);
        string colorValue = colorInput + StringTable.Get(1990354186);
        string colorFlag = colorInput + StringTable.Get(1990354201);
        string vertexColorName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.VertexColor);
        string vertexColorEnabledName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.VertexColorEnabled);
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(vertexColorName).Append(StringTable.Get(1990354412))
         .Append(vertexColorName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(colorInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(colorInput).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351054)).Append(positionFlag).Append(StringTable.Get(1990351074));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351095));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(vertexColorEnabledName).Append(StringTable.Get(1990352681))
         .Append(vertexColorName).Append(StringTable.Get(1990352718)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354062)).Append(positionFlag).Append(StringTable.Get(1990354081)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352740)).Append(vertexColorName).Append(StringTable.Get(1990354142));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352769)).Append(vertexColorName).Append(StringTable.Get(1990351624));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352814)).Append(vertexColorName).Append(StringTable.Get(1990351674));
        // Two Close(1) calls end the position-flag block and the head block that contains it.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352843)).Append(vertexColorName).Append(StringTable.Get(1990352880))
         .Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990374340)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353159)).Append(vertexColorEnabledName).Append(StringTable.Get(1990353184)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352388)).Append(vertexColorEnabledName).Append(StringTable.Get(1990352415));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352740)).Append(vertexColorName).Append(StringTable.Get(1990352419));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352769)).Append(vertexColorName).Append(StringTable.Get(1990352453));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352814)).Append(vertexColorName).Append(StringTable.Get(1990352479));
        // These two Close(1) calls end the enabled-name block and the alternative opened by the
        // separator.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352843)).Append(vertexColorName).Append(StringTable.Get(1990352497))
         .Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352523));
        // The color value line ends with its own suffix fragment, not the one the position,
        // normal, tangent and bitangent value lines share.
        v.Append(currentIndent.GetIndent()).Append(colorValue).Append(StringTable.Get(1990352598));
        v.Append(currentIndent.GetIndent()).Append(colorFlag).Append(StringTable.Get(1990352603)).Append(colorValue).Append(StringTable.Get(1990380739))
         .Append(currentIndent.Close(2, '}'));
        #endregion

        #region Texture coordinates
        // The texture-coordinate lines follow the position layout inside their own block, splicing
        // the TexCoord element name where position splices the light count.
        string texCoordInput = StringTable.Get(1990354678) + ShaderBuilderBase.GetAttributeName(ShaderBuilderBase.MeshAttributes.TexCoord) + StringTable.Get(1990354181);
        string texCoordValue = texCoordInput + StringTable.Get(1990354186);
        string texCoordFlag = texCoordInput + StringTable.Get(1990354201);
        string texCoordName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.TexCoord);
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(texCoordName).Append(StringTable.Get(1990354412))
         .Append(texCoordName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(texCoordInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(texCoordInput).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354283)).Append(texCoordName).Append(StringTable.Get(1990354344));
        v.Append(currentIndent.GetIndent()).Append(texCoordValue).Append(StringTable.Get(1990352638));
        v.Append(currentIndent.GetIndent()).Append(texCoordFlag).Append(StringTable.Get(1990354371)).Append(texCoordName)
         .Append(StringTable.Get(1990354387)).Append(texCoordValue).Append(StringTable.Get(1990380739)).Append(currentIndent.Close(2, '}'));

        // The normal-map coordinate is written in two blocks. The first draws on its own element
        // name. The second follows after Close(1) instead of Close(2), is headed by the NormalMap
        // uniform define, and fills the same three identifiers from the TexCoord name.
        string normalMapCoordInput = StringTable.Get(1990354678) + ShaderBuilderBase.GetAttributeName(ShaderBuilderBase.MeshAttributes.NormalMapCoord) + StringTable.Get(1990354181);
        string normalMapCoordValue = normalMapCoordInput + StringTable.Get(1990354186);
        string normalMapCoordFlag = normalMapCoordInput + StringTable.Get(1990354201);
        string normalMapCoordName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.NormalMapCoord);
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(normalMapCoordName).Append(StringTable.Get(1990354412))
         .Append(normalMapCoordName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(normalMapCoordInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(normalMapCoordInput).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354283)).Append(normalMapCoordName).Append(StringTable.Get(1990354344));
        v.Append(currentIndent.GetIndent()).Append(normalMapCoordValue).Append(StringTable.Get(1990352638));
        v.Append(currentIndent.GetIndent()).Append(normalMapCoordFlag).Append(StringTable.Get(1990354371)).Append(normalMapCoordName)
         .Append(StringTable.Get(1990354387)).Append(normalMapCoordValue).Append(StringTable.Get(1990380739)).Append(currentIndent.Close(1, '}'));
        // Only the head line and the source element name differ from the block above, so both
        // blocks declare the same input, value and flag identifiers.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352131))
         .Append(EnumDeclarations<ShaderBuilderBase.MeshUniforms>.GetDefine(ShaderBuilderBase.MeshUniforms.NormalMap)).Append(StringTable.Get(1990352171))
         .Append(texCoordName).Append(StringTable.Get(1990354412)).Append(texCoordName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(normalMapCoordInput).Append(StringTable.Get(1990354216));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354253)).Append(normalMapCoordInput).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354283)).Append(texCoordName).Append(StringTable.Get(1990354344));
        v.Append(currentIndent.GetIndent()).Append(normalMapCoordValue).Append(StringTable.Get(1990352638));
        v.Append(currentIndent.GetIndent()).Append(normalMapCoordFlag).Append(StringTable.Get(1990354371)).Append(texCoordName)
         .Append(StringTable.Get(1990354387)).Append(normalMapCoordValue).Append(StringTable.Get(1990380739)).Append(currentIndent.Close(2, '}'));
        #endregion

        #region Samplers
        string normalMapSamplerName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.NormalMapSampler);
        // The diffuse sampler line is inside a block headed by the DiffuseTexture uniform define.
        // With useSkinning it uses the attribute input prefix and names the sampler twice; without
        // it, a different form names it once. Either way Close(2) ends the block.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352197))
         .Append(EnumDeclarations<ShaderBuilderBase.MeshUniforms>.GetDefine(ShaderBuilderBase.MeshUniforms.DiffuseTexture)).Append(StringTable.Get(1990353690))
         .Append(currentIndent.Open(1, '{'));
        if (settings.useSkinning)
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354678)).Append(diffuseSamplerName).Append(StringTable.Get(1990352231))
             .Append(diffuseSamplerName).Append(StringTable.Get(1990360075));
        else
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352266)).Append(diffuseSamplerName).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.Close(2, '}'));
        // The same two forms for the normal-map sampler, headed by the NormalMap define and chosen
        // by the same useSkinning flag.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352197))
         .Append(EnumDeclarations<ShaderBuilderBase.MeshUniforms>.GetDefine(ShaderBuilderBase.MeshUniforms.NormalMap)).Append(StringTable.Get(1990353690))
         .Append(currentIndent.Open(1, '{'));
        if (settings.useSkinning)
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990354678)).Append(normalMapSamplerName).Append(StringTable.Get(1990352307))
             .Append(normalMapSamplerName).Append(StringTable.Get(1990360075));
        else
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352352)).Append(normalMapSamplerName).Append(StringTable.Get(1990360075));
        v.Append(currentIndent.Close(2, '}'));
        #endregion

        // Five lines after the attribute and sampler blocks, two of which splice the lights
        // element name.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351883));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990351931));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352007)).Append(lightsName).Append(StringTable.Get(1990354344));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352067));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990352107)).Append(lightsName).Append(StringTable.Get(1990349598));

        string materialName = ElementWriter2.GetKindName(ElementWriter2.ElementKind.Material);
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349615));
        // The material block nests one more level, headed by the material name. Close(1) ends that
        // inner block and Close(2) ends the material block, both on the last line.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990353673)).Append(materialName).Append(StringTable.Get(1990354412))
         .Append(materialName).Append(StringTable.Get(1990353922)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349645)).Append(materialName).Append(StringTable.Get(1990349692)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349713)).Append(materialName).Append(StringTable.Get(1990349767));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349779)).Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(2, '}'));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349316));
        // Ends the section block opened at the top of the method.
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Fixed text only: one block of fourteen lines, the last of which also closes the block.
    /// </summary>
    private void WriteTransforms(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349331)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349362));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349482));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349534));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349566));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349093));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349121));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349168));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349213));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348822));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348943));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350604));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350660));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350725));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350784)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Reads two flags. useNamedVertexEntry picks between two head-line forms, and useSkinning
    /// drops one line when set. The rest is fixed text in two sequential inner blocks, each ended
    /// with Close(2), inside the section block.
    /// </summary>
    private void WriteVertexShader(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350831)).Append(currentIndent.Open(1, '{'));
        // With the flag set, vertexEntryPoint goes between the same prefix fragment that
        // WriteMaterial uses for its named texture. IsValid guarantees that name is non-empty.
        if (settings.useNamedVertexEntry)
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358148)).Append(settings.vertexEntryPoint).Append(StringTable.Get(1990350338));
        else
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990358217) + settings.fragmentEntryPoint + StringTable.Get(1990350361));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350380));
        // Only non-skinned output gets this line; every other line here is written on both paths.
        if (!settings.useSkinning)
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350395));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350418));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350458));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350498)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350580));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350133));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350198)).Append(currentIndent.Close(2, '}'));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350263));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350293));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350325));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349843));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349883));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349935));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990349995));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990350071));

        // The second inner block ends with a statement whose continuation sits one step deeper.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347580)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347638));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347690))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990347719)).Append(currentIndent.Pop(1, true));
        v.Append(currentIndent.Close(2, '}'));

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347757));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347310));
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Fixed text only: one block of twenty-three lines, with the Close on the last line.
    /// </summary>
    private void WriteFragmentHelpers(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347375)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347412));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347442));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347507));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347040));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347094));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347219));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346763));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346812));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346860));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346910));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346958));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347002));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348579));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348623));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348692));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348736));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348796));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348330));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348404));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348472));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348044));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348112));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348185)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Fixed text only: one block of twelve lines. Its fifth line reuses the fragment that begins
    /// the second and third inner blocks in WriteFragmentShader.
    /// </summary>
    private void WriteShading(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348241)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348276));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347784));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347826));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347866));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347932));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347973));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990348013));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345500));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345542));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345588));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345670));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345726)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Fixed text: an outer block with three lines, then an inner block of two lines. The inner
    /// block ends with a fragment shared with WriteSampleHelper, and the final line is shared with
    /// it too.
    /// </summary>
    private void WriteBlend(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345247)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345278));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345320));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345385));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345460)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345002));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345039));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990378900)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357262)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Fixed text: six lines in one block. The last is the continuation fragment also used by the
    /// final statements of the sample blocks.
    /// </summary>
    private void WriteOutput(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345070)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345089));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345136));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345168));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344735));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344804));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990357181)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Fixed text. Its first statement carries two one-step continuations with the alternative
    /// separator fragment between them. Four plain lines follow. Write calls it before WriteBlend
    /// and WriteOutput.
    /// </summary>
    private void WriteCompositing(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344845)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344877))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990344909)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990374340))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990346608)).Append(currentIndent.Pop(1, true));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346747));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346294));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346347));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346401));
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Writes fixed declarations, then one block per value of MeshAttributes and per value of
    /// MeshUniforms, then a tail that tests OpenGL and OpenGLES platform defines. Because the
    /// middle part comes from Enum.GetValues, adding an enum member adds a block here without
    /// editing this method, provided the ShaderBuilderBase and EnumDeclarations helpers accept the
    /// new value.
    /// </summary>
    private void WriteBindings(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346466)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345999));
        // These lines build each entry from three or four StringTable fragments, with the middle
        // ones chosen per line, instead of names from ElementWriter2 or ShaderBuilderBase.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346054)).Append(StringTable.Get(1990368420)).Append(StringTable.Get(1990346096));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346054)).Append(StringTable.Get(1990368395)).Append(StringTable.Get(1990346151));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346054)).Append(StringTable.Get(1990365468)).Append(StringTable.Get(1990346184));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990346054)).Append(StringTable.Get(1990368377)).Append(StringTable.Get(1990346232));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345762)).Append(StringTable.Get(1990365441)).Append(StringTable.Get(1990345820));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990345856)).Append(StringTable.Get(1990365519)).Append(StringTable.Get(1990366676)).Append(StringTable.Get(1990345899));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343463)).Append(StringTable.Get(1990365519)).Append(StringTable.Get(1990365375)).Append(StringTable.Get(1990343499));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343463)).Append(StringTable.Get(1990365519)).Append(StringTable.Get(1990363378)).Append(StringTable.Get(1990343545));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343463)).Append(StringTable.Get(1990365519)).Append(StringTable.Get(1990365083)).Append(StringTable.Get(1990343598));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343463)).Append(StringTable.Get(1990365519)).Append(StringTable.Get(1990366615)).Append(StringTable.Get(1990343635));
        // An inner block of four lines, closed on its last line with Close(2).
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343170)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343463)).Append(StringTable.Get(1990209146)).Append(StringTable.Get(1990366615)).Append(StringTable.Get(1990343201));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343273)).Append(StringTable.Get(1990209146)).Append(StringTable.Get(1990327542)).Append(StringTable.Get(1990343324));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343273)).Append(StringTable.Get(1990209146)).Append(StringTable.Get(1990364700)).Append(StringTable.Get(1990343387));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990342956)).Append(StringTable.Get(1990209146)).Append(StringTable.Get(1990366969)).Append(StringTable.Get(1990342999))
         .Append(currentIndent.Close(2, '}'));

        // Enum.GetValues returns members sorted by their numeric value, so the blocks follow that
        // order rather than declaration order.
        foreach (ShaderBuilderBase.MeshAttributes attribute in Enum.GetValues(typeof(ShaderBuilderBase.MeshAttributes)))
        {
            string attributeName = ShaderBuilderBase.GetAttributeName(attribute);
            // Each attribute block is headed by that attribute's define and splices the attribute
            // name three times across two lines.
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343066))
             .Append(EnumDeclarations<ShaderBuilderBase.MeshAttributes>.GetDefine(attribute)).Append(StringTable.Get(1990353690))
             .Append(currentIndent.Open(1, '{'));
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343111)).Append(attributeName).Append(StringTable.Get(1990343158));
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990342662)).Append(attributeName).Append(StringTable.Get(1990342707))
             .Append(attributeName).Append(StringTable.Get(1990342742)).Append(currentIndent.Close(2, '}'));
        }

        foreach (ShaderBuilderBase.MeshUniforms uniform in Enum.GetValues(typeof(ShaderBuilderBase.MeshUniforms)))
        {
            // A fixed suffix is added to the uniform name, so this identifier differs from the
            // variable and sampler names written on the next lines.
            string uniformName = ShaderBuilderBase.GetUniformName(uniform) + StringTable.Get(1990342789);
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990342795))
             .Append(EnumDeclarations<ShaderBuilderBase.MeshUniforms>.GetDefine(uniform)).Append(StringTable.Get(1990353690))
             .Append(currentIndent.Open(1, '{'));
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990360560)).Append(ShaderBuilderBase.GetUniformVariable(uniform)).Append(StringTable.Get(1990360075));
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990342838)).Append(ShaderBuilderBase.GetUniformSampler(uniform)).Append(StringTable.Get(1990360075));
            // The label from GetUniformLabel follows the suffixed name on the same line, then
            // Close(2) ends the uniform's block.
            v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990342956)).Append(uniformName).Append(StringTable.Get(1990520718))
             .Append(ShaderBuilderBase.GetUniformLabel(uniform)).Append(StringTable.Get(1990360075)).Append(currentIndent.Close(2, '}'));
        }

        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990342884));
        // The tail tests two platform defines from Geometry, OpenGL first and OpenGLES second,
        // with a continuation between them. The block it opens holds one statement with two
        // alternatives and is closed at the end of that statement.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344481))
         .Append(Geometry.GetPlatformDefine(NativeInvoker2.Source.OpenGL)).Append(StringTable.Get(1990344514))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990344533)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990344611))
         .Append(Geometry.GetPlatformDefine(NativeInvoker2.Source.OpenGLES)).Append(StringTable.Get(1990344514))
         .Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344649))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990344681)).Append(currentIndent.Pop(1, false))
         .Append(StringTable.Get(1990374340))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990344268)).Append(currentIndent.Pop(1, true))
         .Append(currentIndent.Close(1, '}'));
        // After the separator, a single continuation line; then another fixed statement with a
        // one-step continuation.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990374340))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990344358)).Append(currentIndent.Pop(1, true));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344446))
         .Append(currentIndent.Push(1)).Append(StringTable.Get(1990343986)).Append(currentIndent.Pop(1, true));
        // Two nested blocks around one line. The two Close(1) calls end them, and the Close(2)
        // below ends the section block opened at the top.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344027)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344077)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990344157)).Append(currentIndent.Close(1, '}')).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Writes three fixed lines, one of which gains an extra fragment when useHighPrecision is set,
    /// then three inner blocks. The second and third blocks share their first and third lines and
    /// differ in the second and last.
    /// </summary>
    private void WriteFragmentShader(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343693)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343715));
        // string.Empty keeps this line's two fixed fragments next to each other when the flag is
        // off. This line and the precision choice in WritePrelude switch on the same flag.
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343796))
         .Append(settings.useHighPrecision ? StringTable.Get(1990343831) : string.Empty).Append(StringTable.Get(1990350361));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343860));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990343885)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341382));
        v.Append(currentIndent.Close(2, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341421)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347932));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341452));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341551));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341608)).Append(currentIndent.Close(2, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341130)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990347932));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341161));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341551));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341268)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Fixed text: a block holding an inner two-line block and one closing line.
    /// </summary>
    private void WritePass(StringBuilder v)
    {
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341302)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990341333)).Append(currentIndent.Open(1, '{'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990340870));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990340896)).Append(currentIndent.Close(1, '}'));
        v.Append(currentIndent.GetIndent()).Append(StringTable.Get(1990340915)).Append(currentIndent.Close(2, '}'));
    }

    /// <summary>
    /// Wraps the finished text in one element with one attribute. WriteRaw passes the text through
    /// without XML escaping, so the output stays well-formed only if the generated code contains
    /// nothing that breaks element content. WriteFullEndElement writes an explicit end tag even
    /// when the text is empty, instead of a self-closing tag.
    /// </summary>
    private void WriteCode(StringBuilder a)
    {
        fileWriter.WriteStartElement(StringTable.Get(1990212924));
        fileWriter.WriteAttributeString(StringTable.Get(1990519233), StringTable.Get(1990212929));
        fileWriter.WriteRaw(a.ToString());
        fileWriter.WriteFullEndElement();
    }

    /// <summary>
    /// Receives both the mesh description and the code element. This class writes into it but never
    /// flushes or closes it.
    /// </summary>
    private readonly XmlWriter fileWriter;
    private readonly MeshLibrary meshLibrary;
    /// <summary>
    /// Indent state shared by every section writer. It is also passed by in-reference to
    /// WriteShaderBlocks and EnumDeclarations.Write, so they see the current depth.
    /// </summary>
    private IndentWriter currentIndent;
    /// <summary>
    /// A copy taken at construction. IsValid is called on this readonly field through a defensive
    /// copy, which makes no difference because IsValid only reads fields.
    /// </summary>
    private readonly ShaderOptions settings;

    #region Nested type: ShaderOptions

    /// <summary>
    /// Stores the options used to generate the shader.
    /// </summary>
    internal struct ShaderOptions
    {
        /// <summary>
        /// vertexSource and fragmentSource are passed to WriteMeshFile when useDefaultMaterial is
        /// off. IsValid does not check them.
        /// </summary>
        public string vertexSource;
        public string fragmentSource;
        /// <summary>
        /// Switches one fragment in WritePrelude and adds one in WriteFragmentShader.
        /// </summary>
        public bool useHighPrecision;
        /// <summary>
        /// shaderName, effectName and vertexEntryPoint must be non-empty for IsValid.
        /// fragmentEntryPoint is not checked.
        /// </summary>
        public string shaderName;
        public string effectName;
        public string vertexEntryPoint;
        public string fragmentEntryPoint;
        /// <summary>
        /// The two profiles go only to WriteMeshFile, so they matter only when useDefaultMaterial
        /// is off.
        /// </summary>
        public string vertexProfile;
        public string fragmentProfile;
        /// <summary>
        /// Selects which of the two head-line forms WriteVertexShader writes.
        /// </summary>
        public bool useNamedVertexEntry;
        /// <summary>
        /// Read by WriteSamplers, WriteVertexInputs and WriteVertexShader. When set, it removes the
        /// helper, sample, function and material blocks and changes the sampler and vertex lines.
        /// </summary>
        public bool useSkinning;
        /// <summary>
        /// With this set, WriteMaterial writes diffuseTextureName; otherwise it writes
        /// diffuseTextureFallback. Either way the field matters only on the non-skinned path, where
        /// WriteMaterial runs.
        /// </summary>
        public bool useDiffuseTextureName;
        /// <summary>
        /// Chooses between WriteXml and WriteMeshFile in Write, and is also handed to
        /// WriteShaderBlocks.
        /// </summary>
        public bool useDefaultMaterial;
        public string diffuseTextureName;
        public string diffuseTextureFallback;
        /// <summary>
        /// Must be non-null with positive Width and Height for IsValid. It is a reference, so every
        /// copy of ShaderOptions shares the same rectangle object.
        /// </summary>
        public Rectangle2 surfaceLimits;
        /// <summary>
        /// Both scales must be above zero for IsValid; the constructor sets each to 1.
        /// </summary>
        public double scaleX;
        public double scaleY;
        /// <summary>
        /// IsValid needs minimumZoom above 0 and maximumZoom strictly greater, so equal limits
        /// fail. The defaults, 1 and 10, pass.
        /// </summary>
        public double minimumZoom;
        public double maximumZoom;
        public double tolerance;
        public bool isLocked;
        public bool isVisible;

        /// <summary>
        /// Every field is assigned explicitly, and only the two sources come from arguments. The
        /// result does not pass IsValid yet, because shaderName, effectName, vertexEntryPoint and
        /// surfaceLimits all start null.
        /// </summary>
        public ShaderOptions(string vertexSource, string fragmentSource)
        {
            shaderName = null;
            effectName = null;
            vertexEntryPoint = null;
            fragmentEntryPoint = null;
            vertexProfile = null;
            fragmentProfile = null;
            useNamedVertexEntry = false;
            useSkinning = false;
            useDiffuseTextureName = false;
            useDefaultMaterial = false;
            diffuseTextureName = null;
            diffuseTextureFallback = null;
            surfaceLimits = null;
            isLocked = false;
            isVisible = false;
            this.vertexSource = vertexSource;
            this.fragmentSource = fragmentSource;
            useHighPrecision = false;
            // The chained assignment gives both scales the value 1.
            scaleX = scaleY = 1d;
            minimumZoom = 1d;
            maximumZoom = 10d;
            tolerance = 3d;
        }

        /// <summary>
        /// One combined test: an empty required name, a non-positive scale, missing or non-positive
        /// surface limits, or a bad zoom range makes the result false. The || chain short-circuits
        /// left to right, so Width and Height are read only after surfaceLimits is known to be
        /// non-null. For example, zoom limits 2 and 2 fail the last test, while 2 and 2.5 pass it.
        /// Comparisons with NaN are false, so NaN scales or zoom limits pass these tests.
        /// </summary>
        public bool IsValid()
        {
            bool valid = true;
            if (string.IsNullOrEmpty(shaderName) || string.IsNullOrEmpty(effectName) || string.IsNullOrEmpty(vertexEntryPoint) ||
                scaleX <= 0d || scaleY <= 0d || surfaceLimits == null || surfaceLimits.Width <= 0d || surfaceLimits.Height <= 0d ||
                minimumZoom <= 0d || maximumZoom <= minimumZoom)
            {
                valid = false;
            }
            return valid;
        }
    }

    #endregion
}
