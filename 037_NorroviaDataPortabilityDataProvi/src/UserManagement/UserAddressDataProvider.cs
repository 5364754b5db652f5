using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.UserManagement
{
	/// <summary>
	/// SQL data provider for retrieving user addresses records.
	/// </summary>
	public sealed class UserAddressDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			// Items are collected into a list so every address row is read before the method
			// returns.
			var dataItems = new List<DataItem>();

			string tableName = "AccessUserAddress";
			// An empty column list makes the base class select every column with "*".
			string[] tableColumnNames = new string[] { };
			string tableLookupColumnName = "AccessUserAddressUserID";
			string tableKeyColumnName = "AccessUserAddressID";

			// A user ID of 0 equals default(int), so the base class returns no records without
			// querying.
			var records = GetData(tableName, tableColumnNames, tableLookupColumnName, user.ID);

			foreach (var record in records)
			{
				// The key column becomes the item identifier and must be among the selected
				// columns, or the dictionary lookup throws.
				var dataItem = ConvertToDataItem(record, tableKeyColumnName);

				dataItems.Add(dataItem);
			}

			return dataItems;
		}
	}
}
