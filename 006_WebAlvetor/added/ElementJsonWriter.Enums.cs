partial class ElementJsonWriter
{
	internal enum StringId
	{
		Attributes = 0,
		Children = 1,
		DiffuseTexture = 2,
		Material = 3,
		Name = 4,
		NormalAttributes = 5,
		NormalMap = 6,
		Shader = 7,
		Type = 8,
		Uniforms = 9,
		ColorSecondaries = 10,
		Colors = 11,
		FaceIndices = 12,
		Faces = 13,
		PerMeshNormals = 14,
		PositionIndices = 15,
		Positions = 16,
		TexCoordSecondaries = 17,
		TexCoords = 18,
		Bounds = 19,
		ColorIndices = 20,
		Mesh = 21,
		NormalIndices = 22,
		Normals = 23,
		Tangents = 24,
		TexCoordIndices = 25,
		Transform = 26,
		Vertices = 27,
	}
}
