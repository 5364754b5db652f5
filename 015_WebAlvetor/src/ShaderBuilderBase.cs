using System;
using System.Text;

/// <summary>
/// Base class for generating shader source code.
/// </summary>
internal abstract partial class ShaderBuilderBase
{
	private MeshAttributes _meshAttributes;

	private MeshUniforms _meshUniforms;

	private ShaderProgramKind _programKind;

	private ShaderFeatures _features;

	/// <summary>
	/// Appends the declarations of the shader source.
	/// </summary>
	/// <param name="sb">StringBuilder to append shader source to.</param>
	public abstract void WriteDeclarations(StringBuilder sb, in IndentWriter code);

	/// <summary>
	/// Appends the main function of the shader source.
	/// </summary>
	/// <param name="sb">StringBuilder to append shader source to.</param>
	public abstract void WriteMain(StringBuilder sb, in IndentWriter code);

	/// <summary>
	/// Initializes a new shader builder instance.
	/// </summary>
	protected ShaderBuilderBase(ShaderProgramKind a, MeshAttributes b, MeshUniforms c, ShaderFeatures d = default)
	{
		SetShaderKind(a);
		SetAttributes(b);
		SetUniforms(c);
		SetFeatures(d);
	}

	public static string GetAttributeName(MeshAttributes attribute)
	{
		// Values not handled by the switch return this fallback string.
		var result = StringTable.adwg(1990214946);
		switch (attribute)
		{
		case MeshAttributes.Position:
			result = StringTable.adwg(1990368305);
			break;
		case MeshAttributes.Color:
			result = StringTable.adwg(1990368349);
			break;
		case MeshAttributes.TexCoord:
			result = StringTable.adwg(1990366133);
			break;
		case MeshAttributes.Normal:
			result = StringTable.adwg(1990366144);
			break;
		case MeshAttributes.Tangent:
			result = StringTable.adwg(1990366161);
			break;
		case MeshAttributes.Bitangent:
			result = StringTable.adwg(1990366179);
			break;
		case MeshAttributes.NormalMapCoord:
			result = StringTable.adwg(1990366207);
			break;
		}
		return result;
	}

	/// <summary>
	/// Both texture-coordinate attributes share one type, and position, normal, tangent and
	/// bitangent share another.
	/// </summary>
	public static string GetAttributeType(MeshAttributes attr)
	{
		var result = StringTable.adwg(1990214946);
		switch (attr)
		{
		case MeshAttributes.NormalMapCoord:
		case MeshAttributes.TexCoord:
			result = StringTable.adwg(1990365742);
			break;
		case MeshAttributes.Normal:
		case MeshAttributes.Position:
		case MeshAttributes.Tangent:
		case MeshAttributes.Bitangent:
			result = StringTable.adwg(1990365712);
			break;
		case MeshAttributes.Color:
			result = StringTable.adwg(1990365723);
			break;
		}
		return result;
	}

	public static string GetUniformQualifier(MeshUniforms combineType)
	{
		var result = StringTable.adwg(1990214946);
		// Only the two known uniforms get a qualifier; any other value keeps the fallback.
		if (combineType is MeshUniforms.DiffuseTexture or MeshUniforms.NormalMap)
			result = StringTable.adwg(1990365745);
		return result;
	}

	public static string GetUniformName(MeshUniforms attr)
	{
		var result = StringTable.adwg(1990214946);
		switch (attr)
		{
		case MeshUniforms.DiffuseTexture:
			result = StringTable.adwg(1990365761);
			break;
		case MeshUniforms.NormalMap:
			result = StringTable.adwg(1990365788);
			break;
		}
		return result;
	}

	public static string GetUniformVariable(MeshUniforms attr)
	{
		var result = StringTable.adwg(1990214946);
		switch (attr)
		{
		case MeshUniforms.DiffuseTexture:
			result = StringTable.adwg(1990365800);
			break;
		case MeshUniforms.NormalMap:
			result = StringTable.adwg(1990365823);
			break;
		}
		return result;
	}

	public static string GetUniformLabel(MeshUniforms attr)
	{
		var result = StringTable.adwg(1990214946);
		switch (attr)
		{
		case MeshUniforms.DiffuseTexture:
			result = StringTable.adwg(1990523847);
			break;
		case MeshUniforms.NormalMap:
			result = StringTable.adwg(1990500549);
			break;
		}
		return result;
	}

	public static string GetUniformSampler(MeshUniforms attr)
	{
		var result = StringTable.adwg(1990214946);
		switch (attr)
		{
		case MeshUniforms.DiffuseTexture:
			// Both samplers take their type name from ElementWriter2, so these names must match
			// what that writer emits.
			result = ElementWriter2.GetKindName((ElementWriter2.ElementKind)11);
			break;
		case MeshUniforms.NormalMap:
			result = ElementWriter2.GetKindName((ElementWriter2.ElementKind)13);
			break;
		}
		return result;
	}

	public string GetShaderKindName()
	{
		return GetShaderKind().ToString();
	}

	public string GetStructName()
	{
		// The struct and function names come from the program kind's enum name plus a suffix.
		// Renaming an enum member changes the generated names.
		return GetShaderKindName() + StringTable.adwg(1990365838);
	}

	public string GetFunctionName()
	{
		return GetShaderKindName() + StringTable.adwg(1990365850);
	}

