// The state every shader writer hands to its base.
internal abstract partial class ShaderCodeWriter
{
	private readonly ShaderKind kind;
	private readonly MeshAttributes attributes;
	private readonly MeshUniforms uniforms;
	private readonly LightingMode lightingMode;

	protected ShaderCodeWriter(ShaderKind kind, MeshAttributes attributes, MeshUniforms uniforms, LightingMode lightingMode)
	{
		this.kind = kind;
		this.attributes = attributes;
		this.uniforms = uniforms;
		this.lightingMode = lightingMode;
	}

	public ShaderKind GetKind()
	{
		return kind;
	}

	public MeshAttributes GetAttributes()
	{
		return attributes;
	}

	public MeshUniforms GetUniforms()
	{
		return uniforms;
	}

	public LightingMode GetLightingMode()
	{
		return lightingMode;
	}
}
