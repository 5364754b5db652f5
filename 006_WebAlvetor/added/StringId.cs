// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum StringId
{
    ColorSecondaries = 0,
    Colors = 1,
    FaceIndices = 2,
    Faces = 3,
    PerMeshNormals = 4,
    PositionIndices = 5,
    Positions = 6,
    TexCoordSecondaries = 7,
    TexCoords = 8,
    Bounds = 9,
    ColorIndices = 10,
    Material = 11,
    Mesh = 12,
    Name = 13,
    NormalIndices = 14,
    Normals = 15,
    Tangents = 16,
    TexCoordIndices = 17,
    Transform = 18,
    Vertices = 19,
}
