/*
 * Static helpers over ImportPhase: they enumerate every phase and cache the length of the longest
 * phase name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterCommon.Statistics
{
    public class StatisticsUtil
    {
        /// <summary>
        /// Static cache, shared process-wide; it stays null until LengthOfLongestImportPhase is
        /// first read.
        /// </summary>
        static int? lengthOfLongestImportPhase = null;
        public static IEnumerable<ImportPhase> GetAllImportPhases()
        {
            var values = System.Enum.GetValues(typeof(ImportPhase));
            return values.Cast<ImportPhase>();
        }
        public static int LengthOfLongestImportPhase
        {
            get
            {
                if (lengthOfLongestImportPhase == null)
                {
                    // Computed once from the name of every ImportPhase member and reused after
                    // that.
                    lengthOfLongestImportPhase = GetAllImportPhases().Max(ip => ip.ToString().Length);
                }
                return (int)lengthOfLongestImportPhase;
            }
        }
    }
}
