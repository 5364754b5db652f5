/*
 * Keeps a section's name texts and makes deep copies of them, either keeping or dropping identity
 * fields. Add replaces a matching entry instead of appending a second one for the same language.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    public class DashboardSection_txtList : IDashboardSection_txtList
    {
        private List<DashboardSection_txt> list = new List<DashboardSection_txt>();

        public DashboardSection_txtList(string language)
        {
            // Seeds a single empty text with no section, which a later Add in the same language
            // replaces because a null SectionId matches any section.
            list.Add(new DashboardSection_txt(null, language, ""));
        }

        public DashboardSection_txtList(IEnumerable<DashboardSection_txt> textList)
        {
            list.AddRange(textList);
        }

        public DashboardSection_txtList CloneForSectionId(int id)
        {
            // Only texts whose SectionId equals id are cloned, and texts with a null SectionId are
            // left out.
            return new DashboardSection_txtList(list.Where(st => st.SectionId == id).Select(x => x.Clone()));
        }
        public DashboardSection_txtList Clone()
        {
            return new DashboardSection_txtList(list.Select(x => x.Clone()));
        }

        public DashboardSection_txtList Copy()
        {
            return new DashboardSection_txtList(list.Select(x => x.Copy()));
        }

        public void Add(DashboardSection_txt text)
        {
            // A stored text matches when its language is equal and its SectionId either equals the
            // new one or is null. Only the first match is removed. Example: with the seed (null,
            // "en", "") in the list, Add(5, "en", "Sales") leaves only the "Sales" text.
            DashboardSection_txt matchedSectionText = list.Where(x => (x.SectionId == text.SectionId || x.SectionId == null) && x.Language == text.Language).FirstOrDefault();

            // When nothing matched, matchedSectionText is null and Remove returns false without
            // changing the list.
            list.Remove(matchedSectionText);
            list.Add(text);
        }

        public IEnumerator<DashboardSection_txt> GetEnumerator()
        {
            return ((IEnumerable<DashboardSection_txt>)list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)list).GetEnumerator();
        }
    }
}
