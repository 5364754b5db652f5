// Restored for the build: the state every shader writer hands to its base: all eight subclasses call
// base(ShaderKind, MeshAttributes, MeshUniforms, LightingMode) and read it back through GetKind (ShapeCollection looks a
// shader up by kind), GetAttributes/GetUniforms (ModelExporter writes them and tests the uniform flags) and
// GetLightingMode (TextureLightShader and others test its flags while writing their declarations).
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
