/*
 * Looks up image types by code or lists all of them, using inline queries over the image type
 * table.
 */
using  Misadex.Navision.ImageBank.Model;
using System.Collections.Generic;
using System.Linq;

namespace Misadex.Navision.ImageBank.Repositories
{
    public class DbImageTypeRepository : Repository
    {
        internal const string TableName = "[Image Type]";
        protected override string ConnectionString
        {
            get { return "ImageBank"; }
        }

        public DbImageType this[string code]
        {
            get
            {
                var query = @"select * from " + TableName + @" where [Code] = {0}";
                // Yields null when no type has that code.
                return QueryInline<DbImageType>(query, code).FirstOrDefault();
            }
        }


        public List<DbImageType> All()
        {
            var query = @"select * from {0}";
            // The table name is formatted in before the query runs, so no placeholders remain and
            // no parameters are sent.
            return QueryInline<DbImageType>(string.Format(query, TableName)).ToList();
        }
    }
}
