/*
 * Holds one section name in one language. Clone keeps the identity fields, Copy drops them, and
 * Validate checks the name length.
 */
using Renraro.Localization;

namespace Renraro.Model
{
    public class DashboardSection_txt
    {
        public int? Id { get; protected set; }
        public int? SectionId { get; set; }
        public string Language { get; set; }
        public string Name { get; set; }

        public DashboardSection_txt(int? id, int? sectionId, string language, string name)
        {
            Id = id;
            init(sectionId, language, name);
        }

        private void init(int? sectionId, string language, string name)
        {
            SectionId = sectionId;
            Language = language;
            // A null name becomes an empty string at construction, so Validate can read
            // Name.Length on a freshly built text.
            Name = name ?? "";
        }

        public DashboardSection_txt(int? sectionId, string language, string name)
        {
            init(sectionId, language, name);
        }

        public DashboardSection_txt Clone()
        {
            return new DashboardSection_txt(Id, SectionId, Language, Name);
        }

        public DashboardSection_txt Copy()
        {
            // Copy clears Id and SectionId, so the result carries no link to the source record or
            // its section.
            return new DashboardSection_txt(null, null, Language, Name);
        }

        public void Validate()
        {
            // A name of exactly 100 characters passes, and 101 or more throws.
            if(Name.Length > 100)
                throw new DashboardValidationException(LOC.TEXT(LOC.ID.DASHBOARD_SECTION_NAME_MAXIMUM_LENGTH_REACHED, 100));
        }
    }
}
