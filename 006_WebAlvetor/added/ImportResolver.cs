using System;

internal static class ImportResolver
{
    public static void ResolveImports(IFieldValueStore store, string subtype, bool required)
    {
        throw new NotSupportedException("ImportResolver.ResolveImports is not part of this build");
    }
}
