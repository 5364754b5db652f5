using System;
using System.Collections.Generic;
using System.Data;
using Renraro.Localization;
using Renraro.Model;
using Pims;
using Pims.Api;
using Pims.Dal;
using Pims.Dal.Admin;
using static Pims.Dal.Admin.UserPermitsDS;

namespace Renraro.Logic.Permits {

	/// <summary>
	/// Provides data management for the DataTable with user permissions, 
	/// and is targeted for product item and related item permissions.
	/// </summary>
	public class UserPermits_ItemAndRelatedBL : UserPermitsBL {
		/// <summary>
		/// The caller's product row; Save writes the resulting PermitID back onto it.
		/// </summary>
		private readonly PRow itemRow;
		private readonly List<ColumnMetaData> columnsMetaData;
		private readonly List<string> visibleItemFields;
		private readonly List<string> visibleRelatedItemFields;

		/// <param name="row">The product row shown in product dialog</param>
		public UserPermits_ItemAndRelatedBL(PRow row, ISesInfo sesinfo) {
			this.SesInfo = sesinfo;
			this.itemRow = row;

			// A PermitID that is positive and differs from ItemID means the item takes its permits
			// from another item. Those are the ones loaded, and the editor is flagged as
			// overridden.
			int permitID = row.ItemID;
			if (row.PermitID > 0 && row.PermitID != row.ItemID) {
				this.HasOverriddenSecurity = true;
				permitID = row.PermitID;
			}

			DataTable item = this.SesInfo.DAL.LegacyUsers.GetPermitUsers(string.Empty, PermitType.Item, Guid.Empty, permitID, false);
			addRelationTypeToTable(item, PermitType.Item.ToString());
			DataTable related = this.SesInfo.DAL.LegacyUsers.GetPermitUsers(string.Empty, PermitType.Related, Guid.Empty, permitID, false);
			addRelationTypeToTable(related, PermitType.Related.ToString());

			// Both permit types go into one table, so the grid shows them together, told apart by
			// the added RelationType column.
			item.Merge(related);
			this.Data = item;

			// Unlike the information group editor, this list has a RelationType column and value
			// selection columns in place of CanEditFeatureValuesAllways.
			this.columnsMetaData = [
				new ColumnMetaData("UserID", "", LOC.TEXT(LOC.ID.ITEM_547), -1, false),
				//Begin - Join column
				new ColumnMetaData("RelationType","", LOC.TEXT(LOC.ID.ITEM_548), 70, false),
				//End - Join column
				new ColumnMetaData("CanRead",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_549),0, true),
				new ColumnMetaData("CanEdit",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_550),0, true),
				new ColumnMetaData("CanMove",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_551),0, true),
				new ColumnMetaData("CanCreate",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_552),0, true),
				new ColumnMetaData("CanDelete",LOC.TEXT(LOC.ID.ITEM_545),LOC.TEXT(LOC.ID.ITEM_553),0, true),
				new ColumnMetaData("CanReadFeatureValues",LOC.TEXT(LOC.ID.ITEM_546),LOC.TEXT(LOC.ID.ITEM_554),0, true),  
				new ColumnMetaData("CanEditFeatureValues",LOC.TEXT(LOC.ID.ITEM_546),LOC.TEXT(LOC.ID.ITEM_555),0, true),
				new ColumnMetaData("CanSelectValue",LOC.TEXT(LOC.ID.ITEM_546),LOC.TEXT(LOC.ID.ITEM_556),0, true),
				new ColumnMetaData("CanDeSelectValue",LOC.TEXT(LOC.ID.ITEM_546),LOC.TEXT(LOC.ID.ITEM_557),0,true)
			];

			this.visibleRelatedItemFields = [];
			foreach (var column in this.columnsMetaData) {
				this.visibleRelatedItemFields.Add(column.BindingName);
			}

			//Product items cannot select category values, so the user cannot be allowed to.
			this.visibleItemFields = new List<string>(this.visibleRelatedItemFields);
			// Item rows are shown without the two value selection columns; related rows show them
			// all.
			this.visibleItemFields.Remove("CanSelectValue");
			this.visibleItemFields.Remove("CanDeSelectValue");
		}

		/// <summary>
		/// Adds an Item row and a Related row for the user, each checked for duplicates on its own.
		/// </summary>
		public override void Add(string userID) {

			var itemRow = this.NewPermitsRow(userID);
			// Keyed on the item's own id, not on the inherited PermitID, so new rows belong to
			// this item.
			itemRow.PermitID2 = this.itemRow.ItemID;
			addRelationTypeToRow(itemRow, PermitType.Item.ToString());
			//Only add the new row if it doesn't already exist.
			if (!this.RowExists(itemRow)) {
				this.Permits.AddUserPermitsRow(itemRow);
			}

			var relatedRow = this.NewPermitsRow(userID);
			relatedRow.PermitID2 = this.itemRow.ItemID;
			relatedRow.PermitType = (byte)PermitType.Related;
			addRelationTypeToRow(relatedRow, PermitType.Related.ToString());
			//Only add the new row if it doesn't already exist.
			if (!this.RowExists(relatedRow)) {
				this.Permits.AddUserPermitsRow(relatedRow);
			}
		}

		public override void OverrideSecurity() {
			// Turns inherited permits into permits of this item itself: every row is re-added
			// under this ItemID with PermitID cleared.
			this.HasOverriddenSecurity = false;

			//Copy the permits not to destroy the one we are iterating over.
			UserPermitsDataTable permitsCopy = (UserPermitsDataTable)this.Permits.Copy();

			//Remove everything from the original permits (including permits of user groups, etc).
			this.Permits.Clear();

			//Copy only the User and other kind of permits over.
			foreach (UserPermitsRow row in permitsCopy.Rows) {
				this.Permits.AddUserPermitsRow(row.UserID, row.PermitType, Guid.Empty, this.itemRow.ItemID, row.Permissions);
			}
		}

		public override void Remove(UserPermitsRow permitsRow) {
			// Removes both the Item and the Related row for the user, whichever of the two rows
			// was picked.
			string userID = permitsRow.UserID;

			//Permit table that may contain deleted perissions
			//Regulat permission
			UserPermitsRow checkItemPermits = this.Permits.FindByPermitID2PermitIDPermitTypeUserID(this.itemRow.ItemID, Guid.Empty, (byte)PermitType.Item, userID);
			if (checkItemPermits != null) {
				checkItemPermits.Delete();
			}

			//Related item permission
			UserPermitsRow checkRelatedPermits = this.Permits.FindByPermitID2PermitIDPermitTypeUserID(
				this.itemRow.ItemID, Guid.Empty, (byte)PermitType.Related, userID);

			if (checkRelatedPermits != null) {
				checkRelatedPermits.Delete();
			}
		}

		/// <summary>Saves the permits table.</summary>
		/// <remarks>In addition, it assures that the PRow object passed to the constructor, 
		/// gets updated with regards to security too.</remarks>
		public override void Save() {
			// The base save runs first; the PermitID written after it only sets the in-memory
			// product row.
			base.Save();
			//Update the itemRow with item permissions since this has been changed.
			if (this.itemHasPermits()) {
				// Any row keyed on this item marks the item as holding its own permits; otherwise
				// 0 means it has none, unless it still inherits them from another item.
				this.itemRow.PermitID = this.itemRow.ItemID;
			}
			else if (!this.HasOverriddenSecurity) {
				this.itemRow.PermitID = 0;
			}
		}

		public override List<ColumnMetaData> GetColumnsMetaData() {
			return this.columnsMetaData;
		}

		public override List<string> GetVisibleFieldNamesFor(UserPermitsRow permitsRow) {
			//Permits on individual items cannot have value selection set.
			if (permitsRow.PermitType == (byte)PermitType.Related) {
				return this.visibleRelatedItemFields;
			}
			else { // permitsRow.PermitType == (byte)PermitType.Item
				return this.visibleItemFields;
			}
		}

		protected override PermitType PermitType {
			get { return PermitType.Item; }
		}

		//Used to add relation type for permits for representation in DataGridView
		private void addRelationTypeToTable(DataTable table, string relationTypeValue) {
			foreach (DataRow row in table.Rows) {
				addRelationTypeToRow(row, relationTypeValue);
			}
		}

		private void addRelationTypeToRow(DataRow row, string relationTypeValue) {
			if (!row.Table.Columns.Contains("RelationType")) {
				row.Table.Columns.Add("RelationType");
			}
			row["RelationType"] = relationTypeValue;
		}

		/// <summary>Checks the permits table to see if there are permits for the item selected. Used for <see cref="Save()"/>.</summary>
		private bool itemHasPermits() {
			foreach (UserPermitsRow row in this.Permits.Rows) {
				// Rows marked deleted are still in Rows, and reading them throws.
				if (row.PermitID2 == this.itemRow.ItemID) {
					return true;
				}
			}

			return false;
		}
	}
}
