namespace WebAlvetor.ImageGlue8;

internal static class SG
{
    internal static string GDIP_DEST_POINT_ERROR => "[SG.GDIP_DEST_POINT_ERROR]";
    internal static string IG_MATRIX_INVERSION_FAILED => "[SG.IG_MATRIX_INVERSION_FAILED]";
}
