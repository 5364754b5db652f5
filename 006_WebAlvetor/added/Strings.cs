internal static class Strings
{
    internal static string ArgBadColorSpace => "[Strings.ArgBadColorSpace]";
    internal static string ArgBadNumber => "[Strings.ArgBadNumber]";
    internal static string ArgNeedsLocking => "[Strings.ArgNeedsLocking]";
    internal static string CsRGB => "[Strings.CsRGB]";
    internal static string ErrBounds => "[Strings.ErrBounds]";
    internal static string ErrCreateFrame => "[Strings.ErrCreateFrame]";
    internal static string ErrDataSize => "[Strings.ErrDataSize]";
    internal static string ErrFileNotFound => "[Strings.ErrFileNotFound]";
    internal static string ErrNOf => "[Strings.ErrNOf]";
    internal static string ErrNibbleBounds => "[Strings.ErrNibbleBounds]";
    internal static string ErrOnlyPixmaps => "[Strings.ErrOnlyPixmaps]";
    internal static string ErrOutOfBounds => "[Strings.ErrOutOfBounds]";
    internal static string ErrOutOfMemory => "[Strings.ErrOutOfMemory]";
    internal static string ErrUnsupported => "[Strings.ErrUnsupported]";
    internal static string IDBitmap => "[Strings.IDBitmap]";
    internal static string IDImage => "[Strings.IDImage]";
    internal static string Int32 => "[Strings.Int32]";
    internal static string Interactive => "[Strings.Interactive]";
    internal static string Null => "[Strings.Null]";
    internal static string Region => "[Strings.Region]";
    internal static string SetItem => "[Strings.SetItem]";
    internal static string TraceBitmap => "[Strings.TraceBitmap]";
    internal static string TraceExport => "[Strings.TraceExport]";
    internal static string TraceGetPixel => "[Strings.TraceGetPixel]";
    internal static string TraceImport => "[Strings.TraceImport]";
    internal static string TraceLockBits => "[Strings.TraceLockBits]";
    internal static string TracePixelFormat => "[Strings.TracePixelFormat]";
    internal static string TraceRasterToImage => "[Strings.TraceRasterToImage]";
    internal static string TraceResize => "[Strings.TraceResize]";
    internal static string TraceSetPixel => "[Strings.TraceSetPixel]";
    internal static string TraceSetResolution => "[Strings.TraceSetResolution]";
    internal static string TraceUnlockBits => "[Strings.TraceUnlockBits]";
    internal static string UndoMenu => "[Strings.UndoMenu]";
}
