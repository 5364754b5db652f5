/*
 * Fetches a single image row by id with an inline parameterised query, and updates or deletes
 * images through stored procedures in the imgbnk schema. The procedure parameters are derived from
 * the property names of the anonymous objects passed to the base class.
 */
using System;
using System.Linq;

using ImageBankImage = Misadex.Navision.ImageBank.Model.DbImage;

namespace Misadex.Navision.ImageBank.Repositories
{
    public class DbImageRepository : Repository
    {
        internal const string TableName = "[Image]";
        protected override string ConnectionString
        {
            get { return "ImageBank"; }
        }


        public ImageBankImage this[Guid imageID]
        {
            get
            {
                const string query = @"select * from [Image] where [Image ID] = {0}";
                // Yields null when no row has that id.
                return QueryInline<ImageBankImage>(query, imageID).FirstOrDefault();
            }
        }

        public void Save(ImageBankImage dbImage)
        {
            // Each property becomes a named parameter in declaration order, e.g. "exec
            // [imgbnk].[Update Image] @ImageId = {0}, @NavImageData = {1}, ...", so property names
            // must match the procedure's parameter names.
            Query("[Update Image]", new
            {
                dbImage.ImageId,
                dbImage.NavImageData,
                dbImage.PreviewImageData,
                dbImage.Width,
                dbImage.Height,
                dbImage.Description,
                dbImage.Filename,
                dbImage.ImageFormatText,
                dbImage.ImageTypeCode,
                dbImage.Uploaded,
                dbImage.Obsolete,
                dbImage.SubstituteImage,
                dbImage.ProtectionLevel,
                dbImage.OriginalPath,
                dbImage.ImageGroupName
            });
        }

        internal void Delete(Guid imageId)
        {
            // Runs "exec [imgbnk].[Delete Image] @imageId = {0}".
            Query("[Delete Image]", new { imageId });
        }
    };
}
