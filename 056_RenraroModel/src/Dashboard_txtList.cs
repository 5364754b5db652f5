using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// Dashboard names keyed by language, one entry per dashboard and language when added through Add.
    /// </summary>
    public class Dashboard_txtList : IDashboard_txtList
    {
        private List<IDashboard_txt> list = new List<IDashboard_txt>();

        public Dashboard_txtList(string language)
        {
            list.Add(new Dashboard_txt(null, language, ""));
        }

        public Dashboard_txtList(IEnumerable<IDashboard_txt> textList)
        {
            list.AddRange(textList);
        }

        public IDashboard_txtList Copy()
        {
            return new Dashboard_txtList(list.Select(x => x.Copy()));
        }

        public void Add(IDashboard_txt text)
        {
            IDashboard_txt matched = list.Where(x => (x.DashboardId == text.DashboardId || x.DashboardId == null) && x.Language == text.Language).FirstOrDefault();
            list.Remove(matched);
            list.Add(text);
        }

        public void Remove(IDashboard_txt text)
        {
            list.Remove(text);
        }

        public IEnumerator<IDashboard_txt> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
