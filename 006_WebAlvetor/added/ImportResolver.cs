using System;

// Restored for the build: ImportResolver is declared in no copy. Its one caller (ImageLoader.OpenDocument, after a
// PDF's outline repair) hands it the store, a font subtype name and true; nothing in the code shows what resolving
// those imports does to the store, so the call refuses, naming what is missing.
internal static class ImportResolver
{
    public static void ResolveImports(IFieldValueStore store, string subtype, bool required)
    {
        throw new NotSupportedException("ImportResolver.ResolveImports is missing from the code");
    }
}
