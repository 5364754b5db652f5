namespace Renraro.Utils
{
    /// <summary>
    /// Pipes separate the levels of a hierarchy path and semicolons the values of a multi-value
    /// cell; a backslash escapes either inside a text.
    /// </summary>
    public static class SplitAndEscapeStringUtil
    {
        public static string EscapePipes(string text) => text?.Replace("|", @"\|");

        public static string EscapeSemicolons(this string text) => text?.Replace(";", @"\;");
    }
}
