using System;
using System.Text;

internal abstract partial class ShaderCodeWriter
{
	private static string Hidden(string what)
	{
		return "[string ShaderCodeWriter." + what + "]";
	}

	// The kind's enum name.
	public string GetShaderName()
	{
		return GetKind().ToString();
	}

	// The kind's name plus a fixed suffix.
	public string GetVertexSourceName()
	{
		return GetShaderName() + Hidden("GetVertexSourceName suffix");
	}

	// The kind's name plus a second fixed suffix.
	public string GetFragmentSourceName()
	{
		return GetShaderName() + Hidden("GetFragmentSourceName suffix");
	}

	// The attribute's variable name.
	public static string GetAttributeType(MeshAttributes attribute)
	{
		string result = Hidden("GetAttributeType default");
		switch (attribute)
		{
		case MeshAttributes.Position:
			result = ManifestStrings.ResolveString(-42463969);
			break;
		case MeshAttributes.Color:
			result = ManifestStrings.ResolveString(-42463885);
			break;
		case MeshAttributes.TexCoord:
			result = Hidden("GetAttributeType(TexCoord)");
			break;
		case MeshAttributes.Normal:
			result = ManifestStrings.ResolveString(-42466578);
			break;
		case MeshAttributes.Tangent:
			result = ManifestStrings.ResolveString(-42466561);
			break;
		case MeshAttributes.Bitangent:
			result = ManifestStrings.ResolveString(-42466611);
			break;
		case MeshAttributes.NormalMapCoord:
			result = ManifestStrings.ResolveString(-42466607);
			break;
		}
		return result;
	}

	// Both texture-coordinate attributes share one type; position, normal, tangent and bitangent
	// share another.
	public static string GetAttributeValueType(MeshAttributes attribute)
	{
		string result = Hidden("GetAttributeValueType default");
		switch (attribute)
		{
		case MeshAttributes.NormalMapCoord:
		case MeshAttributes.TexCoord:
			result = Hidden("GetAttributeValueType(TexCoord)");
			break;
		case MeshAttributes.Normal:
		case MeshAttributes.Position:
		case MeshAttributes.Tangent:
		case MeshAttributes.Bitangent:
			result = Hidden("GetAttributeValueType(Position)");
			break;
		case MeshAttributes.Color:
			result = Hidden("GetAttributeValueType(Color)");
			break;
		}
		return result;
	}

	public static string GetUniformQualifier(MeshUniforms uniform)
	{
		string result = Hidden("GetUniformQualifier default");
		if (uniform is MeshUniforms.DiffuseTexture or MeshUniforms.NormalMap)
		{
			result = Hidden("GetUniformQualifier(DiffuseTexture)");
		}
		return result;
	}

	public static string GetUniformName(MeshUniforms uniform)
	{
		string result = Hidden("GetUniformName default");
		switch (uniform)
		{
		case MeshUniforms.DiffuseTexture:
			result = Hidden("GetUniformName(DiffuseTexture)");
			break;
		case MeshUniforms.NormalMap:
			result = ManifestStrings.ResolveString(-42466446);
			break;
		}
		return result;
	}

	public static string GetUniformIdentifier(MeshUniforms uniform)
	{
		string result = Hidden("GetUniformIdentifier default");
		switch (uniform)
		{
		case MeshUniforms.DiffuseTexture:
			result = Hidden("GetUniformIdentifier(DiffuseTexture)");
			break;
		case MeshUniforms.NormalMap:
			result = Hidden("GetUniformIdentifier(NormalMap)");
			break;
		}
		return result;
	}