	public MeshAttributes GetAttributes()
	{
		return _meshAttributes;
	}

	private void SetAttributes(MeshAttributes value)
	{
		_meshAttributes = value;
	}

	public MeshUniforms GetUniforms()
	{
		return _meshUniforms;
	}

	private void SetUniforms(MeshUniforms value)
	{
		_meshUniforms = value;
	}

	public ShaderProgramKind GetShaderKind()
	{
		return _programKind;
	}

	private void SetShaderKind(ShaderProgramKind value)
	{
		_programKind = value;
	}

	protected ShaderFeatures GetFeatures()
	{
		return _features;
	}

	private void SetFeatures(ShaderFeatures value)
	{
		_features = value;
	}

	protected void AppendPreamble(StringBuilder sb, in IndentWriter code, bool hasTexcoord, bool hasNormals)
	{
		if (hasTexcoord)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990368260))
				.Append(code.obr);
		}
		if (hasNormals)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990365872))
				.Append(code.obr);
		}
		// A blank line always follows the preamble, even if neither line was written.
		sb.Append(code.obr);
	}

	protected void WriteAttributeDeclarations(StringBuilder sb, in IndentWriter code)
	{
		// Enum.GetValues returns members in ascending value order, so declarations come out in bit
		// order, Position first. Changing enum values reorders the output.
		foreach (MeshAttributes attribute in Enum.GetValues(typeof(MeshAttributes)))
		{
			if ((GetAttributes() & attribute) != 0)
			{
				string name = GetAttributeName(attribute);
				string varying = GetAttributeType(attribute);
				sb.Append(code.oca())
					.Append(StringTable.adwg(1990365909))
					.Append(varying);
				sb.Append(' ').Append(name);
				sb.Append(';')
					.Append(code.obr);
			}
		}
		sb.Append(code.obr);
	}

	protected void WriteUniformDeclarations(StringBuilder sb, in IndentWriter code)
	{
		// The trailing blank line is added only if a uniform was written, unlike the attribute
		// block, which always adds one.
		bool wasVaryingDefined = false;
		foreach (MeshUniforms attribute in Enum.GetValues(typeof(MeshUniforms)))
		{
			if ((GetUniforms() & attribute) != 0)
			{
				string varying = GetUniformName(attribute);
				string name = GetUniformQualifier(attribute);
				sb.Append(code.oca())
					.Append(StringTable.adwg(1990365926))
					.Append(name);
				sb.Append(' ').Append(varying);
				sb.Append(';')
					.Append(code.obr);
				wasVaryingDefined = true;
			}
		}
		if (wasVaryingDefined)
		{
			sb.Append(code.obr);
		}
	}

	/// <summary>
	/// Flags are written one per line in a fixed order, followed by a blank line.
	/// </summary>
	protected void WriteFeatureFlags(StringBuilder sb, in IndentWriter code, bool useLight, bool useLightmap, bool useDiffuseTexture, bool useNormalMap, bool useFog, bool useAtmosphere, bool useColors)
	{
		if (useLight)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990368365))
				.Append(StringTable.adwg(1990368377));
			sb.Append(';')
				.Append(code.obr);
		}
		if (useLightmap)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990368365))
				.Append(StringTable.adwg(1990368395));
			sb.Append(';')
				.Append(code.obr);
		}
		if (useDiffuseTexture)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990368365))
				.Append(StringTable.adwg(1990368420));
			sb.Append(';')
				.Append(code.obr);
		}
		if (useNormalMap)
		{
			// The normal map, atmosphere and colors lines use their own prefixes instead of the
			// shared one.
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990365941))
				.Append(StringTable.adwg(1990365441));
			sb.Append(';')
				.Append(code.obr);
		}
		if (useFog)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990368365))
				.Append(StringTable.adwg(1990365468));
			sb.Append(';')
				.Append(code.obr);
		}
		if (useAtmosphere)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990365492))
				.Append(StringTable.adwg(1990365519));
			sb.Append(';')
				.Append(code.obr);
		}
		if (useColors)
		{
			sb.Append(code.oca())
				.Append(StringTable.adwg(1990365523))
				.Append(StringTable.adwg(1990209146));
			sb.Append(';')
				.Append(code.obr);
		}
		sb.Append(code.obr);
	}

	internal enum ShaderProgramKind
	{
		Invalid = 0,
		Pointset_Test = 1,
		Pointset_Color = 2,
		Lineset_Test = 3,
		Lineset_Color = 4,
		TriangleSet_Test = 5,
		TriangleSet_Color = 6,
		TriangleSet_Texture = 7,
		TriangleSet_Color_Light = 8,
		TriangleSet_Texture_Light = 9,
	}

	internal enum LightTypes
	{
		Directional = 0,
		Point = 1,
		Spot = 2,
	}

	/// <summary>
	/// Each member is a separate bit tested with &amp;, so a new member needs an unused power of
	/// two.
	/// </summary>
	[Flags]
	internal enum MeshAttributes
	{
		Position = 1,
		Color = 2,
		TexCoord = 4,
		Normal = 8,
		Tangent = 16,
		Bitangent = 32,
		NormalMapCoord = 64,
	}

	[Flags]
	internal enum MeshUniforms
	{
		DiffuseTexture = 1,
		NormalMap = 2,
	}
}
