using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.Tracking
{
	/// <summary>
	/// SQL data provider for retrieving session records.
	/// </summary>
	public sealed class SessionDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "Statv2Session";
			// An empty column list selects every session column.
			string[] tableColumnNames = new string[] { };
			// Sessions are matched on the extranet user column, not on a generic user column.
			string tableLookupColumnName = "Statv2SessionExtranetUserId";
			string tableKeyColumnName = "Statv2SessionId";

			// An ID of 0 returns no sessions because the base class skips default lookup values.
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
