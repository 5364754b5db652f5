// Stand-in for the Meridium web library (utilities, HTML parser, link editor): string helpers.
namespace Meridium
{
    public static class StringUtil
    {
        public static int ToInt(string value)
        {
            return ToInt(value, 0);
        }

        /// <summary>The number in the text, or the fallback when it is not one.</summary>
        public static int ToInt(string value, int fallback)
        {
            int result;
            return int.TryParse(value == null ? null : value.Trim(), out result) ? result : fallback;
        }
    }
}
