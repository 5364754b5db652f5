/*
 * List of section client settings with lookup by Guid. The list starts empty but can be set to
 * null, so IsEmpty, SectionById and AddSection all handle null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    public class SectionsClientSettings
    {
        public List<SectionClientSettings> SectionList { get; set; } = new List<SectionClientSettings>();

        
        public SectionsClientSettings()
        {
           
        }

        public bool IsEmpty() => SectionList == null || SectionList.Count == 0;

        /// <summary>
        /// First match wins; returns null if nothing matches.
        /// </summary>
        public SectionClientSettings SectionById(Guid sectionGuid)  => SectionList?.FirstOrDefault(s => s.Id.Equals(sectionGuid));
        public void AddSection(SectionClientSettings sSection)
        {
            if (SectionList == null)
            {
                SectionList = new List<SectionClientSettings>();
            }

            SectionList.Add(sSection);
        }
    }
}
