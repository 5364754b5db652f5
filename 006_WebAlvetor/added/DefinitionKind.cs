[System.Flags]
internal enum DefinitionKind
{
    Default = 1 << 0,
    ContentScope = 1 << 1,
    ExtraChecks = 1 << 2,
    Referenced = 1 << 3,
    ResourceScope = 1 << 4,
    Standard = 1 << 5,
}
