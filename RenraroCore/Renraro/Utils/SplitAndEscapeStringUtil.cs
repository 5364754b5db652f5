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

        /// <summary>The levels of a path: "a|b\|c" gives "a" and "b|c".</summary>
        public static System.Collections.Generic.List<string> SplitStringOnPipe(string text) => splitOn(text, '|');

        /// <summary>The values of a multi-value cell: "a;b\;c" gives "a" and "b;c".</summary>
        public static System.Collections.Generic.List<string> SplitStringOnSemicolon(string text) => splitOn(text, ';');

        private static System.Collections.Generic.List<string> splitOn(string text, char separator)
        {
            var parts = new System.Collections.Generic.List<string>();
            var current = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length && text[i + 1] == separator)
                    current.Append(text[++i]);
                else if (text[i] == separator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                    current.Append(text[i]);
            }
            parts.Add(current.ToString());
            return parts;
        }
    }
}
