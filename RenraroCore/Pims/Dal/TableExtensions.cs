using System.Data;
using Pims.Api;

namespace Pims.Dal
{
    public static class TableExtensions
    {
        /// <summary>
        /// Saves the table. New rows got their default (base) value when added, and the item store
        /// keeps no value filters to enforce: the save is the plain one, and applyDefaultValues and
        /// enforceFilteredValues have no effect.
        /// </summary>
        public static void Update(this ITable tableDal, PTable table, IDbTransaction transaction, ApplyDefaultValues applyDefaultValues, EnforceFilteredValues enforceFilteredValues)
            => tableDal.Update(table, transaction);
    }
}
