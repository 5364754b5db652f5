namespace Renraro.Utils
{
    /// <summary>String helpers.</summary>
    public static class StringHelper
    {
        /// <summary>Turns every line ending (\r\n or \r) into \n; null stays null.</summary>
        public static string NormalizeLineEndings(string value)
        {
            return value?.Replace("\r\n", "\n").Replace('\r', '\n');
        }
    }
}
