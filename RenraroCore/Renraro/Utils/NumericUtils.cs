using System.Globalization;

namespace Renraro.Utils
{
    /// <summary>Numbers as people read them.</summary>
    public static class NumericUtils
    {
        /// <summary>A byte count in B, KB, MB or GB (1024 steps), e.g. "1.5 MB".</summary>
        public enum SizeType { B, KB, MB, GB, TB }

        /// <summary>A size counted in the given unit, in the largest unit that fits.</summary>
        public static string GetNiceSizeString(long size, SizeType sizeType)
        {
            long bytes = size;
            for (int i = 0; i < (int)sizeType; i++)
                bytes *= 1024;
            return GetNiceSizeString(bytes);
        }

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
