/*
 * Enumerates every ImportPhase value and lazily works out the length of the longest phase name,
 * which BaseStatEntry uses to pad phase names into aligned columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class ImportSupplierItemStatisticsUtil
    {
        static int? lengthOfLongestImportPhase = null;
        public static IEnumerable<ImportPhase> GetAllImportPhases()
        {
            var enumValues = Enum.GetValues(typeof(ImportPhase));

            return enumValues.Cast<ImportPhase>();
        }

        /// <summary>
        /// Uses LINQ.
        /// </summary>
        public static int LengthOfLongestImportPhase
        {
            get
            {
                // Computed on the first read only, and later reads return the cached value; with
                // names of 5 and 12 characters the result is 12.
                if (!lengthOfLongestImportPhase.HasValue)
                {
                    lengthOfLongestImportPhase = GetAllImportPhases().Max(ip => ip.ToString().Length);
                }

                return lengthOfLongestImportPhase.Value;
            }
        }
    }
}
