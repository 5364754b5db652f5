/*
 * Gathers the user's EcomOrders rows matched on OrderCustomerAccessUserId, takes every column, and
 * identifies each order by OrderId. Each order then gets its EcomOrderLines rows, matched on
 * OrderLineOrderId and stored under the table name.
 */
using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.Ecommerce
{
	/// <summary>
	/// SQL data provider for retrieving order records.
	/// </summary>
	public sealed class OrderDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "EcomOrders";
			// An empty list makes the base class select every column with *.
			string[] tableColumnNames = new string[] { };
			string tableLookupColumnName = "OrderCustomerAccessUserId";
			string tableKeyColumnName = "OrderId";

			var records = GetData(tableName, tableColumnNames, tableLookupColumnName, user.ID);

			foreach (var record in records)
			{
				var dataItem = ConvertToDataItem(record, tableKeyColumnName);

				dataItems.Add(dataItem);
			}

			AddOrderLinesData(dataItems);

			return dataItems;
		}

		private void AddOrderLinesData(IList<DataItem> dataItems)
		{
			string tableName = "EcomOrderLines";
			string[] tableColumnNames = new string[] { };
			string tableLookupColumnName = "OrderLineOrderId";

			foreach (var dataItem in dataItems)
			{
				// Id is passed as a string, so the lookup value is compared as text and only a
				// null Id skips the query; the stored lines are a lazy query that runs when
				// enumerated.
				var records = GetData(tableName, tableColumnNames, tableLookupColumnName, dataItem.Id);
				dataItem.Properties.Add(tableName, records);
			}
		}
	}
}
