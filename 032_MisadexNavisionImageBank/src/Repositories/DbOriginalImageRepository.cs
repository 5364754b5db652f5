/*
 * Reads, saves and deletes original image data in the imgbnk OriginalImage table, using the
 * "ImageBankRawData" configuration entry, which is a separate connection entry from the one the
 * other image repositories use.
 */
using  Misadex.Navision.ImageBank.Model;
using System;
using System.Linq;

namespace Misadex.Navision.ImageBank.Repositories
{
    public class DbOriginalImageRepository : Repository
    {
        const string TableName = "[imgbnk].[OriginalImage]";
        protected override string ConnectionString
        {
            get { return "ImageBankRawData"; }
        }

        internal DbOriginalImage this[Guid imageId]
        {
            get
            {
                var query = @"select * from " + TableName + @" where [ImageId] = {0}";
                // Yields null when no original is stored for that id.
                return QueryInline<DbOriginalImage>(query, imageId).FirstOrDefault();
            }
        }



        internal void Save(DbOriginalImage dbOriginalImage)
        {
            // Calls the procedure with @ImageId, @ImageTypeFormat, @ImageData and @Inserted, in
            // that order.
            Query("[Update Original Image]", new
            {
                dbOriginalImage.ImageId,
                dbOriginalImage.ImageTypeFormat,
                dbOriginalImage.ImageData,
                dbOriginalImage.Inserted
            });
        }

        internal void Delete(Guid imageId)
        {
            Query("[Delete Original Image]", new { imageId });
        }
    }
}
