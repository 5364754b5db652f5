/*
 * Maps a StringComparison value to the matching StringComparer through a static lookup table that
 * is built once, when the class is first used.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model.ImporterCommon
{
    public static class StringCompareHelper
    {
        public static StringComparer GetStringComparer(StringComparison stringComparison)
        {
            // Values outside the six listed members, such as a cast integer, make the indexer
            // throw KeyNotFoundException.
            return dictionary[stringComparison];
        }

        private static Dictionary<StringComparison, StringComparer> dictionary = new Dictionary<StringComparison, StringComparer>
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
