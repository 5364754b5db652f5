/*
 * Edits the permissions of a single info group. It loads that group's permit rows and tags new
 * rows with the group id. The column list is built once from localized captions: the user column,
 * then boolean permission columns under two headings. The visible field list is derived from those
 * columns, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using Renraro.Localization;
using Renraro.Model;
using Pims;
using Pims.Dal;
using Pims.Dal.Admin;
using static Pims.Dal.Admin.UserPermitsDS;

namespace Renraro.Logic.Permits {
	public class UserPermits_InfogroupBL : UserPermitsBL {
		private readonly List<ColumnMetaData> columnsMetaData;
		private readonly Guid infoGroupID = Guid.Empty;
		private readonly List<string> visibleInfoGroupFields;

		public UserPermits_InfogroupBL(Guid infoGroupID, ISesInfo sesinfo) {
			this.SesInfo = sesinfo;
			this.infoGroupID = infoGroupID;
			// PermitType resolves to the override here, so it is already InfoGroup while the
			// constructor runs.
			this.Data = this.SesInfo.DAL.LegacyUsers.GetPermitUsers(string.Empty, this.PermitType, infoGroupID, 0, false);

			this.columnsMetaData = [
				new ColumnMetaData("UserID","",LOC.TEXT(LOC.ID.ITEM_547),-1, false),
				new ColumnMetaData("CanRead",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_549),0, true),
				new ColumnMetaData("CanEdit",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_550),0, true),
				new ColumnMetaData("CanMove",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_551),0, true),
				new ColumnMetaData("CanCreate",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_552),0, true),
				new ColumnMetaData("CanDelete",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_553),0, true),
				new ColumnMetaData("CanReadFeatureValues",LOC.TEXT(LOC.ID.ITEM_546),LOC.TEXT(LOC.ID.ITEM_554),0, true),  
				new ColumnMetaData("CanEditFeatureValues",LOC.TEXT(LOC.ID.ITEM_546),LOC.TEXT(LOC.ID.ITEM_555),0, true),  
				new ColumnMetaData("CanEditFeatureValuesAllways",LOC.TEXT(LOC.ID.ITEM_546), LOC.TEXT(LOC.ID.ITEM_558), 0, true),
			];

			// Every column's binding name is visible, whatever the row.
			this.visibleInfoGroupFields = new List<string>();

			foreach (var column in this.columnsMetaData) {
				this.visibleInfoGroupFields.Add(column.BindingName);
			}
		}

		public override List<ColumnMetaData> GetColumnsMetaData() {
			return this.columnsMetaData;
		}

		/// <summary>
		/// The same list instance is returned for any row, so a caller who changes it changes it
		/// for every row.
		/// </summary>
		public override List<string> GetVisibleFieldNamesFor(UserPermitsRow permitsRow) {
			return this.visibleInfoGroupFields;
		}

		protected override PermitType PermitType {
			get { return PermitType.InfoGroup; }
		}

		protected override UserPermitsRow NewPermitsRow(string userID) {
			var newRow = base.NewPermitsRow(userID);
			newRow.PermitID = this.infoGroupID;
			return newRow;
		}
	}
}
