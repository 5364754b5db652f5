// Restored for the build: ImageGlue9's message resources (S) are in no copy. Each message stays unknown and answers a
// placeholder naming its key, as Strings does, except imageNull_: ImageGlue8's twin constructor of ImageInfo throws the
// same NullReferenceException with ManifestStrings.ResolveString(-42050199).
namespace WebAlvetor.ImageGlue9;

internal static class S
{
    internal static string imageNull_ => ManifestStrings.ResolveString(-42050199);
    internal static string unexpectedLength_ => "[S.unexpectedLength_]";
    internal static string nullPoints_ => "[S.nullPoints_]";
    internal static string nullVectors_ => "[S.nullVectors_]";
    internal static string badTransform_ => "[S.badTransform_]";
}
