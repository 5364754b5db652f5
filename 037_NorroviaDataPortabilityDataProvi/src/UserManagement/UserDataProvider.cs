using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.UserManagement
{
	/// <summary>
	/// SQL data provider for retrieving user records.
	/// </summary>
	public sealed class UserDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "AccessUser";
			// An empty column list selects every column of the user row.
			string[] tableColumnNames = new string[] {};
			string tableLookupColumnName = "AccessUserID";
			// Lookup and key are the same column, so each item's identifier is the user's own ID.
			string tableKeyColumnName = "AccessUserID";

			// An ID of 0 is treated as unknown by the base class and yields an empty result.
			var records = GetData(tableName, tableColumnNames, tableLookupColumnName, user.ID);

			foreach (var record in records)
			{
				var dataItem = ConvertToDataItem(record, tableKeyColumnName);

				dataItems.Add(dataItem);
			}

			return dataItems;
		}
	}
}
