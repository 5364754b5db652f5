using System;
using System.Data;

namespace Pims.Dal.Admin
{
    /// <summary>
    /// The user permits as a typed DataSet: one row per user, permit kind and permit target
    /// (PermitID for info groups, sections and channels, PermitID2 for items), with the
    /// permission columns the permit editors bind to.
    /// </summary>
    public partial class UserPermitsDS : DataSet
    {
        public static readonly string[] PermissionColumns =
        {
            "CanRead", "CanEdit", "CanMove", "CanCreate", "CanDelete", "CanReadFeatureValues",
            "CanEditFeatureValues", "CanEditFeatureValuesAllways", "CanSelectValue", "CanDeSelectValue"
        };

        public UserPermitsDS()
        {
            DataSetName = "UserPermitsDS";
            UserPermits = new UserPermitsDataTable();
            Tables.Add(UserPermits);
        }

        public UserPermitsDataTable UserPermits { get; }

        public class UserPermitsDataTable : TypedTableBase<UserPermitsRow>
        {
            public UserPermitsDataTable()
            {
                TableName = "UserPermits";
                Columns.Add("UserID", typeof(string));
                Columns.Add("PermitType", typeof(byte));
                Columns.Add("PermitID", typeof(Guid));
                Columns.Add("PermitID2", typeof(int));
                Columns.Add("Permissions", typeof(byte));
                foreach (string name in PermissionColumns)
                    Columns.Add(name, typeof(bool)).DefaultValue = false;
                PrimaryKey = new[] { Columns["PermitID2"], Columns["PermitID"], Columns["PermitType"], Columns["UserID"] };
            }

            public UserPermitsRow NewUserPermitsRow() => (UserPermitsRow)NewRow();

            public void AddUserPermitsRow(UserPermitsRow row) => Rows.Add(row);

            public UserPermitsRow AddUserPermitsRow(string userId, byte permitType, Guid permitId, int permitId2, byte permissions)
            {
                UserPermitsRow row = NewUserPermitsRow();
                row.UserID = userId;
                row.PermitType = permitType;
                row.PermitID = permitId;
                row.PermitID2 = permitId2;
                row.Permissions = permissions;
                Rows.Add(row);
                return row;
            }

            public UserPermitsRow FindByPermitID2PermitIDPermitTypeUserID(int permitId2, Guid permitId, byte permitType, string userId)
                => (UserPermitsRow)Rows.Find(new object[] { permitId2, permitId, permitType, userId });

            protected override DataTable CreateInstance() => new UserPermitsDataTable();

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new UserPermitsRow(builder);

            protected override Type GetRowType() => typeof(UserPermitsRow);
        }

        public class UserPermitsRow : DataRow
        {
            internal UserPermitsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string UserID { get => (string)this["UserID"]; set => this["UserID"] = value; }
            public byte PermitType { get => (byte)this["PermitType"]; set => this["PermitType"] = value; }
            public Guid PermitID { get => (Guid)this["PermitID"]; set => this["PermitID"] = value; }
            public int PermitID2 { get => (int)this["PermitID2"]; set => this["PermitID2"] = value; }
            public byte Permissions { get => (byte)this["Permissions"]; set => this["Permissions"] = value; }
        }
    }
}
