using System;
using System.Data.Linq.Mapping;

namespace Misadex.Navision.ImageBank.Model
{
    /// <summary>
    /// A row of the ERP's [Company$Image Relation] table: links an image to a record of a source table.
    /// </summary>
    public class DbImageRelation
    {
        [Column(Name = "Source Table")]
        public ImageTableRelation SourceTable { get; set; }

        [Column(Name = "Source ID")]
        public string SourceId { get; set; }

        [Column(Name = "Image ID")]
        public Guid ImageId { get; set; }
    }
}
