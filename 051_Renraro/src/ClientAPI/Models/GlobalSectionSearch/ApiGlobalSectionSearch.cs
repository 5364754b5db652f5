using System;

namespace Renraro.ClientAPI.Models.GlobalSectionSearch
{
    /// <summary>
    /// A search shared by all users: a named query on a section.
    /// </summary>
    public class ApiGlobalSectionSearch
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public int? SectionId { get; set; }
        public string Query { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }

        public ApiGlobalSectionSearch()
        {
        }

        public ApiGlobalSectionSearch(Pims.Dal.GlobalSectionSearches.GlobalSectionSearch search)
        {
            Id = search.Id;
            Name = search.Name;
            SectionId = search.SectionId;
            Query = search.Query;
            ModifiedBy = search.ModifiedBy;
            ModifiedDate = search.ModifiedDate;
        }

        public Pims.Dal.GlobalSectionSearches.GlobalSectionSearch ToModel()
        {
            return new Pims.Dal.GlobalSectionSearches.GlobalSectionSearch
            {
                Id = Id,
                Name = Name,
                SectionId = SectionId,
                Query = Query,
                ModifiedBy = ModifiedBy,
                ModifiedDate = ModifiedDate
            };
        }
    }
}
