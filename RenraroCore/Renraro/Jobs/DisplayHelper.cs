using System.Globalization;

namespace Renraro.Jobs
{
    /// <summary>
    /// Texts for log lines: byte counts and values that may be missing.
    /// </summary>
    public static class DisplayHelper
    {
        static readonly string[] units = { "bytes", "KB", "MB", "GB", "TB" };

        /// <summary>E.g. 512 bytes, 1.5 KB, 2.25 MB (1024 bytes to the KB).</summary>
        public static string BytesToDisplayString(this long bytes)
        {
            double size = bytes;
            int unit = 0;
            while (size >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return unit == 0 ? $"{bytes} bytes" : size.ToString("0.##", CultureInfo.InvariantCulture) + " " + units[unit];
        }

        /// <summary>The value, or nullText when there is none.</summary>
        public static string ToDisplay(this int? value, string nullText)
        {
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : nullText;
        }
    }
}
