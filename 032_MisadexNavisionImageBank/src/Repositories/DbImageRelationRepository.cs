/*
 * Reads an item's image relation rows, and the images and image types joined to them, from a
 * relation table whose name embeds a database name given at construction. Each query matches the
 * Item source table code and the item id, which the data context sends as SQL parameters through
 * the {n} placeholders, while the table name is concatenated into the text.
 */
using Misadex.Navision.ImageBank.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Misadex.Navision.ImageBank.Repositories
{
    internal class DbImageRelationRepository : Repository
    {
        private readonly string _navisionDatabase;

        private string TableName
        {
            // For a database name "Demo" this yields "[Demo$Image Relation]".
            get { return string.Format("[{0}$Image Relation]", _navisionDatabase); }
        }


        protected override string ConnectionString
        {
            get { return "ImageBank"; }
        }


        internal DbImageRelationRepository(string navisionDatabase)
        {
            // Whitespace-only names are rejected as well as null or empty ones, all with
            // ArgumentNullException.
            if(string.IsNullOrWhiteSpace(navisionDatabase))
                throw new ArgumentNullException("navisionDatabase");
            _navisionDatabase = navisionDatabase;
        }

        internal List<DbImageRelation> LoadForItem(string itemId)
        {
            var query = @"select * from " + TableName + @" where [Source Table] = {0} AND [Source ID] = {1}";
            return QueryInline<DbImageRelation>(query, (int)ImageTableRelation.Item, itemId).ToList();
        }

        internal List<DbImageType> LoadTypesForItem(string itemId)
        {
            // DISTINCT collapses an image type that several of the item's images share into one
            // row.
            var query = @"select DISTINCT imagetype.* from " + TableName + @" relation " +
                        @"INNER JOIN [Image] image " +
                            @" ON relation.[Image ID] = image.[Image ID] " +
                        @" INNER JOIN [Image Type] imagetype " +
                            @" ON image.[Image Type Code] = imagetype.[Code] " +
                        @" where relation.[Source Table] = {0} AND relation.[Source ID] = {1}";

            return QueryInline<DbImageType>(query, (int)ImageTableRelation.Item, itemId).ToList();
        }

        internal IEnumerable<DbImage> LoadImagesForItem(string itemId, string imageTypeCode)
        {
            var query = @"select image.* from " + TableName + @" relation " +
                        @"INNER JOIN [Image] image " +
                            @" ON relation.[Image ID] = image.[Image ID] " +
                        @" where relation.[Source Table] = {0} AND relation.[Source ID] = {1} " +
                        @" AND (image.[Image Type Code] = {2})";
            
            // Unlike the other loaders this result is not copied into a list, so it is read as it
            // is enumerated and depends on the data context not yet being disposed.
            return QueryInline<DbImage>(query, (int)ImageTableRelation.Item, itemId, imageTypeCode);
        }
    }
}
