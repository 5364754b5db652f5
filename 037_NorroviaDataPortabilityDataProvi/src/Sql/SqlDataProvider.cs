using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Security.UserManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.DataPortability.DataProviders.Sql
{
	/// <summary>
	/// SQL data provider for retrieving user specific records.
	/// </summary>
	public sealed class SqlDataProvider : SqlDataProviderBase, IDropDownOptions
	{
		/// <summary>
		/// The name of the table to retrieve the records from.
		/// </summary>
		[AddInParameter("TableName"), AddInParameterEditor(typeof(DropDownParameterEditor), "refreshParameters=true;SortBy=Value;")]
		public string TableName { get; set; }

		/// <summary>
		/// The column names of the table to retrieve data from.
		/// </summary>
		/// <remarks>
		/// When this property is empty, the table will be accessed using the asterisk operator.
		/// </remarks>
		[AddInParameter("TableColumnNames"), AddInParameterEditor(typeof(DropDownParameterEditor), "multiple=true;")]
		public string TableColumnNames { get; set; }

		/// <summary>
		/// The column name of the table containing values with which the user ID is compared when looking up the records.
		/// </summary>
		[AddInParameter("TableUserIdColumnName"), AddInParameterEditor(typeof(DropDownParameterEditor), "SortBy=Value;")]
		public string TableUserIdColumnName { get; set; }

		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			// The configured table name is checked against the database schema. An unknown or
			// blank name becomes null, and the result is then empty.
			string tableName = GetTableNameFromValue(TableName);
			// Names not found in the table's schema are dropped. If none remain, every column is
			// selected.
			var tableColumnNames = GetColumnNamesFromValue(tableName, TableColumnNames);
			// Only the first valid name is used when several are configured.
			string tableLookupColumnName = GetColumnNameFromValue(tableName, TableUserIdColumnName);

			var records = GetData(tableName, tableColumnNames, tableLookupColumnName, user.ID);

			foreach (var record in records)
			{
				// No key columns are given, so these items carry no identifier. The query runs
				// lazily as the caller enumerates.
				yield return ConvertToDataItem(record);	
			}
		}

		public Hashtable GetOptions(string dropdownName)
		{
			switch (dropdownName)
			{
				case "TableName":
					{
						return GetTableOptions();
					}
				case "TableColumnNames":
					{
						// Column options depend on the table already chosen, which is why the
						// table dropdown refreshes the parameters.
						return GetTableColumnOptions(this.TableName);
					}
				case "TableUserIdColumnName":
					{
						// Only int columns are offered, because the lookup compares the column
						// with the integer user ID.
						return GetTableColumnOptions<int>(this.TableName);
					}
				default:
					// Any dropdown name other than the three parameters above is rejected.
					throw new ArgumentException("Unknown dropdown: " + dropdownName, nameof(dropdownName));
			}
		}
	}
}
