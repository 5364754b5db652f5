using System.Data.Linq.Mapping;

namespace Misadex.Navision.ImageBank.Model
{
    /// <summary>
    /// A row of the [Image Type] table.
    /// </summary>
    public class DbImageType
    {
        [Column(Name = "Code")]
        public string Code { get; set; }

        [Column(Name = "Description")]
        public string Description { get; set; }
    }
}
