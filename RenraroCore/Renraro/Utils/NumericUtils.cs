using System.Globalization;

namespace Renraro.Utils
{
    /// <summary>Numbers as people read them.</summary>
    public static class NumericUtils
    {
        /// <summary>A byte count in B, KB, MB or GB (1024 steps), e.g. "1.5 MB".</summary>
        public static string GetNiceSizeString(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = bytes;
            int unit = 0;
            while (size >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return size.ToString(unit == 0 ? "0" : "0.#", CultureInfo.InvariantCulture) + " " + units[unit];
        }
    }
}
