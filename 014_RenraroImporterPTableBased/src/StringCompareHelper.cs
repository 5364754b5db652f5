/*
 * Maps each of the six StringComparison values to the matching StringComparer, for places such as
 * dictionaries that need a comparer object instead of a comparison enum.
 */
using System;
using System.Collections.Generic;

namespace Renraro.ImporterPTableBased
{
    public static class StringCompareHelper
    {
        /// <summary>
        /// Any StringComparison not in the table throws KeyNotFoundException; the static table is
        /// initialized before first use even though it is declared below.
        /// </summary>
        public static StringComparer GetStringComparer(StringComparison stringComparison)
        {
            return dictionary[stringComparison];
        }

        private static Dictionary<StringComparison, StringComparer> dictionary =
            new Dictionary<StringComparison, StringComparer>
            {
                {StringComparison.CurrentCulture, StringComparer.CurrentCulture},
                {StringComparison.CurrentCultureIgnoreCase, StringComparer.CurrentCultureIgnoreCase},
                {StringComparison.InvariantCulture, StringComparer.InvariantCulture},
                {StringComparison.InvariantCultureIgnoreCase, StringComparer.InvariantCultureIgnoreCase},
                {StringComparison.Ordinal, StringComparer.Ordinal},
                {StringComparison.OrdinalIgnoreCase, StringComparer.OrdinalIgnoreCase}
            };
    }
}
