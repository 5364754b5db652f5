// Beldavia helper library type that only the converter service uses: a table of string values by string key.
using System.Collections;

namespace Beldavia
{
    /// <summary>A table of string values by string key; a missing key gives null.</summary>
    public class HashtableString : Hashtable
    {
        public string this[string key]
        {
            get { return (string)base[key]; }
            set { base[key] = value; }
        }

        /// <summary>
        /// Reads "key=value,key=value" (with the given separators); keys and values are trimmed, a
        /// part without the key separator is skipped.
        /// </summary>
        public static HashtableString Parse(string text, string keyValueSeparator, string pairSeparator)
        {
            var table = new HashtableString();
            if (string.IsNullOrEmpty(text))
                return table;

            foreach (string pair in text.Split(new[] { pairSeparator }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                int at = pair.IndexOf(keyValueSeparator, System.StringComparison.Ordinal);
                if (at < 0)
                    continue;
                table[pair.Substring(0, at).Trim()] = pair.Substring(at + keyValueSeparator.Length).Trim();
            }
            return table;
        }
    }
}
