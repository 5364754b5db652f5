/*
 * Abstract editable dashboard that keeps its name per language in a text list, and keeps its
 * sections and its user, user group and organization access in separate lists. The user language
 * given at construction decides which text entry Name returns. Subclasses fix the dashboard type
 * and implement Copy.
 */
using System;
using System.Linq;
using Renraro.Localization;

namespace Renraro.Model
{
    public abstract class DashboardAdmin : Dashboard
    {
        protected String _userLanguage;

        public abstract DashboardAdmin Copy();

        //Name (from Dashboard_txt)
        public override String Name { get { return (this.Dashboard_TxtList.Where(x => x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault()?.Name ?? ""); } }
        /// <summary>
        /// Name reads this list: it returns the first entry whose Language matches the user
        /// language, ignoring case, or "" when no entry matches.
        /// </summary>
        public IDashboard_txtList Dashboard_TxtList { get; set; }
        public Nullable<DashboardOrganizationAccessType> OrganizationAccessType { get; protected set; }
        public IDashboardUserAccessList UserAccessList { get; set; } = new DashboardUserAccessList();
        public IDashboardUserGroupAccessList UserGroupAccessList { get; set; } = new DashboardUserGroupAccessList();
        public DashboardOrganizationAccessList OrganizationAccessList { get; set; } = new DashboardOrganizationAccessList();
        /// <summary>
        /// This property hides the base SectionList field rather than replacing it, so code that
        /// sees the object as a Dashboard, including WidgetLastModifiedDate, reads the base field's
        /// list instead.
        /// </summary>
        public new IDashboardSectionsAdmin SectionList { get; set; } = new DashboardSectionsAdmin();

        /// <summary>
        /// A new dashboard starts with one section titled with the localized new-column text and a
        /// fresh text list built for the user language.
        /// </summary>
        public DashboardAdmin(DashboardType type, Nullable<DashboardOrganizationAccessType> organizationAccessType, String userLanguage) : base(type)
        {
            _userLanguage = userLanguage;
            OrganizationAccessType = organizationAccessType;
            SectionList.Add(new DashboardSectionAdmin(LOC.TEXT(LOC.ID.NEW_COLUMN), userLanguage));
            Dashboard_TxtList = new Dashboard_txtList(userLanguage);
        }

        public DashboardAdmin(Nullable<int> id, DashboardType type, Nullable<DashboardOrganizationAccessType> organizationAccessType, Nullable<int> order, String modifiedBy, Nullable<DateTime> modifiedDate,
            IDashboard_txtList dashboard_txt, IDashboardSectionsAdmin sectionList, IDashboardUserAccessList userAccessList, IDashboardUserGroupAccessList userGroupAccessList,
            DashboardOrganizationAccessList organizationAccessList, String userLanguage) : base(id, type, order, modifiedBy, modifiedDate)
        {
            _userLanguage = userLanguage;
            this.Dashboard_TxtList = dashboard_txt;
            this.UserAccessList = userAccessList;
            this.UserGroupAccessList = userGroupAccessList;
            OrganizationAccessList = organizationAccessList;
            OrganizationAccessType = organizationAccessType;
            this.SectionList = sectionList;
        }
    }
}
