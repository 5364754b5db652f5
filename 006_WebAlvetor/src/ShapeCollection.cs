/*
 * Keeps one shader writer per ShaderKind in a list whose positions serve as handles, and turns the
 * collection into shader text. AddShape returns an existing entry's index or creates and appends
 * the writer for the kind, and GetShape maps an index back. WriteXml emits a vertex and a fragment
 * element per shader, and WriteJson builds a nested object keyed by shader name. ExportFile writes
 * that object into a file and then writes an XML element that refers to it. AppendDeclarations
 * writes header, helpers, functions and bindings text that does not depend on which shaders were
 * added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

internal sealed class ShapeCollection
{
    /// <summary>
    /// A writer's position in this list is the handle that AddShape returns and GetShape accepts.
    /// This class only appends entries and never removes or reorders them, so handles stay valid
    /// for the object's life.
    /// </summary>
    private List<ShaderCodeWriter> shaders;

    public ShapeCollection()
    {
        shaders = new List<ShaderCodeWriter>();
    }

    /// <summary>
    /// Kinds are deduplicated. If a writer of this kind already exists, its index is returned and
    /// lighting is ignored, so the first call's lighting is kept. For example, adding
    /// TriangleSet_Color, then Pointset_Test, then TriangleSet_Color again returns 0, 1 and 0.
    /// </summary>
    public int AddShape(ShaderCodeWriter.ShaderKind kind, ShaderCodeWriter.LightingMode lighting)
    {
        int num = FindShader(kind);
        if (num != -1)
        {
            return num;
        }
        ShaderCodeWriter shader = null;
        // Each listed kind maps to one writer class, constructed with the requested lighting.
        switch (kind)
        {
            case ShaderCodeWriter.ShaderKind.Pointset_Test:
                shader = new PointsetBlock(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.Pointset_Color:
                shader = new PointColorShaderWriter(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.Lineset_Test:
                shader = new LinesetTestShader(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.Lineset_Color:
                shader = new LinesetColorMaterial(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.TriangleSet_Test:
                shader = new TriangleSetTestShader(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.TriangleSet_Color:
                shader = new TriangleColorShaderWriter(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.TriangleSet_Texture:
                shader = new TriangleTextureShader(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.TriangleSet_Color_Light:
                shader = new LitTriangleShaderWriter(lighting);
                break;
            case ShaderCodeWriter.ShaderKind.TriangleSet_Texture_Light:
                shader = new TextureLightShader(lighting);
                break;
            default:
                // Any kind outside the nine listed throws CacheException before the list is
                // touched.
                throw new CacheException(ManifestStrings.ResolveString(-42426295));
        }
        // The new index is the count before adding, which is the position the writer then
        // occupies.
        num = shaders.Count;
        shaders.Add(shader);
        return num;
    }

    /// <summary>
    /// Elements are written in list order, with the vertex element before the fragment element for
    /// each shader, so n shaders yield 2n elements.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        foreach (ShaderCodeWriter item in shaders)
        {
            WriteVertexShader(writer, item);
            WriteFragmentShader(writer, item);
        }
    }

    public void WriteJson(StringBuilder builder)
    {
        // The outer indenter lays out the object's own keys and braces. The inner one, built from
        // a different resolved string, is what each shader receives for its source text.
        Indenter indenter = new Indenter(ManifestStrings.ResolveString(-42462816), 4);
        Indenter innerIndenter = new Indenter(ManifestStrings.ResolveString(-42426228), 4);
        // Two braces are opened before any entry, and the two ItemText closings after the loop
        // match them, so an empty collection still yields a balanced pair of nested objects.
        builder.Append(indenter.Bullet).Append(indenter.BulletLine(1, '{')).Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42426214))
            .Append(indenter.Bullet)
            .Append(indenter.BulletLine(1, '{'));
        for (int i = 0; i < shaders.Count; i++)
        {
            ShaderCodeWriter shader = shaders[i];
            // Each entry is keyed by the shader's name in quotes and holds an object with two
            // fields: the declarations and then the fragment source.
            builder.Append(indenter.GetIndent()).Append('"').Append(shader.GetShaderName())
                .Append(ManifestStrings.ResolveString(-42426133))
                .Append(indenter.Bullet)
                .Append(indenter.BulletLine(1, '{'));
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42426144));
            shader.AppendDeclarations(builder, in innerIndenter);
            builder.Append(ManifestStrings.ResolveString(-42287854)).Append(indenter.Bullet);
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42426168));
            shader.AppendFragmentSource(builder, in innerIndenter);
            builder.Append('"').Append(indenter.Bullet);
            // Only entries before the last get a trailing comma. With three shaders, entries 0 and
            // 1 are followed by one and entry 2 is not. The last entry's closing also uses level 1
            // instead of 0.
            if (i < shaders.Count - 1)
            {
                builder.Append(indenter.ItemText(0, '}')).Append(',').Append(indenter.Bullet);
            }
            else
            {
                builder.Append(indenter.ItemText(1, '}'));
            }
        }
        builder.Append(indenter.ItemText(1, '}')).Append(indenter.ItemText(1, '}'));
    }

    public void ExportFile(XmlWriter writer, string fileName, string variableName, string outputDirectory, string referenceDirectory)
    {
        // The JSON text is built before the file is opened, so a failure while building it creates
        // no file.
        StringBuilder stringBuilder = new StringBuilder();
        WriteJson(stringBuilder);
        // The file name is fileName placed between two resolved strings, and the same name is
        // reused for the reference path below.
        string text = ManifestStrings.ResolveString(-42462786) + fileName + ManifestStrings.ResolveString(-42194407);
        // Constructing StreamWriter from a path creates the file in outputDirectory, or overwrites
        // it if it already exists.
        StreamWriter streamWriter = new StreamWriter(Path.Combine(outputDirectory, text));
        try
        {
            // The file holds variableName and the JSON text, each wrapped by resolved strings, and
            // is written with a single Write call.
            string value = ManifestStrings.ResolveString(-42186896) + variableName + ManifestStrings.ResolveString(-42462839) + stringBuilder.ToString() + ManifestStrings.ResolveString(-42462844);
            streamWriter.Write(value);
            streamWriter.Close();
        }
        finally
        {
            ((IDisposable)streamWriter).Dispose();
        }
        // The reference path joins referenceDirectory, not outputDirectory, with the file name, so
        // the XML can point at the file from a location different from where it was written.
        string value2 = Path.Combine(referenceDirectory, text);
        writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42292113));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42294585), value2);
        // WriteFullEndElement always writes a separate end tag, so the element is never emitted
        // self-closing even though it has no content.
        writer.WriteFullEndElement();
    }

    /// <summary>
    /// The four sections are written in this fixed order and share the same indenter. firstMode
    /// only picks which header variant starts the text, and nothing here reads the shader list.
    /// </summary>
    public void AppendDeclarations(StringBuilder builder, in Indenter indenter, bool firstMode)
    {
        AppendHeader(builder, in indenter, firstMode);
        AppendHelpers(builder, in indenter);
        AppendFunctions(builder, in indenter);
        AppendBindings(builder, in indenter);
    }

    public ShaderCodeWriter GetShape(int index)
    {
        // Indices outside 0 to Count-1 throw CacheException, including -1, the value FindShader
        // uses for "not found".
        if (index < 0 || index >= shaders.Count)
        {
            throw new CacheException(ManifestStrings.ResolveString(-42426154));
        }
        return shaders[index];
    }

    private void AppendFirstModeHeader(StringBuilder builder, in Indenter indenter)
    {
        // Both header variants start with the same resolved text and opening brace and end with
        // ItemText(2, '}'). Between those, each nested line is bracketed by an Indent(1) and
        // Outdent(1, ...) pair.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42426093)).Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42426021))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425940))
            .Append(indenter.Indent(1))
            .Append(ManifestStrings.ResolveString(-42425954))
            .Append(indenter.Outdent(1, false))
            .Append(ManifestStrings.ResolveString(-42425908))
            .Append(indenter.Indent(1))
            .Append(ManifestStrings.ResolveString(-42424771))
            .Append(indenter.Outdent(1, true))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424734))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424657))
            .Append(indenter.ItemText(2, '}'));
    }

    private void AppendSecondModeHeader(StringBuilder builder, in Indenter indenter)
    {
        // Has the same frame as the first variant, with more fixed lines and three Indent/Outdent
        // pairs instead of two.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42426093)).Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424692))
            .Append(indenter.Indent(1))
            .Append(ManifestStrings.ResolveString(-42424603))
            .Append(indenter.Outdent(1, true))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424534))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424569))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424463))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425940))
            .Append(indenter.Indent(1))
            .Append(ManifestStrings.ResolveString(-42424482))
            .Append(indenter.Outdent(1, false))
            .Append(ManifestStrings.ResolveString(-42425908))
            .Append(indenter.Indent(1))
            .Append(ManifestStrings.ResolveString(-42424434))
            .Append(indenter.Outdent(1, true))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424327))
            .Append(indenter.ItemText(2, '}'));
    }

    private void AppendHeader(StringBuilder builder, in Indenter indenter, bool firstMode)
    {
        // The sections after the header are written the same way whichever variant is chosen.
        if (firstMode)
        {
            AppendFirstModeHeader(builder, in indenter);
        }
        else
        {
            AppendSecondModeHeader(builder, in indenter);
        }
    }

    private void AppendHelpers(StringBuilder builder, in Indenter indenter)
    {
        // The two ItemText(2, '}') calls at the end match the two BulletLine openings, closing the
        // inner block first and then the outer one.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42424379)).Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425329))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425272))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425159))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425194))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425100))
            .Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425033))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42425004))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424881))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42404172))
            .Append(indenter.ItemText(2, '}'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424878))
            .Append(indenter.ItemText(2, '}'));
    }

    private void AppendFunctions(StringBuilder builder, in Indenter indenter)
    {
        // FormatBlock wraps one resolved line in braces in a single call; it uses the same text
        // that ends the helpers' inner block. The later inner block opened by BulletLine closes
        // with ItemText(1, '}'), and the whole block closes with ItemText(2, '}').
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42419676)).Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419692))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419537))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419462))
            .Append(indenter.FormatBlock(ManifestStrings.ResolveString(-42404172), 1, '{', '}'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419500))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419449))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419384))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419277))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419222))
            .Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42420178))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42424881))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42404172))
            .Append(indenter.ItemText(1, '}'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42420136))
            .Append(indenter.ItemText(2, '}'));
    }

    private void AppendBindings(StringBuilder builder, in Indenter indenter)
    {
        // Bindings are a fixed opening, then generated entries for every MeshAttributes and
        // MeshUniforms value, then a fixed list of named entries. The two braces opened here are
        // closed by the ItemText(1, '}') and ItemText(2, '}') at the very end.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42420059)).Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419973))
            .Append(indenter.BulletLine(1, '{'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42420016))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419941))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419850))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419808))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419818))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42419752));
        // Enum.GetValues returns values sorted by numeric value, so entries come out in that order
        // whatever the declaration order. Adding a member to the enum adds an entry automatically.
        ShaderCodeWriter.MeshAttributes[] array = (ShaderCodeWriter.MeshAttributes[])Enum.GetValues(typeof(ShaderCodeWriter.MeshAttributes));
        foreach (ShaderCodeWriter.MeshAttributes meshAttributes in array)
        {
            // Each attribute entry is keyed by FormatEnumValue. Its type text appears twice in the
            // entry's first line and once in its second.
            string text = ShaderCodeWriter.GetAttributeType(meshAttributes);
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42418632)).Append(EnumSerializer<ShaderCodeWriter.MeshAttributes>.FormatEnumValue(meshAttributes))
                .Append(ManifestStrings.ResolveString(-42405324))
                .Append(indenter.BulletLine(1, '{'))
                .Append(indenter.GetIndent())
                .Append(ManifestStrings.ResolveString(-42418685))
                .Append(text)
                .Append(ManifestStrings.ResolveString(-42418591))
                .Append(text)
                .Append(ManifestStrings.ResolveString(-42281657))
                .Append(indenter.GetIndent())
                .Append(ManifestStrings.ResolveString(-42418601))
                .Append(text)
                .Append(ManifestStrings.ResolveString(-42418544))
                .Append(indenter.ItemText(2, '}'));
        }
        ShaderCodeWriter.MeshUniforms[] array2 = (ShaderCodeWriter.MeshUniforms[])Enum.GetValues(typeof(ShaderCodeWriter.MeshUniforms));
        foreach (ShaderCodeWriter.MeshUniforms meshUniforms in array2)
        {
            // Uniform entries have a single line, with the uniform's name appearing twice.
            string text = ShaderCodeWriter.GetUniformName(meshUniforms);
            builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42418457)).Append(EnumSerializer<ShaderCodeWriter.MeshUniforms>.FormatEnumValue(meshUniforms))
                .Append(ManifestStrings.ResolveString(-42405324))
                .Append(indenter.BulletLine(1, '{'))
                .Append(indenter.GetIndent())
                .Append(ManifestStrings.ResolveString(-42418685))
                .Append(text)
                .Append(ManifestStrings.ResolveString(-42418487))
                .Append(text)
                .Append(ManifestStrings.ResolveString(-42281657))
                .Append(indenter.ItemText(2, '}'));
        }
        // Each fixed entry repeats one name on both sides of the same separator string. For
        // compound names, the left side joins the two parts directly and the right side joins them
        // with '.', so parts "A" and "b" give "Ab" and then "A.b". There are five single names,
        // then five names under one prefix and four under another. The last entry of the first two
        // groups ends with a different resolved string than the rest.
        builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42418685)).Append(ManifestStrings.ResolveString(-42463862))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42463862))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42463835))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42463835))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42467278))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42467278))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42463913))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42463913))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42467281))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42467281))
            .Append(ManifestStrings.ResolveString(-42418370))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append(ManifestStrings.ResolveString(-42466054))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42466054))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append(ManifestStrings.ResolveString(-42466927))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42466927))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append(ManifestStrings.ResolveString(-42460708))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42460708))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append(ManifestStrings.ResolveString(-42459467))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42459467))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append(ManifestStrings.ResolveString(-42466119))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42467231))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42466119))
            .Append(ManifestStrings.ResolveString(-42418370))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append(ManifestStrings.ResolveString(-42466119))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42466119))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append(ManifestStrings.ResolveString(-42242600))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42242600))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append(ManifestStrings.ResolveString(-42459342))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42459342))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418685))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append(ManifestStrings.ResolveString(-42465321))
            .Append(ManifestStrings.ResolveString(-42418487))
            .Append(ManifestStrings.ResolveString(-42287276))
            .Append('.')
            .Append(ManifestStrings.ResolveString(-42465321))
            .Append(ManifestStrings.ResolveString(-42281657))
            .Append(indenter.ItemText(1, '}'))
            .Append(indenter.GetIndent())
            .Append(ManifestStrings.ResolveString(-42418422))
            .Append(indenter.ItemText(2, '}'));
    }

    private int FindShader(ShaderCodeWriter.ShaderKind kind)
    {
        // The search is linear in list order: the first writer whose GetKind equals kind wins, and
        // -1 comes back when none does.
        for (int i = 0; i < shaders.Count; i++)
        {
            if (shaders[i].GetKind() == kind)
            {
                return i;
            }
        }
        return -1;
    }

    private void WriteVertexShader(XmlWriter writer, ShaderCodeWriter shader)
    {
        writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
        // The element carries the shader's vertex source name and a fixed type value. Its body
        // starts with a line break, followed by the shader's declarations.
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42281473), shader.GetVertexSourceName());
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42418336));
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append('\n');
        Indenter indenter = new Indenter(ManifestStrings.ResolveString(-42287325), 4);
        indenter.Indent(2);
        shader.AppendDeclarations(stringBuilder, in indenter);
        // WriteRaw passes the text through without escaping, so characters such as < or & in
        // shader code reach the XML as written.
        writer.WriteRaw(stringBuilder.ToString());
        writer.WriteFullEndElement();
    }

    private void WriteFragmentShader(XmlWriter writer, ShaderCodeWriter shader)
    {
        writer.WriteStartElement(ManifestStrings.ResolveString(-42292206));
        // Mirrors the vertex element, but uses the fragment source name, a different type value,
        // and AppendFragmentSource for the body.
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42281473), shader.GetFragmentSourceName());
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42418360));
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append('\n');
        Indenter indenter = new Indenter(ManifestStrings.ResolveString(-42287325), 4);
        indenter.Indent(2);
        shader.AppendFragmentSource(stringBuilder, in indenter);
        writer.WriteRaw(stringBuilder.ToString());
        writer.WriteFullEndElement();
    }
}
