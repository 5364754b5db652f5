/*
 * Base dashboard model holding an id, a type, a name, access strings, an order, modification data
 * and a list of sections. Most values can be set only through the constructors or by subclasses,
 * and the date of the last widget change is read from the section list.
 */
using System;

namespace Renraro.Model
{
    public class Dashboard
    {
        public Nullable<int> Id { get; protected set; }
        public DashboardType Type { get; protected set; }
        public virtual String Name { get; protected set; }
        public String Access { get; private set; }
        public String OrganizationAccess { get; private set; }
        public Nullable<int> Order { get; set; }
        public String ModifiedBy { get; set; }
        public Nullable<DateTime> ModifiedDate { get; private set; }
        /// <summary>
        /// Computed on every read from SectionList, so it reflects whatever list the field holds at
        /// that moment.
        /// </summary>
        public Nullable<DateTime> WidgetLastModifiedDate { get { return SectionList.WidgetLastModifiedDate; } }

        public IDashboardSections SectionList = new DashboardSections();


        public Dashboard(DashboardType type)
        {
            Type = type;
        }

        /// <summary>
        /// Leaves Name, Access and OrganizationAccess null and keeps the default section list.
        /// </summary>
        public Dashboard(Nullable<int> id, DashboardType type, Nullable<int> order, String modifiedBy, Nullable<DateTime> modifiedDate)
        {
            this.Id = id;
            this.Type = type;
            this.Order = order;
            this.ModifiedDate = modifiedDate;
            this.ModifiedBy = modifiedBy;
        }

        /// <summary>
        /// The only constructor that sets Name, Access and OrganizationAccess and replaces the
        /// default section list.
        /// </summary>
        public Dashboard(int id, DashboardType type, String name, String access, String organizationAccess, int order, String modifiedBy, DateTime modifiedDate,
            IDashboardSections sectionList)
        {
            this.Id = id;
            this.Type = type;
            this.Name = name;
            this.Access = access;
            OrganizationAccess = organizationAccess;
            this.Order = order;
            this.ModifiedDate = modifiedDate;
            this.ModifiedBy = modifiedBy;
            this.SectionList = sectionList;
        }
    }
}