	// The sampler names come from the mesh section names (ElementJsonWriter ids 11 and 13).
	public static string GetUniformResourceKey(MeshUniforms uniform)
	{
		string result = Hidden("GetUniformResourceKey default");
		switch (uniform)
		{
		case MeshUniforms.DiffuseTexture:
			result = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)11);
			break;
		case MeshUniforms.NormalMap:
			result = ElementJsonWriter.GetModeName((ElementJsonWriter.StringId)13);
			break;
		}
		return result;
	}

	public static string GetUniformBinding(MeshUniforms uniform)
	{
		string result = Hidden("GetUniformBinding default");
		switch (uniform)
		{
		case MeshUniforms.DiffuseTexture:
			result = ManifestStrings.ResolveString(-42046743);
			break;
		case MeshUniforms.NormalMap:
			result = ManifestStrings.ResolveString(-42061333);
			break;
		}
		return result;
	}

	protected void AppendHeader(StringBuilder builder, in Indenter indenter, bool hasTexCoord, bool hasNormals)
	{
		if (hasTexCoord)
		{
			builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet);
		}
		if (hasNormals)
		{
			builder.Append(indenter.GetIndent()).Append(Hidden("AppendHeader normals line")).Append(indenter.Bullet);
		}
		builder.Append(indenter.Bullet);
	}

	// One line per attribute of this shader, in the enum's value order.
	protected void AppendAttributeDeclarations(StringBuilder builder, in Indenter indenter)
	{
		foreach (MeshAttributes attribute in Enum.GetValues(typeof(MeshAttributes)))
		{
			if ((GetAttributes() & attribute) != 0)
			{
				string name = GetAttributeType(attribute);
				string type = GetAttributeValueType(attribute);
				builder.Append(indenter.GetIndent()).Append(Hidden("AppendAttributeDeclarations prefix")).Append(type);
				builder.Append(' ').Append(name);
				builder.Append(';').Append(indenter.Bullet);
			}
		}
		builder.Append(indenter.Bullet);
	}

	// The blank line follows only when a uniform was written.
	protected void AppendUniformDeclarations(StringBuilder builder, in Indenter indenter)
	{
		bool written = false;
		foreach (MeshUniforms uniform in Enum.GetValues(typeof(MeshUniforms)))
		{
			if ((GetUniforms() & uniform) != 0)
			{
				string name = GetUniformName(uniform);
				string qualifier = GetUniformQualifier(uniform);
				builder.Append(indenter.GetIndent()).Append(Hidden("AppendUniformDeclarations prefix")).Append(qualifier);
				builder.Append(' ').Append(name);
				builder.Append(';').Append(indenter.Bullet);
				written = true;
			}
		}
		if (written)
		{
			builder.Append(indenter.Bullet);
		}
	}

	// One line per flag in a fixed order, then a blank line.
	protected void AppendLightingDeclarations(StringBuilder builder, in Indenter indenter, bool useLight, bool useLightMap, bool useDiffuseTexture, bool useNormalMap, bool useFog, bool useAtmosphere, bool useColors)
	{
		if (useLight)
		{
			AppendFlagLine(builder, in indenter, ManifestStrings.ResolveString(-42463933), ManifestStrings.ResolveString(-42463913));
		}
		if (useLightMap)
		{
			AppendFlagLine(builder, in indenter, ManifestStrings.ResolveString(-42463933), ManifestStrings.ResolveString(-42463835));
		}
		if (useDiffuseTexture)
		{
			AppendFlagLine(builder, in indenter, ManifestStrings.ResolveString(-42463933), ManifestStrings.ResolveString(-42463862));
		}
		if (useNormalMap)
		{
			AppendFlagLine(builder, in indenter, Hidden("AppendLightingDeclarations normal map prefix"), ManifestStrings.ResolveString(-42467281));
		}
		if (useFog)
		{
			AppendFlagLine(builder, in indenter, ManifestStrings.ResolveString(-42463933), ManifestStrings.ResolveString(-42467278));
		}
		if (useAtmosphere)
		{
			AppendFlagLine(builder, in indenter, Hidden("AppendLightingDeclarations atmosphere prefix"), ManifestStrings.ResolveString(-42467231));
		}
		if (useColors)
		{
			AppendFlagLine(builder, in indenter, Hidden("AppendLightingDeclarations colors prefix"), ManifestStrings.ResolveString(-42287276));
		}
		builder.Append(indenter.Bullet);
	}

	private static void AppendFlagLine(StringBuilder builder, in Indenter indenter, string prefix, string name)
	{
		builder.Append(indenter.GetIndent()).Append(prefix).Append(name);
		builder.Append(';').Append(indenter.Bullet);
	}
}
