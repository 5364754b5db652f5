partial class ShaderCodeWriter
{
	internal enum ShaderKind
	{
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
	[System.Flags]
	internal enum LightingMode
	{
		None = 0,
		DiffuseTexture = 1,
		EnableNormalMaps = 1,
		LightMap = 1,
	}
	internal enum LightTypes
	{
		Directional = 0,
		Point = 1,
		Spot = 2,
	}
	[System.Flags]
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
	[System.Flags]
	internal enum MeshUniforms
	{
		None = 0,
		DiffuseTexture = 1,
		NormalMap = 2,
	}
}
