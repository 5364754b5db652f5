/*
 * Base class for editing the user permission rows of one permit target, held in Data and viewed
 * through Permits as the typed UserPermitsDataTable. Derived classes set SesInfo and load Data in
 * their constructors, supply PermitType, and stamp their target id on new rows. Add, Remove and
 * the column and field lists then work on that table, and Save passes the whole table to the DAL.
 * Users and UserGroups are each fetched on first access and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Renraro.Localization;
using Renraro.Model;
using Pims;
using Pims.Dal;
using Pims.Dal.Admin;
using static Pims.Dal.Admin.UserPermitsDS;

namespace Renraro.Logic.Permits {
	public class UserPermitsBL {
		private ISesInfo sesInfo;
		private DataTable data;
		private IEnumerable<User>? users;
		private IEnumerable<UserGroup>? userGroups;

		public UserPermitsBL() {
		}

		public bool HasOverriddenSecurity { get; protected set; }

		public virtual void OverrideSecurity() { }

		public virtual void Save() {
			this.SesInfo.DAL.LegacyUsers.UpdateUserPermits(this.Permits);
		}

		public ISesInfo SesInfo {
			get { return this.sesInfo; }
			set { this.sesInfo = value; }
		}

		public DataTable Data {
			get { return this.data; }
			set { this.data = value; }
		}

		public IEnumerable<User> Users {
			get {
				//Save the users in a global variable to prevent extra db trips
				this.users ??= this.SesInfo.DAL.Users.GetAllUsers(UserActivity.ActiveOnly, true);
				return this.users;
			}
		}

		public IEnumerable<UserGroup> UserGroups {
			get {
				//Save the usergroups in a global variable to prevent extra db trips
				this.userGroups ??= this.SesInfo.DAL.UserGroups.GetAllGroups(UserActivity.ActiveOnly);
				return this.userGroups;
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException if Data holds a DataTable that is not the typed
		/// permits table.
		/// </summary>
		protected Pims.Dal.Admin.UserPermitsDS.UserPermitsDataTable Permits {
			get { return (Pims.Dal.Admin.UserPermitsDS.UserPermitsDataTable)this.Data; }
		}

		public virtual List<ColumnMetaData> GetColumnsMetaData() {
			return [
				new ColumnMetaData("UserID","","User",-1, false)
			];
		}

		public virtual List<string> GetVisibleFieldNamesFor(UserPermitsRow permitsRow) {
			return ["UserID"];
		}

		/// <summary>
		/// A duplicate matches all four key parts, PermitID2, PermitID, PermitType and UserID, so
		/// adding the same user twice leaves one row.
		/// </summary>
		public virtual void Add(string userID) {
			var newUserPermitRow = this.NewPermitsRow(userID);
			//Only add the new row if it doesn't already exist.
			if (!this.RowExists(newUserPermitRow)) {
				this.Permits.AddUserPermitsRow(newUserPermitRow);
			}
		}

		public virtual void Remove(UserPermitsRow permitsRow) {
			// Delete marks a loaded row as deleted so that Save carries the change to the DAL; a
			// row added since loading is removed outright.
			permitsRow.Delete();
		}

		/// <summary>
		/// The base getter throws, so a subclass that reaches NewPermitsRow must override it.
		/// </summary>
		protected virtual PermitType PermitType {
			get { throw new NotImplementedException("Implemented on the derived classes"); }
		}

		protected virtual UserPermitsRow NewPermitsRow(string newUserID) {
			var newRow = this.Permits.NewUserPermitsRow();
			newRow.PermitID = Guid.Empty;
			newRow.PermitID2 = 0;
			newRow.PermitType = (byte)this.PermitType;
			newRow.UserID = newUserID;
			// New rows start with the None, Admin and Enabled flags combined into one byte.
			newRow.Permissions = (Byte)(PermitTypes.None | PermitTypes.Admin | PermitTypes.Enabled);
			return newRow;
		}

		protected bool RowExists(UserPermitsRow row) {
			return (this.Permits.FindByPermitID2PermitIDPermitTypeUserID(
				row.PermitID2, row.PermitID, row.PermitType, row.UserID) != null);
		}

		/// <summary>
		/// Scans a new DataView of the row's table for the view wrapping this row. It throws if the
		/// row is detached or absent from the default view, which omits deleted rows.
		/// </summary>
		protected DataRowView ToDataRowView(UserPermitsRow row) {
			if (row.Table == null) {
				throw new Exception("Cannot process a row that is not connected to a table.");
			}

			foreach (DataRowView rowView in new DataView(row.Table)) {
				if (rowView.Row == row) {
					return rowView;
				}
			}
			throw new Exception("row does not exist in its own table!");
		}
	}
}
