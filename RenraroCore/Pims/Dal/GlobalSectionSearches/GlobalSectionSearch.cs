using System;

namespace Pims.Dal.GlobalSectionSearches
{
    /// <summary>
    /// A search shared by all users (table GlobalSectionSearches): a named query on a section.
    /// </summary>
    public class GlobalSectionSearch
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public int? SectionId { get; set; }
        public string Query { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
