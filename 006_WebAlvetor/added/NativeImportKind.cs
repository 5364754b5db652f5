internal enum NativeImportKind
{
    Frames = 0,
}
