/*
 * Editable dashboard section whose name is stored per language in a text list rather than in a
 * field, and which has its own list of widget structures. Name reads and writes the entry whose
 * SectionId equals this section's Id and whose language matches the user language, so
 * _userLanguage and Section_TxtList must be set before Name is used.
 */
using System;
using System.Linq;

namespace Renraro.Model
{
    public class DashboardSectionAdmin : DashboardSection
    {
        private String _userLanguage;


        public IDashboardSection_txtList Section_TxtList { get; set; }


        public override String Name
        {
            get
            {
                return Section_TxtList.Where(x => x.SectionId == Id && x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault()?.Name ?? "";
            }

            // The setter matches by section id and language, like the getter.
            set
            {
                //Value is updated in the collection (instead of only in this object).
                if (Section_TxtList.Any(x => x.SectionId == Id && x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // ToList forces the lazy Select to run; without it, no entry's Name would
                    // change. Every matching entry is renamed.
                    Section_TxtList.Where(x => x.SectionId == Id && x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).Select(x => { x.Name = value; return x; }).ToList();
                    return;
                }

                // When no entry matches, a new one is added under the current Id, which may still
                // be null.
                Section_TxtList.Add(new DashboardSection_txt(Id, _userLanguage, value));
            }
        }
        

        #region WidgetStructures
        public IDashboardWidgetStructuresAdmin WidgetStructureList = new DashboardWidgetStructuresAdmin();
        #endregion


        public DashboardSectionAdmin(String name, String userLanguage)
        {
            this._userLanguage = userLanguage;
            Section_TxtList = new DashboardSection_txtList(userLanguage);
            // Id is still null here, so the setter adds an entry with a null SectionId; the getter
            // still finds that entry because two null Ids compare as equal.
            this.Name = name;
            this.Order = 0;
        }

        private void init(Nullable<int> id, Nullable<int> dashboardId, int order, String userLanguage)
        {
            this._userLanguage = userLanguage;
            this.Id = id;
            this.DashboardId = dashboardId;
            this.Order = order;
        }

        public DashboardSectionAdmin(int order, IDashboardSection_txtList dashboardSection_txtList, IDashboardWidgetStructuresAdmin widgetStructureList, String userLanguage)
        {
            init(null, null, order, userLanguage);

            this.Section_TxtList = dashboardSection_txtList;
            this.WidgetStructureList = widgetStructureList;
        }

        public DashboardSectionAdmin(Nullable<int> id, Nullable<int> dashboardId, int order, IDashboardSection_txtList dashboardSection_txtList, IDashboardWidgetStructuresAdmin widgetStructureList, String userLanguage)
        {
            init(id, dashboardId, order, userLanguage);

            this.Section_TxtList = dashboardSection_txtList;
            this.WidgetStructureList = widgetStructureList;
        }

        /// <summary>
        /// The copy keeps Order and gets copied text and widget lists, but it has no Id or
        /// DashboardId.
        /// </summary>
        public DashboardSectionAdmin Copy()
        {
            return new DashboardSectionAdmin(this.Order, (IDashboardSection_txtList)this.Section_TxtList.Copy(), (IDashboardWidgetStructuresAdmin)this.WidgetStructureList.Copy(), _userLanguage);
        }
    }
}
