using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.Ecommerce
{
	/// <summary>
	/// SQL data provider for retrieving card records.
	/// </summary>
	public sealed class PaymentCardDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "AccessUserCard";
			// Only these card columns are exported. The key column must stay in the list.
			string[] tableColumnNames = new string[] { "AccessUserCardId", "AccessUserCardName", "AccessUserCardType", "AccessUserCardIdentifier", "AccessUserCardIsDefault" };
			string tableLookupColumnName = "AccessUserCardUserID";
			string tableKeyColumnName = "AccessUserCardId";

			// An ID of 0 returns no cards.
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
