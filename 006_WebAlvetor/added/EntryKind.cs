internal enum EntryKind
{
    Resource = 0,
    FontResource = 1,
    GraphicStateResource = 2,
    Index = 3,
    Shading = 4,
    ShadingResource = 5,
}
