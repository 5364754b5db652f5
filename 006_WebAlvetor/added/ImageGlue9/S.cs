namespace WebAlvetor.ImageGlue9;

internal static class S
{
    internal static string imageNull_ => ManifestStrings.ResolveString(-42050199);
    internal static string unexpectedLength_ => "[S.unexpectedLength_]";
    internal static string nullPoints_ => "[S.nullPoints_]";
    internal static string nullVectors_ => "[S.nullVectors_]";
    internal static string badTransform_ => "[S.badTransform_]";
}
