using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// Widget texts keyed by language, one entry per widget and language when added through Add.
    /// </summary>
    public class DashboardWidget_txtList : IDashboardWidget_txtList
    {
        private List<DashboardWidget_txt> list = new List<DashboardWidget_txt>();

        public DashboardWidget_txtList(string language)
        {
            list.Add(new DashboardWidget_txt(null, language, "", ""));
        }

        public DashboardWidget_txtList(IEnumerable<DashboardWidget_txt> textList)
        {
            list.AddRange(textList);
        }

        public DashboardWidget_txtList CloneForWidgetId(int id)
        {
            return new DashboardWidget_txtList(list.Where(t => t.WidgetId == id).Select(x => x.Clone()));
        }

        public DashboardWidget_txtList Clone()
        {
            return new DashboardWidget_txtList(list.Select(x => x.Clone()));
        }

        public void Add(DashboardWidget_txt text)
        {
            DashboardWidget_txt matched = list.Where(x => (x.WidgetId == text.WidgetId || x.WidgetId == null) && x.Language == text.Language).FirstOrDefault();
            list.Remove(matched);
            list.Add(text);
        }

        public void Remove(DashboardWidget_txt text)
        {
            list.Remove(text);
        }

        public IEnumerator<DashboardWidget_txt> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
