// Beldavia helper library type that only the converter service uses: string conversions.
namespace Beldavia
{
    /// <summary>String conversions.</summary>
    public static class StringUtil
    {
        /// <summary>The whole number in value, 0 when there is none.</summary>
        public static int ToInt(string value)
        {
            int result;
            return int.TryParse((value ?? "").Trim(), out result) ? result : 0;
        }
    }
}
