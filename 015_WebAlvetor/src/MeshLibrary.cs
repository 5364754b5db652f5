/*
 * Keeps an ordered list of shader builders with at most one per ShaderProgramKind, and serializes
 * them. AddMesh creates a builder for a kind once and hands out its list index, which GetMesh
 * later resolves; because entries are only appended, an index stays valid. WriteXml emits two XML
 * input elements per builder, WriteJson builds a Pipelines object keyed by kind name, and
 * WriteMeshFile saves that JSON to a file and adds an XML input element pointing at it.
 * WriteShaderBlocks writes a fixed text layout that does not read the list at all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

internal sealed class MeshLibrary
{
	/// <summary>
	/// Indexes into this list are the values that AddMesh returns and GetMesh accepts.
	/// </summary>
	private List<ShaderBuilderBase> pipelines;
	public MeshLibrary()
	{
		pipelines = new List<ShaderBuilderBase>();
	}
	/// <summary>
	/// Returns the existing index when the kind is already present, so features passed on a later
	/// call are ignored: if TriangleSet_Color was added first, adding it twice returns 0 both
	/// times. An unsupported kind throws PathException before the list changes.
	/// </summary>
	public int AddMesh(ShaderBuilderBase.ShaderProgramKind kind, ShaderBuilderBase.ShaderFeatures features)
	{
		int index = FindMesh(kind);
		if (index != -1)
		{
			return index;
		}
		ShaderBuilderBase shader = null;
		switch (kind)
		{
		case ShaderBuilderBase.ShaderProgramKind.Pointset_Test:
			shader = new PointTestMesh(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.Pointset_Color:
			shader = new PointColorMesh(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.Lineset_Test:
			shader = new LinesetTestShader(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.Lineset_Color:
			shader = new LinesColorMesh(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.TriangleSet_Test:
			shader = new TriangleSetTextWriter(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.TriangleSet_Color:
			shader = new TrianglesColorMesh(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.TriangleSet_Texture:
			shader = new TrianglesTextureMesh(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.TriangleSet_Color_Light:
			shader = new TriangleSetShaderWriter(features);
			break;
		case ShaderBuilderBase.ShaderProgramKind.TriangleSet_Texture_Light:
			shader = new TrianglesTextureLightMesh(features);
			break;
		default:
			throw new PathException("Invalid Pipeline Type.");
		}
		// The new index equals the count before the append; for example, the third builder added
		// gets 2.
		index = pipelines.Count;
		pipelines.Add(shader);
		return index;
	}
	public void WriteXml(XmlWriter writer)
	{
		// For each builder, the config element comes before the bindings element, so the XML
		// alternates between the two in list order.
		foreach (ShaderBuilderBase shader in pipelines)
		{
			WriteConfigInput(writer, shader);
			WriteBindingsInput(writer, shader);
		}
	}
	public void WriteJson(StringBuilder builder)
	{
		// The tab-based writer frames the outer object, while the four-space one is handed to each
		// builder for its own output.
		IndentWriter indent = new IndentWriter("\t", 4);
		IndentWriter innerIndent = new IndentWriter("    ", 4);
		builder.Append(indent.obr).Append(indent.obx(1, '{')).Append(indent.oca()).Append("\"Pipelines\":")
			.Append(indent.obr)
			.Append(indent.obx(1, '{'));
		for (int i = 0; i < pipelines.Count; i++)
		{
			ShaderBuilderBase shader = pipelines[i];
			// Each pipeline entry is keyed by its kind name and holds two fields, the builder's
			// declarations and then its main text, separated by a comma.
			builder.Append(indent.oca()).Append('"').Append(shader.GetShaderKindName())
				.Append("\":")
				.Append(indent.obr)
				.Append(indent.obx(1, '{'));
			builder.Append(indent.oca()).Append("\"__na84a967030c6d6a317f83d44\": ");
			shader.WriteDeclarations(builder, in innerIndent);
			builder.Append(",").Append(indent.obr);
			builder.Append(indent.oca()).Append("\"__nbd490ef26c0c35087521f433\": ");
			shader.WriteMain(builder, in innerIndent);
			builder.Append(indent.obr);
			// Only entries before the last get a trailing comma, so a single pipeline yields one
			// entry with no comma, and an empty list writes only the wrapping braces.
			if (i < pipelines.Count - 1)
			{
				builder.Append(indent.oby(0, '}')).Append(',').Append(indent.obr);
			}
			else
			{
				builder.Append(indent.oby(1, '}'));
			}
		}
		// These two closings match the Pipelines object and the outer object opened above.
		builder.Append(indent.oby(1, '}')).Append(indent.oby(1, '}'));
	}
	public void WriteMeshFile(XmlWriter writer, string name, string version, string outputFolder, string referenceFolder)
	{
		// The JSON is built in memory first, so the file receives it in a single write wrapped
		// with a Version field.
		StringBuilder stringBuilder = new StringBuilder();
		WriteJson(stringBuilder);
		// The same relative path is joined to outputFolder for writing and to referenceFolder for
		// the XML reference; the .AcceleratedImagingPipeline folder must already exist under
		// outputFolder, or StreamWriter throws.
		string text = ".AcceleratedImagingPipeline\\" + name + ".icmpipeline";
		using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(System.IO.Path.Combine(outputFolder, text)))
		{
			// version is inserted as raw text, not quoted, so it must already be valid JSON value
			// text such as a number.
			string value = "{\"Version\":" + version + ",\"Library\":" + stringBuilder.ToString() + "}";
			streamWriter.Write(value);
			streamWriter.Close();
		}
		string value2 = System.IO.Path.Combine(referenceFolder, text);
		writer.WriteStartElement("input");
		writer.WriteAttributeString("type", "accelerated image pipeline");
		writer.WriteAttributeString("path", value2);
		writer.WriteFullEndElement();
	}
	/// <summary>
	/// The four blocks are appended in a fixed order, and only the uniform block depends on
	/// legacyLayout.
	/// </summary>
	public void WriteShaderBlocks(StringBuilder builder, in IndentWriter indent, bool legacyLayout)
	{
		WriteUniformBlocks(builder, in indent, legacyLayout);
		WriteVertexInputs(builder, in indent);
		WriteProgram(builder, in indent);
		WriteAttributes(builder, in indent);
	}
	public ShaderBuilderBase GetMesh(int index)
	{
		// Rejects negative indexes and those at or past the count with PathException, for example
		// index 2 when two builders exist.
		if (index < 0 || index >= pipelines.Count)
		{
			throw new PathException("Invalid pipeline index.");
		}
		return pipelines[index];
	}
	/// <summary>
	/// Legacy variant of the vertexUBO block, which WriteUniformBlocks selects when legacyLayout is
	/// true.
	/// </summary>
	private void WriteLegacyUniformBlock(StringBuilder builder, in IndentWriter indent)
	{
		builder.Append(indent.oca()).Append("vertexUBO: ").Append(indent.obx(1, '{'))
			.Append(indent.oca())
			.Append("texImageUBO: ")
			.Append(indent.oca())
			.Append("sceneToNormalizedImageTransformsElementCount: ")
			.Append(indent.obv(1))
			.Append(',')
			.Append(indent.obw(1, false))
			.Append(",")
			.Append(indent.obv(1))
			.Append(",")
			.Append(indent.obw(1, true))
			.Append(indent.oca())
			.Append("normalizedToSceneImageTransformsElementCount: ")
			.Append(indent.oca())
			.Append("")
			.Append(indent.oby(2, '}'));
	}
	private void WriteUniformBlock(StringBuilder builder, in IndentWriter indent)
	{
		builder.Append(indent.oca()).Append("vertexUBO: ").Append(indent.obx(1, '{'))
			.Append(indent.oca())
			.Append("matrices: ")
			.Append(indent.obv(1))
			.Append(",")
			.Append(indent.obw(1, true))
			.Append(indent.oca())
			.Append("vertexFloat: ")
			.Append(indent.oca())
			.Append("vertexIntColor: ")
			.Append(indent.oca())
			.Append("lightParams: ")
			.Append(indent.oca())
			.Append("sceneToNormalizedImageTransformsElementCount: ")
			.Append(indent.obv(1))
			.Append(",")
			.Append(indent.obw(1, false))
			.Append(",")
			.Append(indent.obv(1))
			.Append(",")
			.Append(indent.obw(1, true))
			.Append(indent.oca())
			.Append("")
			.Append(indent.oby(2, '}'));
	}
	private void WriteUniformBlocks(StringBuilder builder, in IndentWriter indent, bool legacyLayout)
	{
		if (legacyLayout)
		{
			WriteLegacyUniformBlock(builder, in indent);
		}
		else
		{
			WriteUniformBlock(builder, in indent);
		}
	}
	private void WriteVertexInputs(StringBuilder builder, in IndentWriter indent)
	{
		// Nested blocks are opened with obx(1, '{') and closed with oby(2, '}'), and the
		// attributes sub-block closes before the outer block does.
		builder.Append(indent.oca()).Append("vertexInputs: ").Append(indent.obx(1, '{'))
			.Append(indent.oca())
			.Append("vertices: ")
			.Append(indent.oca())
			.Append("  format: ")
			.Append(indent.oca())
			.Append("    stride: ")
			.Append(indent.oca())
			.Append("    binding: ")
			.Append(indent.oca())
			.Append("    attributes: ")
			.Append(indent.obx(1, '{'))
			.Append(indent.oca())
			.Append("      base: ")
			.Append(indent.oca())
			.Append("      offset: ")
			.Append(indent.oca())
			.Append("      components: ")
			.Append(indent.oca())
			.Append("      elementBinding: ")
			.Append(indent.oby(2, '}'))
			.Append(indent.oca())
			.Append("")
			.Append(indent.oby(2, '}'));
	}
	private void WriteProgram(StringBuilder builder, in IndentWriter indent)
	{
		builder.Append(indent.oca()).Append("ppmProgram: ").Append(indent.obx(1, '{'));
		builder.Append(indent.oca()).Append("  \"path\": ");
		builder.Append(indent.oca()).Append("  \"entryPoints\": ");
		builder.Append(indent.oca()).Append("  \"uniformFieldTypes\": ");
		builder.Append(indent.obz("      elementBinding: ", 1, '{', '}'));
		builder.Append(indent.oca()).Append("    \"imageUBO\": ");
		builder.Append(indent.oca()).Append("");
		builder.Append(indent.oca()).Append("");
		builder.Append(indent.oca()).Append("");
		builder.Append(indent.oca()).Append("").Append(indent.obx(1, '{'));
		builder.Append(indent.oca()).Append("");
		builder.Append(indent.oca()).Append("      components: ");
		builder.Append(indent.oca()).Append("      elementBinding: ");
		builder.Append(indent.oby(1, '}'));
		builder.Append(indent.oca()).Append("arrays: ");
		builder.Append(indent.oby(2, '}'));
	}
	private void WriteAttributes(StringBuilder builder, in IndentWriter indent)
	{
		builder.Append(indent.oca()).Append("attributes: ").Append(indent.obx(1, '{'));
		builder.Append(indent.oca()).Append("]: ").Append(indent.obx(1, '{'));
		builder.Append(indent.oca()).Append("]:");
		builder.Append(indent.oca()).Append("  descType: ");
		builder.Append(indent.oca()).Append("  set: ");
		builder.Append(indent.oca()).Append("  binding: ");
		builder.Append(indent.oca()).Append("  index: ");
		builder.Append(indent.oca()).Append("  stage: ");
		// Every MeshAttributes value gets an entry keyed by its declared name, with format and
		// default both set to its attribute name, plus an isOutputEnabled field ending in Tag.
		// Enum.GetValues yields the values in order of their underlying value.
		foreach (ShaderBuilderBase.MeshAttributes value2 in Enum.GetValues(typeof(ShaderBuilderBase.MeshAttributes)))
		{
			string text = ShaderBuilderBase.GetAttributeName(value2);
			builder.Append(indent.oca()).Append("  ").Append(EnumDeclarations<ShaderBuilderBase.MeshAttributes>.phx(value2))
				.Append(": ")
				.Append(indent.obx(1, '{'));
			builder.Append(indent.oca()).Append("    format: ").Append(text).Append(", default:")
				.Append(text)
				.Append(",");
			builder.Append(indent.oca()).Append("    isOutputEnabled: ").Append(text)
				.Append("Tag,");
			builder.Append(indent.oby(2, '}'));
		}
		// MeshUniforms entries follow the same shape but have no isOutputEnabled field.
		foreach (ShaderBuilderBase.MeshUniforms value3 in Enum.GetValues(typeof(ShaderBuilderBase.MeshUniforms)))
		{
			string text2 = ShaderBuilderBase.GetUniformName(value3);
			builder.Append(indent.oca()).Append("  ").Append(EnumDeclarations<ShaderBuilderBase.MeshUniforms>.phx(value3))
				.Append(": ")
				.Append(indent.obx(1, '{'));
			builder.Append(indent.oca()).Append("    format: ").Append(text2).Append(", default:")
				.Append(text2)
				.Append(",");
			builder.Append(indent.oby(2, '}'));
		}
		// After the enum-driven entries comes a fixed list whose format and default text are
		// spelled out literally.
		builder.Append(indent.oca()).Append("    format: ").Append("VarColor0").Append(", default:")
			.Append("VarColor0")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("normal").Append(", default:")
			.Append("normal")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Slip").Append(", default:")
			.Append("Slip")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Slip").Append(", default:")
			.Append("Slip")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Slip").Append(", default:")
			.Append("Slip")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Tag").Append("fpLightAddMetallic")
			.Append(", default:")
			.Append("Tag")
			.Append('.')
			.Append("fpLightAddMetallic")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Tag").Append("fpLightAddRoughness")
			.Append(", default:")
			.Append("Tag")
			.Append('.')
			.Append("fpLightAddRoughness")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Tag").Append("fpLightAddShadow")
			.Append(", default:")
			.Append("Tag")
			.Append('.')
			.Append("fpLightAddShadow")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Tag").Append("fpLightBRDF_Params")
			.Append(", default:")
			.Append("Tag")
			.Append('.')
			.Append("fpLightBRDF_Params")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Tag").Append("fpRealNormalEstimate")
			.Append(", default:")
			.Append("Tag")
			.Append('.')
			.Append("fpRealNormalEstimate")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Coeffs").Append("fpRealNormalEstimate")
			.Append(", default:")
			.Append("Coeffs")
			.Append('.')
			.Append("fpRealNormalEstimate")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Coeffs").Append("")
			.Append(", default:")
			.Append("Coeffs")
			.Append('.')
			.Append("")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Coeffs").Append("")
			.Append(", default:")
			.Append("Coeffs")
			.Append('.')
			.Append("")
			.Append(",");
		builder.Append(indent.oca()).Append("    format: ").Append("Coeffs").Append("")
			.Append(", default:")
			.Append("Coeffs")
			.Append('.')
			.Append("")
			.Append(",");
		builder.Append(indent.oby(1, '}'));
		builder.Append(indent.oca()).Append("VarPosition: ");
		builder.Append(indent.oby(2, '}'));
	}
	/// <summary>
	/// Linear search that returns the first matching index or -1; AddMesh keeps kinds unique, so at
	/// most one match exists.
	/// </summary>
	private int FindMesh(ShaderBuilderBase.ShaderProgramKind kind)
	{
		for (int i = 0; i < pipelines.Count; i++)
		{
			if (pipelines[i].GetShaderKind() == kind)
			{
				return i;
			}
		}
		return -1;
	}
	private void WriteConfigInput(XmlWriter writer, ShaderBuilderBase shader)
	{
		// WriteRaw inserts the builder's declarations unescaped, so that text must already be
		// well-formed for the XML output; it starts with a newline so the content begins on its
		// own line.
		writer.WriteStartElement("input");
		// The version attribute carries the builder's struct name here and its function name in
		// the bindings element.
		writer.WriteAttributeString("version", shader.GetStructName());
		writer.WriteAttributeString("type", "pipeline config");
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('\n');
		IndentWriter indent = new IndentWriter("\t", 4);
		indent.obv(2);
		shader.WriteDeclarations(stringBuilder, in indent);
		writer.WriteRaw(stringBuilder.ToString());
		writer.WriteFullEndElement();
	}
	private void WriteBindingsInput(XmlWriter writer, ShaderBuilderBase shader)
	{
		// Mirrors WriteConfigInput but writes the builder's main text under the constant bindings
		// type.
		writer.WriteStartElement("input");
		writer.WriteAttributeString("version", shader.GetFunctionName());
		writer.WriteAttributeString("type", "constant bindings");
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('\n');
		IndentWriter indent = new IndentWriter("\t", 4);
		indent.obv(2);
		shader.WriteMain(stringBuilder, in indent);
		writer.WriteRaw(stringBuilder.ToString());
		writer.WriteFullEndElement();
	}
}
